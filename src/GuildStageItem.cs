/// <summary>
/// Serializable data row carrying a StageId, so Unity can store it.
/// </summary>
[System.Serializable]
public class GuildStageItem
{
    public int StageId;
}
