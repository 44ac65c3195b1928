/// <summary>
/// A callback TimerMgr runs after its delay, once or every delay.
/// </summary>
public class NormlTimerEvent
{
    public System.Action CallbackEvent;
    public float Time;
    public float PassTime;
    public TimerType Type;
}
