/// <summary>
/// A callback TimerMgr runs once after its delay.
/// </summary>
public class NormlTimerEvent
{
    public System.Action CallbackEvent;
    public float Time;
    public float PassTime;
}
