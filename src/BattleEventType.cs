/// <summary>
/// Battle events a tutorial DriveData can wait for.
/// </summary>
public enum BattleEventType
{
    EngFull,
    ActiveSkillCompleted,
    UnitDead,
    Timing,
}
