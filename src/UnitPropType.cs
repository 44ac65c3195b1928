/// <summary>
/// Unit properties; the first thirteen follow EnumLibrary.BasePropList.
/// </summary>
public enum UnitPropType
{
    ATK_PHY = 1,
    HP_MAX,
    MAX_LEVEL,
    MOV_SPEED,
    ATK_INTERVAL,
    BLOCK_RATE,
    CRI_RATE_PHY,
    CRI_FACTOR_PHY,
    BLOCK_MAX_DAMAGE,
    ATK_DISTANCE,
    COUNTER_ATT,
    DECREASE_HURT_PERCENT,
    BLOCK_HURT_PERCENT,
    CUR_HP,
    RESTRAIN_CAREER,
    RESTRAIN_EXTRA_HURT,
    RESTRAIN_EXTRA_HURT_PERCENT,
}
