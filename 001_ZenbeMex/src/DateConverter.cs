/*
 * Turns a DateTime either into a PatternValue truncated to whole seconds through UnixTime, or into
 * a TimeOfDayField built with a fixed numeric argument.
 */
using System;

internal sealed class DateConverter
{
    public DateConverter()
    {
    }

    internal static PatternValue ToAicDate(DateTime value)
    {
        return new PatternValue(UnixTime.TruncateToSeconds(value));
    }

    internal static TimeOfDayField ToHzdDate(DateTime value)
    {
        return new TimeOfDayField(value, 2049);
    }
}
