[System.Serializable]
public class MapStageItem
{
    public int MapStageId;
    public int ChapterId;
    public string Monsters;
}
