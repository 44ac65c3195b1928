/// <summary>
/// Serializable dialogue row with Id, IsRight flag, Content text and Bust.
/// </summary>
[System.Serializable]
public class DialogueInfoItem
{
    public int Id;
    public bool IsRight;
    public string Content;
    public string Bust;
}
