/// <summary>
/// A serializable data row with a single public integer field, index.
/// </summary>
[System.Serializable]
public class MainMenuAdventureTime
{
    public int index;
}
