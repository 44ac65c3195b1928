/// <summary>
/// Serializable data row carrying an Id, so Unity can store it.
/// </summary>
[System.Serializable]
public class DialogueExItem
{
    public int Id;
}
