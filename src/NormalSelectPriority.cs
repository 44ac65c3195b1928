/// <summary>
/// Target-pick orders, numbered from 1 (Nearest) to 9 (LastAttacker).
/// </summary>
public enum NormalSelectPriority
{
    Nearest = 1,
    Farthest,
    HpValueLowest,
    HpValueHighest,
    Random,
    HpPercentLowest,
    HpPercentHighest,
    DebuffMost,
    LastAttacker,
}
