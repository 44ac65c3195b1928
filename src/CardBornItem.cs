/// <summary>
/// A serialized card-born row that holds only its id.
/// </summary>
[System.Serializable]
public class CardBornItem
{
    public int BornId;
}
