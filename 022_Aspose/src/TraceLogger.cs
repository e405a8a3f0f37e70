/*
 * An ILogger that writes each message as a TraceEvent to every listener in
 * System.Diagnostics.Trace.Listeners, after mapping TraceLevel to TraceEventType. The stored level
 * is only kept and returned. Trace filters on its own traceLevel argument, returning early for
 * Off.
 */
using System;
using System.Diagnostics;

internal sealed class TraceLogger : ILogger
{
    private TraceLevel level;

    public TraceLogger()
    { }

    public TraceLevel GetTraceLevel()
    {
        return level;
    }

    public void SetLevel(TraceLevel value)
    {
        level = value;
    }

    /// <summary>
    /// Off has no case and would throw ArgumentOutOfRangeException. Trace returns for Off before
    /// calling this.
    /// </summary>
    private TraceEventType ToEventType(TraceLevel traceLevel)
    {
        switch (traceLevel)
        {
            case TraceLevel.Error:
                {
                    return TraceEventType.Error;
                }
            case TraceLevel.Warning:
                {
                    return TraceEventType.Warning;
                }
            case TraceLevel.Info:
                {
                    return TraceEventType.Information;
                }
            case TraceLevel.Verbose:
                {
                    return TraceEventType.Verbose;
                }
            default:
                {
                    throw new ArgumentOutOfRangeException("level");
                }
        }
    }

    public void Trace(TraceLevel traceLevel, string message, Exception exception)
    {
        if (traceLevel == TraceLevel.Off)
            return;

        // One cache is shared by all listeners of a call, so they see the same event context.
        TraceEventCache cache = new TraceEventCache();
        TraceEventType eventType = ToEventType(traceLevel);
        foreach (TraceListener listener in System.Diagnostics.Trace.Listeners)
        {
            // A listener without IsThreadSafe is called under a lock on itself, so concurrent
            // Trace calls from this class don't enter it together.
            if (!listener.IsThreadSafe)
            {
                lock (listener)
                {
                    listener.TraceEvent(cache, "Aspose.PSD", eventType, 0, message);
                }
            }
            else
            {
                listener.TraceEvent(cache, "Aspose.PSD", eventType, 0, message);
            }
            // Flush runs per listener, only when Trace.AutoFlush is on, and outside the lock.
            if (System.Diagnostics.Trace.AutoFlush)
            {
                listener.Flush();
            }
        }
    }
}
