/*
 * Checks two game services. The first is TimerManager: a repeating schedule, disposal from inside
 * its own callback, and a nested schedule made there. The second is GameEventMgr: register,
 * execute and unregister for one event id.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ManagerTests
{
    [Fact]
    public void TimerFiresEveryDelayUntilDisposed()
    {
        TestEnv.StartGame();
        List<float> ticks = new List<float>();
        int nested = 0;
        float start = Time.time;
        TimerManager.Instance.Schedule(0.5f, (timer) =>
        {
            ticks.Add(Time.time - start);
            if (ticks.Count == 2)
            {
                // The usual pattern: the callback disposes its own timer and may schedule another.
                TimerManager.Instance.Dispose(timer.onTimerTick);
                TimerManager.Instance.Schedule(0.1f, (t) =>
                {
                    TimerManager.Instance.Dispose(t.onTimerTick);
                    nested++;
                }, true);
            }
        }, true);

        // Three seconds would give about six ticks if the timer were not disposed at the second
        // tick.
        TestEnv.Run(3f);

        Assert.Equal(2, ticks.Count);
        float dt = Time.deltaTime;
        // Ticks land on frame boundaries, so each may come up to one frame late; a small float
        // margin is added on top.
        Assert.InRange(ticks[0], 0.5f - 0.001f, 0.5f + dt + 0.001f);
        Assert.InRange(ticks[1] - ticks[0], 0.5f - dt - 0.001f, 0.5f + dt + 0.001f);
        Assert.Equal(1, nested);
    }

    [Fact]
    public void EventReachesHandlerUntilUnregistered()
    {
        const int eventId = 990001;
        List<object> got = new List<object>();
        HandlerEvent handler = (param) => got.Add(param);

        GameEventMgr.Instance.RegisterEvent(eventId, handler);
        GameEventMgr.Instance.ExecuteEvent(eventId, 7);
        GameEventMgr.Instance.UnRegisterEvent(eventId, handler);
        GameEventMgr.Instance.ExecuteEvent(eventId, 8);

        // Only 7 arrives, because the execute after unregistering reaches no handler.
        Assert.Equal(new object[] { 7 }, got);
    }
}
