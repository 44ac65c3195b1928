/// <summary>
/// Serializable data row carrying a FloorId, so Unity can store it.
/// </summary>
[System.Serializable]
public class GuildStageDetailItem
{
    public int FloorId;
}
