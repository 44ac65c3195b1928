/// <summary>
/// Unit event. For DEAD, TriggerUid is the uid passed on to the conditions.
/// </summary>
public class UnitEvent : LEvent
{
    public int TriggerUid;
    public const string DEAD = "dead";

    public UnitEvent(string eventType)
        : base(eventType)
    {
    }
}
