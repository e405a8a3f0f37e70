using System;

/// <summary>
/// Represents assembly build date.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly)]
internal sealed class BuildDateAttribute3 : Attribute
{
    /// <value>Date and time of the build.</value>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DateTime date;

    /// <summary>
    /// Initializes a new instance of the <see cref="BuildDateAttribute3"/> class.
    /// </summary>
    /// <param name="date">The build date in "yyyy.MM.dd" format.</param>
    public BuildDateAttribute3(string date)
    {
        // The parse result is ignored. A string not matching "yyyy.MM.dd" leaves result as
        // DateTime.MinValue.
        DateTime.TryParseExact(date, "yyyy.MM.dd", System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None, out var result);
        this.SetBuildDate(result);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="BuildDateAttribute3"/> class.
    /// </summary>
    /// <param name="year">The year.</param>
    /// <param name="month">The month.</param>
    /// <param name="day">The day.</param>
    public BuildDateAttribute3(int year, int month, int day)
    {
        // Out-of-range parts throw ArgumentOutOfRangeException, an ArgumentException, and the date
        // becomes DateTime.MaxValue. Bad strings give MinValue instead.
        try
        {
            this.SetBuildDate(new DateTime(year, month, day));
        }
        catch (ArgumentException)
        {
            this.SetBuildDate(DateTime.MaxValue);
        }
    }

    /// <summary>
    /// Gets date and time of the build.
    /// </summary>
    public DateTime GetBuildDate()
    {
        return this.date;
    }
    
    private void SetBuildDate(DateTime value)
    {
        this.date = value;
    }
}
