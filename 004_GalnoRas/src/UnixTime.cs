/*
 * Converts between DateTime and milliseconds since the Unix epoch using tick arithmetic, with
 * 10000 ticks per millisecond.
 */
using System;

internal sealed class UnixTime
{
    public static readonly DateTime Epoch = new DateTime(1970, 1, 1);

    public static long ToUnixMilliseconds(DateTime dateTime)
    {
        // Earlier values throw, so the result is never negative.
        if (dateTime.CompareTo(Epoch) < 0)
        {
            throw new ArgumentException("DateTime value may not be before the epoch", "dateTime");
        }
        // Integer division truncates, so 15999 ticks give 1 millisecond.
        return (dateTime.Ticks - Epoch.Ticks) / 10000L;
    }

    public static DateTime FromUnixMilliseconds(long milliseconds)
    {
        return new DateTime(milliseconds * 10000L + Epoch.Ticks);
    }

    public static long NowUnixMilliseconds()
    {
        return ToUnixMilliseconds(DateTime.UtcNow);
    }
}
