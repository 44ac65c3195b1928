/// <summary>
/// Serializable data row carrying a Level, so Unity can store it.
/// </summary>
[System.Serializable]
public class CardUpdateExpItem
{
    public int Level;
}
