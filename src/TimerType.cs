/// <summary>
/// Its only member, Once, matches TimerMgr removing each timer after it fires.
/// </summary>
public enum TimerType
{
    Once,
}
