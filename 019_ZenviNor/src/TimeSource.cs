/*
 * Static, swappable clock: Now returns the timestamp of the current source. That source starts as
 * a TimestampProvider and can be replaced or reset.
 */
using System;

internal static class TimeSource
{
    private static ITimestamped source;

    static TimeSource()
    {
        source = new TimestampProvider();
    }

    public static System.DateTime Now()
    {
        return source.GetTimestamp();
    }

    /// <summary>
    /// After SetSource(null), Now throws NullReferenceException until ResetSource or SetSource
    /// restores a provider.
    /// </summary>
    public static void SetSource(ITimestamped timestamped)
    {
        source = timestamped;
    }

    public static void ResetSource()
    {
        source = new TimestampProvider();
    }
}
