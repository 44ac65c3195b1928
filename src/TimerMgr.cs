using System.Collections.Generic;

/// <summary>
/// Battle timers, advanced by BattleApp only while the fight runs, so they stop with a pause.
/// </summary>
public class TimerMgr
{
    private List<NormlTimerEvent> m_Timers = new List<NormlTimerEvent>();

    public void AddTimer(float time, NormlTimerEvent timerEvent, TimerType type)
    {
        timerEvent.Time = time;
        timerEvent.PassTime = 0f;
        m_Timers.Add(timerEvent);
    }

    public void OnUpdate(float deltaTime)
    {
        // A callback may add or remove timers, so the pass runs over a copy.
        foreach (NormlTimerEvent timer in m_Timers.ToArray())
        {
            if (!m_Timers.Contains(timer))
            {
                continue;
            }
            timer.PassTime += deltaTime;
            if (timer.PassTime < timer.Time)
            {
                continue;
            }
            m_Timers.Remove(timer);
            if (timer.CallbackEvent != null)
            {
                timer.CallbackEvent();
            }
        }
    }

    public void Clear()
    {
        m_Timers.Clear();
    }
}
