using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs each named callback once after a delay in game time. A name added again while pending
/// replaces the earlier event; belong groups events so they can be cancelled together.
/// </summary>
public class Timing : UnitySingleton<Timing>
{
    private class TimingEvent
    {
        public string Name;
        public float Time;
        public Action Callback;
        public string Belong;
    }

    private List<TimingEvent> _events = new List<TimingEvent>();

    public void AddTimingEvent(string name, float time, Action callback)
    {
        AddTimingEvent(name, time, callback, string.Empty);
    }

    public void AddTimingEvent(string name, float time, Action callback, string belong)
    {
        RemoveTimingEvent(name);
        TimingEvent timingEvent = new TimingEvent();
        timingEvent.Name = name;
        timingEvent.Time = UnityEngine.Time.time + time;
        timingEvent.Callback = callback;
        timingEvent.Belong = belong;
        _events.Add(timingEvent);
    }

    public void RemoveTimingEvent(string name)
    {
        _events.RemoveAll(e => e.Name == name);
    }

    public void RemoveTimingEventsByBelong(string belong)
    {
        _events.RemoveAll(e => e.Belong == belong);
    }

    void Update()
    {
        // Events added by a callback wait for the next frame; each event is taken off before its
        // callback runs, so the callback may add its own name again.
        List<TimingEvent> due = _events.FindAll(e => e.Time <= UnityEngine.Time.time);
        foreach (TimingEvent timingEvent in due)
        {
            if (_events.Remove(timingEvent) && timingEvent.Callback != null)
            {
                timingEvent.Callback();
            }
        }
    }
}
