/// <summary>
/// A serializable stage row: MapStageId and its '#'-separated Monsters card ids.
/// </summary>
[System.Serializable]
public class MapStageItem
{
    public int MapStageId;
    public string Monsters;
}
