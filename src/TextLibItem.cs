/// <summary>
/// A serializable table row whose only field is Id.
/// </summary>
[System.Serializable]
public class TextLibItem
{
    public int Id;
}
