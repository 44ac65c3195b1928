/// <summary>
/// Tags that AddBattleLog prints in brackets before each log line.
/// </summary>
public enum BattleLogType
{
    Normal,
    TriggerSkill,
    Hurt,
    Dead,
    Result,
}
