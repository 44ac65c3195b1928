/// <summary>
/// Time event types. The manager handles TIME_UP by ending the battle.
/// </summary>
public class TimeEvent : LEvent
{
    public int TriggerId;
    public const string TIME_UP = "time_up";
    public const string TIMING = "timing";

    public TimeEvent(string eventType)
        : base(eventType)
    {
    }
}
