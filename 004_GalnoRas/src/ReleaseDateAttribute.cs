/*
 * An assembly-level attribute that holds a date, given either as text or as year, month and day
 * numbers.
 */
using System;
using System.Globalization;

[AttributeUsage(AttributeTargets.Assembly)]
internal sealed class ReleaseDateAttribute : Attribute
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private DateTime releaseDate;
    public ReleaseDateAttribute(string text)
    {
        // TryParseExact's false result is ignored, so text not in the yyyy.MM.dd form leaves
        // DateTime.MinValue.
        DateTime.TryParseExact(text, "yyyy.MM.dd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out releaseDate);
        SetReleaseDate(releaseDate);
    }

    public ReleaseDateAttribute(int year, int month, int day)
    {
        try {
            this.SetReleaseDate(new DateTime(year, month, day));
        } catch (ArgumentException) {
            // An out-of-range part, such as month 13, gives DateTime.MaxValue instead of throwing.
            this.SetReleaseDate(System.DateTime.MaxValue);
        }
    }

    public DateTime ReleaseDate()
	{
		return releaseDate;
	}

	private void SetReleaseDate(DateTime value)
	{
		releaseDate = value;
	}
}
