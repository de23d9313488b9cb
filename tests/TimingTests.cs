/*
 * Checks that Timing fires a named event once after its delay, that re-adding a name replaces the
 * pending event, that events can be removed by name or by group, and that a callback may
 * reschedule itself.
 */
using System;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TimingTests : IDisposable
{
    public TimingTests()
    {
        Host.Reset();
    }

    public void Dispose()
    {
        Host.Reset();
    }

    /// <summary>
    /// Frames here are a quarter second long, so Run(0.75f) runs three frames and a 1 s event only
    /// fires on the next 0.25 s frame.
    /// </summary>
    private static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.25f)
        {
            Host.Frame(0.25f);
        }
    }

    [Fact]
    public void FiresOnceAfterItsTime()
    {
        int calls = 0;
        Timing.Instance.AddTimingEvent("once", 1f, () => calls++);
        Run(0.75f);
        Assert.Equal(0, calls);
        Run(0.25f);
        Assert.Equal(1, calls);
        Run(2f);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void NameAddedAgainReplacesThePendingEvent()
    {
        string fired = string.Empty;
        Timing.Instance.AddTimingEvent("tip", 1f, () => fired += "first");
        // The 1 s first event never fires; only the 2 s replacement does.
        Timing.Instance.AddTimingEvent("tip", 2f, () => fired += "second");
        Run(3f);
        Assert.Equal("second", fired);
    }

    [Fact]
    public void RemovedByNameAndByGroup()
    {
        string fired = string.Empty;
        Timing.Instance.AddTimingEvent("a", 1f, () => fired += "a", "model");
        Timing.Instance.AddTimingEvent("b", 1f, () => fired += "b", "model");
        Timing.Instance.AddTimingEvent("c", 1f, () => fired += "c", "other");
        Timing.Instance.AddTimingEvent("d", 1f, () => fired += "d");
        // Removing group "model" drops a and b, and d, which has no group, is removed by name, so
        // only c remains.
        Timing.Instance.RemoveTimingEventsByBelong("model");
        Timing.Instance.RemoveTimingEvent("d");
        Run(2f);
        Assert.Equal("c", fired);
    }

    [Fact]
    public void CallbackMayAddItsOwnNameAgain()
    {
        int calls = 0;
        Action callback = null;
        callback = () =>
        {
            calls++;
            Timing.Instance.AddTimingEvent("loop", 1f, callback);
        };
        Timing.Instance.AddTimingEvent("loop", 1f, callback);
        // Run(3f) is twelve frames. The event fires at 1, 2 and 3 s, and each firing re-adds
        // "loop" from inside its own callback.
        Run(3f);
        Assert.Equal(3, calls);
    }
}
