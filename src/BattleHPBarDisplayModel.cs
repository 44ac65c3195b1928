/// <summary>
/// When a side's floating life bars show: always, for a while after each hit, or never.
/// </summary>
public enum BattleHPBarDisplayModel
{
    ResidentDisplay,
    HurtDisplay,
    Never,
}
