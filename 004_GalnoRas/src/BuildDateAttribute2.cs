/*
 * Assembly-level attribute holding one date, parsed from "yyyy.MM.dd" text or built from year,
 * month and day numbers.
 */
using System;
using System.Diagnostics;
using System.Globalization;

[AttributeUsage(AttributeTargets.Assembly, Inherited=false)]
internal sealed class BuildDateAttribute2 : Attribute
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateTime _date;

    public BuildDateAttribute2(String date)
    {
        DateTime parsed;
        // The TryParseExact result is ignored, so text that does not match the pattern, such as
        // dashes instead of dots, leaves parsed at DateTime.MinValue and that value is stored.
        DateTime.TryParseExact(date, "yyyy.MM.dd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out parsed);
        this.SetDate(parsed);
    }

    public BuildDateAttribute2(Int32 year, Int32 month, Int32 day)
    {
        // Out-of-range parts such as month 13 throw ArgumentOutOfRangeException, which the
        // ArgumentException catch covers, and the date becomes DateTime.MaxValue.
        try
        {
            this.SetDate(new DateTime(year, month, day));
        }
        catch (ArgumentException)
        {
            this.SetDate(DateTime.MaxValue);
        }
    }

    public DateTime GetDate()
    {
        return _date;
    }

    private void SetDate(DateTime date)
    {
        _date = date;
    }
}
