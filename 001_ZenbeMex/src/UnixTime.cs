/*
 * Converts between DateTime values and non-negative millisecond counts since the Unix epoch, and
 * truncates DateTime values to whole multiples of common time units.
 */
using System;

internal static class UnixTime
{
    public static readonly DateTime UnixEpoch;
    public static readonly long MaxUnixMillis;
    public static readonly long MinUnixMillis;

    static UnixTime()
    {
        UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        DateTime maxValue = DateTime.MaxValue;
        // A tick is 100 ns, so 10000 ticks make one millisecond. The maximum is the span from the
        // epoch to DateTime.MaxValue.
        MaxUnixMillis = (maxValue.Ticks - UnixEpoch.Ticks) / 10000L;
        MinUnixMillis = 0L;
    }

    public static long ToUnixMilliseconds(DateTime value)
    {
        // Converting to UTC first means local and UTC inputs for the same instant give the same
        // count. Anything before the epoch throws.
        DateTime utc = value.ToUniversalTime();
        if (utc.CompareTo(UnixEpoch) < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077836967), StringTable2.Lookup(-2077836970));
        }
        return (utc.Ticks - UnixEpoch.Ticks) / 10000L;
    }

    public static DateTime FromUnixMilliseconds(long milliseconds)
    {
        if (milliseconds < MinUnixMillis || milliseconds > MaxUnixMillis)
        {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077836955));
        }
        // The result is always of Utc kind.
        return new DateTime(milliseconds * 10000L + UnixEpoch.Ticks, DateTimeKind.Utc);
    }

    public static long NowUnixMilliseconds()
    {
        return ToUnixMilliseconds(DateTime.UtcNow);
    }

    public static DateTime TruncateToCentiseconds(DateTime value)
    {
        // 100000 ticks are 10 ms, so ticks 123456789 lose 56789 and become 123400000; the Kind is
        // kept.
        return value.AddTicks(-(value.Ticks % 100000L));
    }

    public static DateTime TruncateToDeciseconds(DateTime value)
    {
        return value.AddTicks(-(value.Ticks % 1000000L));
    }

    public static DateTime TruncateToMilliseconds(DateTime value)
    {
        return value.AddTicks(-(value.Ticks % 10000L));
    }

    public static DateTime TruncateToSeconds(DateTime value)
    {
        return value.AddTicks(-(value.Ticks % 10000000L));
    }
}
