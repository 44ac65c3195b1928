/*
 * Singleton event bus that maps event type strings to handler lists. Listeners register per type.
 * DispatchEvent calls each handler registered for the event's type in registration order, and does
 * nothing for types that have no listeners.
 */
using System.Collections.Generic;

public class LEventManager
{
    private static LEventManager m_Instance;
    private Dictionary<string, List<LEvent.EventHandler>> m_Dic;

    private LEventManager()
    {
        m_Dic = new Dictionary<string, List<LEvent.EventHandler>>();
    }

    public static LEventManager GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new LEventManager();
        }
        return m_Instance;
    }

    public void Destroy()
    {
        m_Dic.Clear();
        m_Instance = null;
    }

    public void AddEventListener(string eventType, LEvent.EventHandler handler)
    {
        if (m_Dic.ContainsKey(eventType))
        {
            // A handler already registered for this type is not added again, so it runs once per
            // dispatch.
            if (m_Dic[eventType].Contains(handler))
            {
            }
            else
            {
                m_Dic[eventType].Add(handler);
            }
        }
        else
        {
            List<LEvent.EventHandler> eventHandlers = new List<LEvent.EventHandler>();
            eventHandlers.Add(handler);
            m_Dic.Add(eventType, eventHandlers);
        }
    }

    public void RemoveEventListener(string eventType, LEvent.EventHandler handler)
    {
        if (m_Dic.ContainsKey(eventType))
        {
            if (m_Dic[eventType].Contains(handler))
            {
                m_Dic[eventType].Remove(handler);
            }
        }
    }

    public void RemoveEventListener(string eventType)
    {
        if (m_Dic.ContainsKey(eventType))
        {
            m_Dic[eventType].Clear();
            // Removing the key means a later AddEventListener starts a new list for this type.
            m_Dic.Remove(eventType);
        }
    }

    public void DispatchEvent(LEvent e)
    {
        if (m_Dic.ContainsKey(e.EventType))
        {
            // Handlers run from a copy, so one of them can add or remove listeners during dispatch
            // without changing the list being enumerated, which would make List throw. Such
            // changes take effect from the next dispatch.
            List<LEvent.EventHandler> eventHandlers = new List<LEvent.EventHandler>();
            foreach (var handler in m_Dic[e.EventType])
            {
                eventHandlers.Add(handler);
            }
            foreach (var handler in eventHandlers)
            {
                handler(e);
            }
            eventHandlers.Clear();
            eventHandlers = null;
        }
    }
}
