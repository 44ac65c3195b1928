/// <summary>
/// Unit itself enters Attack, ActiveSkill, YingZhi, PoFang and Dead through StateComp.
/// </summary>
public enum UnitStateType
{
    Idle,
    Move,
    Attack,
    ActiveSkill,
    YingZhi,
    PoFang,
    FuKong,
    FuKongBeHit,
    Dead,
}
