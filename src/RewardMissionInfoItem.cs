/// <summary>
/// A serializable data row with a single public integer field, MissionId.
/// </summary>
[System.Serializable]
public class RewardMissionInfoItem
{
    public int MissionId;
}
