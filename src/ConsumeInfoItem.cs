/// <summary>
/// Serializable data row carrying an ItemId, so Unity can store it.
/// </summary>
[System.Serializable]
public class ConsumeInfoItem
{
    public int ItemId;
}
