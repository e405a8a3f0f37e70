/*
 * Formats one date field using a calendar type fixed at construction. FormatField picks the
 * current thread's culture when it offers that calendar, else a subclass fallback culture, else
 * none, in which case FormatCore does the work. With a culture, a custom .NET pattern is built
 * from the field letter and repeat count, extended by AppendFormatPart, and rendered by
 * DateTime.ToString with a format object switched to the calendar. The dayFormatted flag carries
 * over between calls, so the order of fields formatted on one instance affects month output.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading;

internal abstract class CalendarFormatter
{
    private readonly Calendar calendar;

    /// <summary>
    /// Once any day field has been formatted this stays true for the life of the instance.
    /// </summary>
    private bool dayFormatted;

    private readonly Type calendarType;

    protected abstract bool UseCultureFor(char mode, int repeatCount);

    protected abstract string FormatCore(DateTime date, char mode, int repeatCount);

    protected abstract CultureInfo GetFallbackCulture();

    protected CalendarFormatter(Calendar defaultCalendar)
    {
        calendar = defaultCalendar;
        calendarType = defaultCalendar.GetType();
    }

    internal string FormatField(DateTime date, char mode, int repeatCount, string catalogLocale, int languageId)
    {
        // Only these three capitals are folded, so 'D' counts as a day field below while 'M' keeps
        // its case.
        if (mode == 'Y' || mode == 'D' || mode == 'S')
        {
            mode = char.ToLower(mode);
        }

        CultureInfo cultureInfo = GetCulture(mode, repeatCount);
        DateTimeFormatInfo dateTimeFormatInfo = GetFormatInfo(cultureInfo);
        if (dateTimeFormatInfo == null)
        {
            return FormatCore(date, mode, repeatCount);
        }

        dayFormatted = dayFormatted || mode == 'd';
        StringBuilder stringBuilder = new StringBuilder(repeatCount + 1);
        // A lone letter would be read as a standard format specifier, so "%" forces the custom
        // meaning; e.g. mode 'd' with count 1 gives "%d", the day number, not the short date
        // pattern.
        if (repeatCount == 1)
        {
            stringBuilder.Append('%');
        }

        stringBuilder.Append(mode, repeatCount);
        AppendFormatPart(date, stringBuilder, mode, repeatCount, cultureInfo, catalogLocale, languageId);
        // After a day field, an 'M' field in a listed culture gets extra pattern text; its output
        // is removed below by dropping the last two characters, so that text has to render to
        // exactly two characters.
        bool padded = NeedsMonthPadding(cultureInfo) && dayFormatted && mode == 'M';
        if (padded)
        {
            stringBuilder.Append(StringTable.cgza(1247086763));
        }

        string text = date.ToString(stringBuilder.ToString(), dateTimeFormatInfo);
        if (!padded)
        {
            return text;
        }

        return text.Substring(0, text.Length - 2);
    }

    protected virtual void AppendFormatPart(DateTime date, StringBuilder pattern, char mode, int repeatCount, CultureInfo cultureInfo, string catalogLocale, int languageId)
    {
    }

    private DateTimeFormatInfo GetFormatInfo(CultureInfo cultureInfo)
    {
        if (cultureInfo == null)
        {
            return null;
        }

        DateTimeFormatInfo dateTimeFormatInfo = cultureInfo.DateTimeFormat;
        // Cloning gives a writable copy, so swapping the calendar never changes the culture's own
        // format object.
        if (dateTimeFormatInfo.Calendar.GetType() != calendarType)
        {
            dateTimeFormatInfo = (DateTimeFormatInfo)dateTimeFormatInfo.Clone();
            dateTimeFormatInfo.Calendar = GetCalendar();
        }

        return dateTimeFormatInfo;
    }

    private CultureInfo GetCulture(char mode, int repeatCount)
    {
        CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
        if (SupportsCalendar(currentCulture))
        {
            return currentCulture;
        }

        if (UseCultureFor(mode, repeatCount))
        {
            return GetFallbackCulture();
        }

        return null;
    }

    protected Calendar GetCalendar()
    {
        return calendar;
    }

    private bool SupportsCalendar(CultureInfo cultureInfo)
    {
        Calendar[] optionalCalendars = cultureInfo.OptionalCalendars;
        foreach (Calendar optionalCalendar in optionalCalendars)
        {
            if (optionalCalendar.GetType() == calendarType)
            {
                return true;
            }
        }

        return false;
    }

    private static bool NeedsMonthPadding(CultureInfo cultureInfo)
    {
        return cultureInfo.LCID switch
        {
            1029 => true,
            1032 => true,
            1045 => true,
            1049 => true,
            1051 => true,
            1058 => true,
            1059 => true,
            1063 => true,
            2073 => true,
            _ => false,
        };
    }
}
