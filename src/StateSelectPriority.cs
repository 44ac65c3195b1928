/// <summary>
/// Cast unchecked from the selector table's StatePriority number.
/// </summary>
public enum StateSelectPriority
{
    AnyState = 0,
    ActiveSkill = 1,
    FuKong = 2,
}
