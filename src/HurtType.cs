/// <summary>
/// Kind of hit in HurtInfo.HurtType: none, normal, critical or cure.
/// </summary>
public enum HurtType
{
    HURT_NONE,
    HURT_NORMAL,
    HURT_CRIT,
    HURT_CURE,
}
