/// <summary>
/// Kinds of stage pass conditions a battle can be judged by.
/// </summary>
public enum BattleConditionType
{
    Time,
    ActiveSkillTriggerCount,
    GameOverWithActiveSkill,
    Combos,
    DeadCount,
}
