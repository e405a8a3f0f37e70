using System;

// A class that handles date time calculations.
// In fixed clock mode the current time is always DateTimeHelper.FixedDate.
internal static class DateTimeHelper
{
    // Current mode
    private static bool mTest = false;

    // A fixed DateTime that is used in fixed clock mode.
    public static readonly DateTime FixedDate = new DateTime(2006, 1, 5, 19, 9, 1);

    /// <summary>
    /// Switches the class into fixed clock mode. In this mode the current time is DateTimeHelper.FixedDate.
    /// </summary>
    public static void ResetClock()
    {
        // Only turns fixed clock mode on; SetFixedClock(false) is the only way back.
        mTest = true;
    }

    /// <summary>
    /// Allows to set fixed clock mode either on or off.
    /// In this mode the current time is DateTimeHelper.FixedDate.
    /// </summary>
    public static void SetFixedClock(bool enabled)
    {
        mTest = enabled;
    }

    // Returns a new DateTime instance using the specified parameters.
    // When the parameters cannot be used to create a DateTime value, the min value of DateTime is returned.
    public static DateTime CreateUnspecifiedDate(int year, int month, int day, int hour, int minute, int second, int millisecond)
    {
        return NewDateTime(year, month, day, hour, minute, second, millisecond, DateTimeKind.Unspecified);
    }

    // Returns a new DateTime instance of local kind using the specified parameters.
    // When the parameters cannot be used to create a DateTime value, the min value of DateTime is returned.
    public static DateTime CreateLocalDate(int year, int month, int day, int hour, int minute, int second, int millisecond)
    {
        return NewDateTime(year, month, day, hour, minute, second, millisecond, DateTimeKind.Local);
    }

    /// <summary>
    /// Converts a number of ticks counted from 1 January 1601 into a UTC DateTime value.
    /// </summary>
    /// <param name="tickCount">Ticks to convert into a DateTime value.</param>
    /// <param name="parameterName">The input parameter name. Used in case the exception is thrown.</param>
    /// <exception cref="ArgumentOutOfRangeException">When the tickCount value is negative.</exception>
    public static DateTime FromTicksSince1900(long tickCount, string parameterName)
    {
        if (tickCount < 0)
            throw new ArgumentOutOfRangeException(parameterName);
        // The offset is 584,388 days of 864,000,000,000 ticks each. A total beyond
        // DateTime.MaxValue makes the constructor throw without parameterName.
        return new DateTime(tickCount + 504911232000000000L, DateTimeKind.Utc);
    }

    /// <summary>
    /// Converts a datetime value into a number of ticks counted from 1 January 1601.
    /// </summary>
    /// <param name="value">The datetime value to convert into ticks.</param>
    /// <param name="parameterName">The input parameter name. Used in case the exception is thrown.</param>
    /// <exception cref="ArgumentOutOfRangeException">When the value is earlier than 1 January 1601.</exception>
    public static long ToTicksSince1900(DateTime value, string parameterName)
    {
        // Kind is ignored, so a Local value is not converted to UTC first. The epoch itself gives
        // 0.
        long num = value.Ticks - 504911232000000000L;
        if (num < 0)
            throw new ArgumentOutOfRangeException(parameterName);
        return num;
    }

    /// <summary>
    /// Gets a current date time in local timezone.
    /// If running in fixed clock mode returns DateTimeHelper.FixedDate.
    /// </summary>
    public static DateTime GetNow()
    {
        if (mTest)
            return FixedDate;
        return DateTime.Now;
    }

    /// <summary>
    /// Converts input value to local time. If running in fixed clock mode, returns value as is.
    /// Otherwise returns value.ToLocalTime.
    /// </summary>
    public static DateTime ToLocal(DateTime value)
    {
        if (mTest)
            return value;

        return value.ToLocalTime();
    }

    /// <summary>
    /// Converts input value to universal time. If running in fixed clock mode returns value as is.
    /// Otherwise returns value.ToUniversalTime.
    /// </summary>
    public static DateTime ToUniversal(DateTime value)
    {
        if (mTest)
            return value;

        return value.ToUniversalTime();
    }

    /// <summary>
    /// Creates a datetime or returns DateTime.MinValue when the parameters are invalid.
    /// </summary>
    private static DateTime NewDateTime(int year, int month, int day, int hour, int minute, int second, int millisecond, DateTimeKind kind)
    {
        // Any out-of-range part, such as 31 February or month 13, gives MinValue. Callers cannot
        // tell this from a real MinValue, and its kind is Unspecified even when Local was asked
        // for.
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
