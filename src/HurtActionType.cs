/// <summary>
/// The value of HurtInfo.ActionType, the action kind a broadcast hit carries.
/// </summary>
public enum HurtActionType
{
    ACTION_NONE,
    ACTION_POFANG,
    ACTION_YINGZHI,
}
