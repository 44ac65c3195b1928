// Stands in for NGUI's EventDelegate: a callback kept in a list that a widget runs when its event happens.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;
    public bool oneShot;

    public EventDelegate(Callback call) { mCallback = call; }

    public bool Execute()
    {
        if (mCallback == null) return false;
        mCallback();
        return true;
    }

    // Adds the callback unless the list holds it already.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        foreach (EventDelegate d in list)
            if (d.mCallback == callback) return d;
        var ed = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(ed);
        return ed;
    }

    // Runs every callback of the list, dropping the one-shot ones after their run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            d.Execute();
            if (d.oneShot) list.Remove(d);
        }
    }
}
