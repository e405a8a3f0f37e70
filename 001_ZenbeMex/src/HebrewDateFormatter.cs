/*
 * Formats dates with a HebrewCalendar and the he-IL culture. Only 'd', 'M' and 'y' are fields;
 * every other character is literal. A day pattern of one or two letters gives the number, and
 * longer ones give the weekday name. Months come from a fourteen-entry name table indexed by a
 * leap-year-adjusted month number. Years are printed as plain numbers.
 */
using System;
using System.Globalization;

/// <summary> 
/// Formats dates in the Hebrew calendar.
/// </summary>
internal sealed class HebrewDateFormatter : CalendarFormatter
{
    public HebrewDateFormatter() : base(new HebrewCalendar())
    {
    }

    /// <summary>
    /// Loaded once for the class and returned by Culture.
    /// </summary>
    static readonly CultureInfo m_hebrewCulture = CultureLoader.GetCulture("he-IL");

    /// <summary>
    /// The position argument is ignored; only the character decides.
    /// </summary>
    protected override bool IsLiteral(char c, int p)
    {
        switch (c)
        {
            case 'M':
            case 'd':
            case 'y':
                return false;
        }
        return true;
    }

    protected override string FormatField(DateTime dt, char p, int count)
    {
        switch (p)
        {
            case'd':
                return FormatDay(dt, count);
            case 'M':
                return FormatMonth(dt);
            case 'y':
                return FormatYear(dt);
            default:
                // Only the three letters IsLiteral reports as non-literal are handled; any other
                // character throws.
                throw new ArgumentOutOfRangeException();
        }
    }

    protected override CultureInfo Culture
    {
        get
        {
            return m_hebrewCulture;
        }
    }

    /// <summary>
    /// Formats the day as a number or, for longer patterns, as the day name.
    /// </summary>
    string FormatDay(DateTime dateTime, int count)
    {
        // "d" and "dd" give the unpadded day number, for example "5" for day 5. "ddd" or longer
        // gives the weekday name.
        if (count <= 2)
            return FormatDayNumber(dateTime);
        else
            return FormatDayOfWeek(dateTime);
    }

    string FormatDayOfWeek(DateTime dateTime)
    {
        switch (Calendar.GetDayOfWeek(dateTime))
        {
            case DayOfWeek.Sunday:
                return "יום א'";
            case DayOfWeek.Monday:
                return "יום ב'";
            case DayOfWeek.Tuesday:
                return "יום ג'";
            case DayOfWeek.Wednesday:
                return "יום ד'";
            case DayOfWeek.Thursday:
                return "יום ה'";
            case DayOfWeek.Friday:
                return "יום ו'";
            case DayOfWeek.Saturday:
                return "שבת";
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    string FormatDayNumber(DateTime dateTime)
    {
        return Calendar.GetDayOfMonth(dateTime).ToString();
    }

    string FormatMonth(DateTime dateTime)
    {
        // Leap status is taken for the Hebrew year of the date, because the month number's meaning
        // depends on it.
        return GetMonthName(Calendar.GetMonth(dateTime), Calendar.IsLeapYear(Calendar.GetYear(dateTime)));
    }

    static string GetMonthName(int month, bool isLeapYear)
    {
        // HebrewCalendar numbers months by year type, and this maps them onto the fourteen table
        // slots. Leap year: 6 becomes 7 (Adar I), 7 becomes 8 (Adar II), 13 becomes 14. Common
        // year: 6 stays 6 (Adar), 7 becomes 9 (Nisan), 12 becomes 14.
        if (isLeapYear)
        {
            // leap years use Adar I and Adar II instead of the plain Adar entry
            if (month > 5)
                month++;
        }
        else
        {
            // common years have neither Adar I nor Adar II
            if (month > 6)
                month += 2;
        }

        switch (month)
        {
            case 1:
                return "תשרי";
            case 2:
                return "חשוון";
            case 3:
                return "כסלו";
            case 4:
                return "טבת";
            case 5:
                return "שבט";
            case 6:
                return "אדר";
            case 7:
                return "אדר א'";
            case 8:
                return "אדר ב'";
            case 9:
                return "ניסן";
            case 10:
                return "אייר";
            case 11:
                return "סיוון";
            case 12:
                return "תמוז";
            case 13:
                return "אב";
            case 14:
                return "אלול";
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    string FormatYear(DateTime dateTime)
    {
        return Calendar.GetYear(dateTime).ToString();
    }
}
