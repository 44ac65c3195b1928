/// <summary>
/// One serializable skill table row that SkillConfig.Load copies into a SkillConfig; it splits
/// ExtConfig and stores the last three fields as base properties, but it does not read SkillIcon or
/// ExcuteId.
/// </summary>
[System.Serializable]
public class SkillInfoItem
{
    public int SkillId;
    public string SkillName;
    public string SkillIcon;
    public int SkillType;
    public int ExcuteId;
    public int ActionDataId;
    public float CdTime;
    public float InitCD;
    public int TriggerType;
    public string TriggerConfig;
    public int TriggerCount;
    public int SkillTargetSelector;
    public int CmdTargetSelector;
    public bool Directivity;
    public bool FindTargetWhenExcuteCmd;
    public bool BreakSkillNoTarget;
    public string ExtConfig;
    public float LastTime;
    public float TriggerFrequency;
    public int TriggerSkillId;
}
