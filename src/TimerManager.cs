/*
 * Keeps the live timers in one list. Schedule adds a timer, and Dispose removes timers by their
 * callback. OnUpdate runs over a copy of that list and adds the frame time to each timer, then
 * calls its callback once the timer's delay is reached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 定时器管理: AppMain.Update 每帧调用 OnUpdate, 按 Time.deltaTime 推进所有定时器.
/// </summary>
public class TimerManager : Singleton<TimerManager>
{
    private List<Timer> m_Timers = new List<Timer>();
    // 本帧要推进的定时器, 回调里新建或释放定时器不会影响这次遍历
    private List<Timer> m_Ticking = new List<Timer>();
    // 正在回调的定时器, Dispose 优先释放它
    private Timer m_CurTimer;

    public void Init()
    {
        m_Timers.Clear();
        m_CurTimer = null;
    }

    /// <summary>
    /// 每隔 delay 秒调用一次 callback, 直到 Dispose(callback); loop 为 false 时只调用一次.
    /// 回调里新建的定时器从下一帧开始计时.
    /// </summary>
    public void Schedule(float delay, TimerTickCallback callback, bool loop = true)
    {
        Timer timer = new Timer();
        timer.delay = delay;
        timer.onTimerTick = callback;
        timer.loop = loop;
        m_Timers.Add(timer);
    }

    /// <summary>
    /// 释放带有这个回调的定时器. 在回调里释放自己时只释放正在回调的那个,
    /// 否则释放所有带这个回调的定时器.
    /// </summary>
    public void Dispose(TimerTickCallback callback)
    {
        // A one-shot timer is already disposed when its own callback runs, so disposing it from
        // there falls through to the loop below.
        if (m_CurTimer != null && !m_CurTimer.disposed && m_CurTimer.onTimerTick == callback)
        {
            Remove(m_CurTimer);
            return;
        }
        // Walks backwards so that removing a timer does not shift the ones not yet visited.
        for (int i = m_Timers.Count - 1; i >= 0; i--)
        {
            if (m_Timers[i].onTimerTick == callback)
            {
                Remove(m_Timers[i]);
            }
        }
    }

    public void OnUpdate()
    {
        float deltaTime = Time.deltaTime;
        m_Ticking.Clear();
        m_Ticking.AddRange(m_Timers);
        for (int i = 0; i < m_Ticking.Count; i++)
        {
            Timer timer = m_Ticking[i];
            if (timer.disposed)
            {
                continue;
            }
            timer.elapsed += deltaTime;
            if (timer.elapsed < timer.delay)
            {
                continue;
            }
            // Keeps the overshoot and fires at most once a frame: delay 0.5, elapsed 0.45, frame
            // 0.1 fires and leaves 0.05.
            timer.elapsed -= timer.delay;
            if (!timer.loop)
            {
                Remove(timer);
            }
            m_CurTimer = timer;
            timer.onTimerTick(timer);
            m_CurTimer = null;
        }
        m_Ticking.Clear();
    }

    private void Remove(Timer timer)
    {
        // Marks the timer so that this frame's copy of the list skips it.
        timer.disposed = true;
        m_Timers.Remove(timer);
    }
}
