/*
 * Forwards analytics events to EventTracker.Track. Driven by repeated FrameUpdate calls, it sends
 * an OnlineTime event at most once per minute of wall-clock time. Init must run first to start
 * that minute.
 */
using UnityEngine;
using System.Collections.Generic;
using static LF.Unity.LF;

public class StatsManager : ZALRIZA.Singleton<StatsManager>
{
    private long _lastSendTime;//上一次发送时间
    /// <summary>
    /// One minute in DateTime ticks, which is 600,000,000 ticks of 100 nanoseconds each.
    /// </summary>
    private const long _AMinute = System.TimeSpan.TicksPerMinute;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        _lastSendTime = System.DateTime.Now.Ticks;
    }

    /// <summary>
    /// 发送事件
    /// </summary>
    public void LogEvent(string eventName)
    {
        EventTracker.Track(eventName);
    }

    /// <summary>
    /// 发送事件二
    /// </summary>
    public void LogEvent2(string eventName, Dictionary<string, string> dic = null)
    {
        if (dic != null)
        {
            EventTracker.Track(eventName, dic);
        }
        else
        {
            EventTracker.Track(eventName);
        }
    }

    /// <summary>
    /// 帧更新
    /// </summary>
    public void FrameUpdate()
    {
        long now = System.DateTime.Now.Ticks;
        // After Init at tick T, calls before T plus one minute return here; the first call at or
        // after that sends and restarts the timer, so a long gap between calls yields only one
        // event.
        if (now - _lastSendTime < _AMinute)
        {
            return;
        }

        LogEvent("OnlineTime");

        _lastSendTime = now;
    }
}
