/*
 * Record of one media segment's start index, duration, total milliseconds and seconds value. The
 * values are set once by the constructor through private setters and are read-only afterward.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

[ComVisible(false)]
public sealed class MediaSegmentInfo : IDurationSource
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long startIndex;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private TimeSpan duration;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private long totalMilliseconds;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int seconds;

    /// <summary>
    /// Arguments are stored as given, with no checks. The complete value becomes the total
    /// milliseconds, and timePrecision becomes the seconds value.
    /// </summary>
    public MediaSegmentInfo(long startIndex, TimeSpan duration, long complete, int timePrecision)
    {
        this.SetStartIndex(startIndex);
        this.SetDuration(duration);
        this.SetTotalMilliseconds(complete);
        this.SetSeconds(timePrecision);
    }

    /// <summary>
    /// The getters return the values exactly as passed in, and nothing converts between duration,
    /// milliseconds and seconds.
    /// </summary>
    public long GetStartIndex() => this.startIndex;

    private void SetStartIndex(long value)
    {
        this.startIndex = value;
    }

    public TimeSpan GetDuration() => this.duration;

    private void SetDuration(TimeSpan value)
    {
        this.duration = value;
    }

    public long GetTotalMilliseconds() => this.totalMilliseconds;

    private void SetTotalMilliseconds(long value)
    {
        this.totalMilliseconds = value;
    }

    public int GetSeconds() => this.seconds;

    private void SetSeconds(int value)
    {
        this.seconds = value;
    }
}
