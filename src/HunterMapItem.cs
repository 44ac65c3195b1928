/// <summary>
/// Serializable data row carrying a hunterMapID, so Unity can store it.
/// </summary>
[System.Serializable]
public class HunterMapItem
{
    public int hunterMapID;
}
