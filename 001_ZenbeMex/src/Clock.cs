/*
 * Process-wide time source with a freeze switch. Once frozen, Now returns FixedTime, and ToLocal
 * and ToUtc return their input unchanged, so time-dependent output stays the same from run to run.
 * It also converts between DateTime and tick counts measured from an offset of 504911232000000000
 * ticks. It builds DateTime values that fall back to a default instead of throwing.
 */
using System;

internal static class Clock
{
    private static bool isFrozen = false;

    public static readonly DateTime FixedTime = new DateTime(2006, 1, 5, 19, 9, 1);

    public static void Freeze()
    {
        isFrozen = true;
    }

    public static void Freeze(bool frozen)
    {
        isFrozen = frozen;
    }

    public static DateTime CreateDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond)
    {
        return CreateDateTime(year, month, day, hour, minute, second, millisecond, DateTimeKind.Unspecified);
    }

    public static DateTime CreateLocalDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond)
    {
        return CreateDateTime(year, month, day, hour, minute, second, millisecond, DateTimeKind.Local);
    }

    /// <summary>
    /// The result is marked Utc; ticks 0 maps to a DateTime whose Ticks equal the offset, and
    /// negative input throws.
    /// </summary>
    public static DateTime FromTicks(long ticks, string paramName)
    {
        if (ticks < 0L)
        {
            throw new ArgumentOutOfRangeException(paramName);
        }

        return new DateTime(ticks + 504911232000000000L, DateTimeKind.Utc);
    }

    /// <summary>
    /// The value's Kind is not considered; any value earlier than the offset throws.
    /// </summary>
    public static long ToTicks(DateTime value, string paramName)
    {
        long ticks = value.Ticks - 504911232000000000L;
        if (ticks < 0L)
        {
            throw new ArgumentOutOfRangeException(paramName);
        }

        return ticks;
    }

    public static DateTime Now()
    {
        if (isFrozen)
        {
            return FixedTime;
        }

        return DateTime.Now;
    }

    public static DateTime ToLocal(DateTime value)
    {
        if (isFrozen)
        {
            return value;
        }

        return value.ToLocalTime();
    }

    public static DateTime ToUtc(DateTime value)
    {
        if (isFrozen)
        {
            return value;
        }

        return value.ToUniversalTime();
    }

    /// <summary>
    /// Out-of-range components, such as month 13, give DateTime.MinValue instead of an exception.
    /// </summary>
    private static DateTime CreateDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond, DateTimeKind kind)
    {
        try
        {
            return new DateTime(year, month, day, hour, minute, second, millisecond, kind);
        }
        catch
        {
            return DateTime.MinValue;
        }
    }
}
