/// <summary>
/// Growable properties of a skill (SkillConfig.GetBaseProperty/SetBaseProperty, CommandSkillGrow).
/// </summary>
public enum SkillAndBuffPropType
{
    SKILL_LAST_TIME = 1,
    SKILL_TRIGGER_FREQUENCY = 2,
    TRIGGER_SKILL_ID = 3,
}
