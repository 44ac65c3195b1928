/// <summary>
/// Keys of SkillConfig.extConfigs.
/// </summary>
public class SkillExtType
{
    /// <summary>
    /// Matched against extConfigs keys, which ExtConfigAnalysis stores trimmed.
    /// </summary>
    public const string BulletTargetSelectorId = "BulletTargetSelectorId";
    public const string IsLastSkill = "IsLastSkill";
    public const string IsReviveSkill = "IsReviveSkill";
}
