/// <summary>
/// A serializable data row with a single public integer field, mapId.
/// </summary>
[System.Serializable]
public class MapOwnItem
{
    public int mapId;
}
