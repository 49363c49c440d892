// Stands in for NGUI's UITweener: the base of the tweens. Once played, a tween moves its factor
// from 0 to 1 (or back) over duration seconds after delay, and applies it each frame while enabled.
// A tween waits to be played: a prefab layout carries no values, so none plays by itself.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public Style style = Style.Once;
    public Method method = Method.Linear;
    public float duration = 1f;
    public float delay;
    // Runs each time a Once tween reaches its end.
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;
    bool mPlaying;
    bool mStarted;
    float mStartTime;

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void Play(bool forward = true)
    {
        mDirection = forward ? 1f : -1f;
        mPlaying = true;
        enabled = true;
    }

    // Back to the start (from), with the delay to wait again on the next play.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor);
    }

    void Update()
    {
        if (!mPlaying)
        {
            return;
        }
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime)
        {
            return;
        }
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        mFactor += step * mDirection;

        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
            else if (mFactor < 0f)
            {
                mFactor += 1f - Mathf.Floor(mFactor + 1f);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 2f - mFactor;
                mDirection = -1f;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = 1f;
            }
            mFactor = Mathf.Clamp01(mFactor);
        }
        else if (mFactor >= 1f || mFactor <= 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor);
            mPlaying = false;
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        Sample(mFactor);
    }

    void Sample(float factor)
    {
        float f = factor;
        switch (method)
        {
            case Method.EaseIn:
                f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
                break;
            case Method.EaseOut:
                f = Mathf.Sin(0.5f * Mathf.PI * f);
                break;
            case Method.EaseInOut:
                f = f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI);
                break;
        }
        OnUpdate(f);
    }

    // Applies the eased factor (0 = from, 1 = to) to the target.
    protected abstract void OnUpdate(float factor);
}
