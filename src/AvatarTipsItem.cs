/// <summary>
/// A serializable tip row tied to a card, profession and type.
/// </summary>
[System.Serializable]
public class AvatarTipsItem
{
    public int Id;
    public int CardId;
    public int Profession;
    public int Type;
    public string Content;
}
