/// <summary>
/// Base event. Its type string is the key LEventManager dispatches on, and handlers receive the
/// event itself.
/// </summary>
public class LEvent
{
    private string m_EventType;

    public LEvent(string eventType)
    {
        m_EventType = eventType;
    }

    public string EventType
    {
        get { return m_EventType; }
    }

    public delegate void EventHandler(LEvent e);
}
