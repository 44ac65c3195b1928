// Stands in for NGUI's UITweener: while enabled it moves a factor from 0 to 1 (or back) over `duration` seconds of
// scaled time, after `delay`, and samples the tweened value each frame; a Once tween then stops and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    int mDirection = 1;
    bool mStarted;
    float mDelayLeft;

    public void PlayForward() { Play(true); }

    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        enabled = true;
    }

    // Back to the start of the current direction, the value sampled there; the delay runs again on the next play.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0 ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }

    protected virtual void Update()
    {
        if (!enabled) return;
        float dt = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f) return;
            dt = -mDelayLeft;
        }
        mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;

        if (style == Style.Loop)
        {
            if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
            else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1; }
            else if (mFactor < 0f) { mFactor = -mFactor; mDirection = 1; }
        }
        else if (mDirection > 0 ? mFactor >= 1f : mFactor <= 0f)
        {
            mFactor = mDirection > 0 ? 1f : 0f;
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public abstract void SetCurrentValueToStart();
}
