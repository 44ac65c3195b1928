/*
 * Lazily created singleton countdown timer. Init sets the total and tick interval and creates a
 * fresh callback list. Start or Resume unpauses it, and UpdateX, called each frame, subtracts the
 * frame time. When no time remains, it sends a "time_up" TimeEvent through LEventManager and
 * pauses itself. Otherwise it invokes every registered callback each time a tick interval elapses.
 * Init must run before callbacks are registered, because the list is created there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 时间管理器
/// </summary>

public class CountdownManager
{
    public delegate void OnTickCallback();

    private static CountdownManager m_Instance;

    private List<Delegate> m_Callbacks;

    private float m_TotalTime;
    private float m_RemainTime;

    private float m_TickTime;

    public float TotalTime { get { return m_TotalTime; } }
    public float RemainTime { get { return m_RemainTime; } }

    private float m_PassTickTime;
    private bool m_Pause;

    private CountdownManager()
    {
        // Starts paused so UpdateX does nothing until Start or Resume is called.
        m_Pause = true;
    }

    public void Destroy()
    {
        m_Instance = null;
        ClearAllCallback();
    }

    public static CountdownManager GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new CountdownManager();
        }
        return m_Instance;
    }

    public void Init(float time, float tickTime)
    {
        m_Pause = true;
        m_TotalTime = time;
        m_RemainTime = time;
        m_TickTime = tickTime;
        m_PassTickTime = 0;

        // Replacing the list drops any callbacks registered before this Init.
        m_Callbacks = new List<Delegate>();
    }

    public void Start()
    {
        m_Pause = false;
    }

    public void Pause()
    {
        m_Pause = true;
    }

    public void Resume()
    {
        m_Pause = false;
    }

    public void RegisterCallback(Delegate callback)
    {
        m_Callbacks.Add(callback);
    }

    public void UnRegisterCallback(Delegate callback)
    {
        if (m_Callbacks.Contains(callback))
        {
            m_Callbacks.Remove(callback);
        }
    }

    public void ClearAllCallback()
    {
        m_Callbacks.Clear();
    }

    private void Callback()
    {
        foreach (Delegate callback in m_Callbacks)
        {
            // Each callback is invoked by reflection with an empty argument array, so it must take
            // no parameters.
            callback.Method.Invoke(callback.Target, new object[0]);
        }
    }

    public void UpdateX()
    {
        if (m_Pause)
        {
            return;
        }

        m_RemainTime -= Time.deltaTime;

        if (m_RemainTime <= 0)
        {
            TimeEvent timeE = new TimeEvent("time_up");
            LEventManager.GetInstance().DispatchEvent(timeE);
            // Pausing after time_up makes the event fire once, and no callbacks run in that final
            // frame.
            m_Pause = true;
            return;
        }

        m_PassTickTime += Time.deltaTime;

        if (m_PassTickTime >= m_TickTime)
        {
            // Resetting to zero discards any overshoot; with a tick of 1 and frames adding up to
            // 1.02, the next tick counts from 0.
            m_PassTickTime = 0f;
            Callback();
        }
    }
}
