/*
 * Formats dates with a Gregorian calendar and adds one special case. When a single 'd' token falls
 * on day 1 of a month, the culture passes the language check, and the format text from that
 * position starts with the marker string, a fixed replacement string is appended to the builder.
 */
using System;
using System.Globalization;
using System.Text;

namespace ZenbeMex.Markup;

internal sealed class FirstDayDateFormatter : CalendarDateFormatter
{
    public FirstDayDateFormatter() : base(new GregorianCalendar())
    {
    }

    protected override void AppendSpecialToken(DateTime date, StringBuilder builder, char token, int count, CultureInfo culture, string format, int position)
    {
        // Each guard returns without appending anything, leaving the builder unchanged.
        if (!LanguageHelper.IsLanguage(culture.LCID, 1))
        {
            return;
        }

        if (token != 'd' || count != 1)
        {
            return;
        }

        if (date.Day != 1)
        {
            return;
        }

        // Example: for the 1st of a month, with the marker text at this position, the replacement
        // is appended; on the 2nd, the day check has already returned.
        if (!StringHelper.StartsWith(format.Substring(position), "غرة"))
        {
            return;
        }

        builder.Append("غرو");
    }

    /// <summary>
    /// No token is ever reported as custom, and FormatToken and Culture throw rather than produce a
    /// value.
    /// </summary>
    protected override bool IsCustomToken(char token, int count)
    {
        return false;
    }

    protected override string FormatToken(DateTime date, char token, int count)
    {
        throw new InvalidOperationException();
    }

    protected override CultureInfo Culture
    {
        get
        {
            throw new InvalidOperationException();
        }
    }
}
