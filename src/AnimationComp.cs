using System.Collections.Generic;

/// <summary>
/// Plays a skill's animation steps one after another. At each step's start it calls the start
/// callback with the step index, and when the step's clock passes one of its event times it calls
/// the time-event callback with that event time. A step lasts its LifeTime, or up to its last
/// event when LifeTime is 0; inside a speed segment the clock runs at PlayFrameFactor.
/// </summary>
public class AnimationComp
{
    private Unit m_Owner;
    private List<AnimationData> m_Datas;
    private System.Action<byte> m_StartCallback;
    private System.Action<float> m_TimeEventCallback;
    private int m_Step;
    private int m_NextEvent;
    private float m_StepTime;
    private int m_PlayId;

    public AnimationComp(Unit owner)
    {
        m_Owner = owner;
    }

    public bool IsPlaying
    {
        get { return m_Datas != null; }
    }

    public int CurStep
    {
        get { return m_Step; }
    }

    /// <summary>
    /// Whole length of the playing animation at normal speed.
    /// </summary>
    public float TotalTime
    {
        get
        {
            float total = 0f;
            if (m_Datas != null)
            {
                foreach (AnimationData data in m_Datas)
                {
                    total += StepLength(data);
                }
            }
            return total;
        }
    }

    public void Play(List<AnimationData> datas, System.Action<byte> startCallback, System.Action<float> timeEventCallback)
    {
        m_PlayId++;
        m_Datas = datas;
        m_StartCallback = startCallback;
        m_TimeEventCallback = timeEventCallback;
        StartStep(0);
    }

    public void Stop()
    {
        m_PlayId++;
        m_Datas = null;
        m_StartCallback = null;
        m_TimeEventCallback = null;
    }

    public void OnUpdate(float deltaTime)
    {
        if (m_Datas == null)
        {
            return;
        }
        int playId = m_PlayId;
        AnimationData data = m_Datas[m_Step];
        m_StepTime += deltaTime * SpeedAt(data, m_StepTime);
        FireEvents(data);
        if (playId == m_PlayId && m_StepTime >= StepLength(data))
        {
            if (m_Step + 1 < m_Datas.Count)
            {
                StartStep(m_Step + 1);
            }
            else
            {
                Stop();
            }
        }
    }

    private void StartStep(int step)
    {
        m_Step = step;
        m_StepTime = 0f;
        m_NextEvent = 0;
        int playId = m_PlayId;
        UnityEngine.Animation animation = m_Owner.Model.GetComponent<UnityEngine.Animation>();
        if (animation != null)
        {
            animation.Play(m_Datas[step].Name);
        }
        if (m_StartCallback != null)
        {
            m_StartCallback((byte)step);
        }
        // Events at time 0 happen as the step starts.
        if (playId == m_PlayId)
        {
            FireEvents(m_Datas[step]);
        }
    }

    private void FireEvents(AnimationData data)
    {
        int playId = m_PlayId;
        while (playId == m_PlayId && m_NextEvent < data.EventTime.Count && data.EventTime[m_NextEvent] <= m_StepTime)
        {
            float eventTime = data.EventTime[m_NextEvent];
            m_NextEvent++;
            if (m_TimeEventCallback != null)
            {
                m_TimeEventCallback(eventTime);
            }
        }
    }

    private static float StepLength(AnimationData data)
    {
        float length = data.LifeTime;
        if (data.EventTime.Count > 0)
        {
            length = UnityEngine.Mathf.Max(length, data.EventTime[data.EventTime.Count - 1]);
        }
        return length;
    }

    private static float SpeedAt(AnimationData data, float time)
    {
        if (data.SpeedDatas != null)
        {
            foreach (SpeedData speed in data.SpeedDatas)
            {
                if (time >= speed.ActionDelayTime && time < speed.SlowEndTime && speed.PlayFrameFactor > 0f)
                {
                    return speed.PlayFrameFactor;
                }
            }
        }
        return 1f;
    }
}
