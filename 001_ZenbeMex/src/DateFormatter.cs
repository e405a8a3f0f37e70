/*
 * Turns a pattern string into text for one DateTime by walking the pattern once and appending to a
 * per-instance StringBuilder. FormatDate picks a CalendarFormatter for the calendar type, then
 * builds a SimpleDateFormatter when BitFlags.HasFlags(flags, 17) holds, or a plain DateFormatter
 * otherwise. Format switches literal mode on each apostrophe, and outside quotes it tries
 * multi-letter special tokens before single-letter tokens. Each token appender returns how many
 * pattern characters it used. Date and time letters go to the calendar helper, and the other
 * letters use virtual hooks that subclasses can override.
 */
using System;
using System.Text;
using ZenbeMex;

internal class DateFormatter
{
    protected readonly DateTime BaseDate;
    private readonly CalendarFormatter mHelper;

    protected DateFormatter(DateTime d)
        : this(d, new GregorianCalendar())
    {
    }

    /// <summary>
    /// The builder is reused by every Format call and cleared at its start, so one instance must
    /// not format on two threads at once.
    /// </summary>
    private readonly StringBuilder builder = new StringBuilder();

    protected DateFormatter(DateTime d, CalendarFormatter helper)
    {
        BaseDate = d;
        mHelper = helper;
    }

    /// <summary>
    /// Uses for creating string that represents a date value in specified format
    /// </summary>
    /// <param name="format">Format that related to specified calendar </param>
    /// <param name="date">The DateTime value instance </param>
    /// <param name="formattingNaturalLanguage">Flags indicating whether the natural language formatter should be used </param>
    /// <param name="calendarType">Type of the calendar that required.</param>
    internal static string FormatDate(string format, DateTime date, int formattingNaturalLanguage, CalendarType calendarType)
    {
        CalendarFormatter helper;
        switch (calendarType)
        {
            case CalendarType.Gregorian:
                helper = new GregorianCalendar();
                break;
            case CalendarType.Hijri:
                helper = new HijriCalendar();
                break;
            case CalendarType.Hebrew:
                helper = new HebrewCalendar();
                break;
            case CalendarType.SakaEra:
            case CalendarType.UmAlQura:
                helper = new GregorianCalendar();
                break;
            default:
                // Any other enum value throws before a formatter is built.
                throw new ArgumentOutOfRangeException("calendarType");
        }

        // The SimpleDateFormatter branch is built from the date alone and does not receive the
        // helper chosen above.
        DateFormatter f = BitFlags.HasFlags(formattingNaturalLanguage, 17) ? new SimpleDateFormatter(date) : new DateFormatter(date, helper);

        return f.Format(format);
    }

    virtual protected string FormatYear(int count, string inFormat, int indexInBuilder)
    {
        int year = BaseDate.Year;
        string positionYear = year.ToString();
        // count is the number of 'e' letters, at most 2. With "ee" and year 7 the result is "07".
        // Years of two or more digits are never cut, so 2024 stays "2024".
        if (count > 1 && year < 10)
            return string.Concat("0", positionYear);
        return positionYear;
    }

    virtual protected string FormatYearPadded(int count)
    {
        // count is ignored here; the year is always padded to 4 digits.
        return PadYear(BaseDate);
    }

    /// <summary>
    /// Formats a year element
    /// </summary>
    private static string PadYear(DateTime date)
    {
        return NumeralConverter2.ToPaddedDigits(date.Year, 4);
    }

    virtual protected string Era()
    {
        return StringTable.GetString(1247022073);
    }

    /// <summary>
    /// Formats a weekday element
    /// </summary>
    virtual protected string FormatDayOfWeek()
    {
        int i = (int)this.BaseDate.DayOfWeek;
        // Sunday (0) gets a fixed table string. Days 1 to 6 go through
        // NumeralConverter2.ToNumeral.
        if ((int)this.BaseDate.DayOfWeek == 0)
            return StringTable.GetString(1247271623);
        else
            return NumeralConverter2.ToNumeral(i);
    }

    virtual protected string Meridiem(int length)
    {
        // Returns the letter 'a' repeated length times, for example "aaa" for a count of 3, not an
        // am/pm text.
        return new string('a', length);
    }

    virtual protected string FormatMeridiem()
    {
        return GetMeridiemText(BaseDate);
    }

    /// <summary>
    /// A workflow of the Format(string format) method that not specific to any natural language
    /// </summary>
    private string Format(string format)
    {
        bool isClosed = false;
        builder.Length = 0;
        int i = 0;
        while (i < format.Length)
        {
            char letter = format[i];
            int forShift = 1;

            // The apostrophe itself is never written. Characters between a pair of apostrophes are
            // copied as they are.
            if (letter == '\'')
                isClosed = !isClosed;
            else if (isClosed)
                builder.Append(letter);
            else
            {
                // Special tokens are tried first. Because their match ignores case, "dd" is taken
                // as "DD" and writes the weekday name instead of reaching the 'd' field.
                forShift = this.AppendSpecialToken(format, i);
                if (forShift <= 0)
                    forShift = this.AppendToken(format, i);
            }

            // Every branch returns at least 1, so the loop always moves forward.
            i += forShift;
        }

        return builder.ToString();
    }

    /// <summary>
    /// A workflow of the Format(string format) method that not specific to any natural language
    /// </summary>
    private string GetEra(int thirdLetterCount)
    {
        string temp;
        switch (thirdLetterCount)
        {
            case 1:
                {
                    temp = SimpleDateFormatter.FormatEraShort(BaseDate);
                    break;
                }
            case 2:
                {
                    temp = SimpleDateFormatter.FormatEraMedium(BaseDate);
                    break;
                }
            case 3:
                {
                    temp = SimpleDateFormatter.FormatEraLong(BaseDate);
                    break;
                }
            default:
                {
                    temp = string.Empty;
                    break;
                }
        }
        return temp;
    }

    /// <summary>
    /// A workflow of the Format(string format) method that not specific to any natural language
    /// </summary>
    private string GetYearInEra(int thirdLetterCount)
    {
        // G maps to the medium era form and GG to the long form.
        int count = thirdLetterCount + 1;

        return GetEra(count);
    }

    /// <summary>
    /// A workflow of the Format(string format) method that not specific to any natural language
    /// </summary>
    private int AppendCalendarPart(string format, int indexInBuilder, int thirdLetterCount)
    {
        // The run of the same letter, capped at thirdLetterCount, is passed to the helper together
        // with the letter and its position.
        int templateCount = GetCharCount(format, indexInBuilder, thirdLetterCount);
        string tpl = mHelper.FormatField(BaseDate, format[indexInBuilder], templateCount, format, indexInBuilder);
        builder.Append(tpl);
        return templateCount;
    }

    /// <summary>
    /// A workflow of the Format(string format) method that not specific to any natural language
    /// </summary>
    private int AppendSpecialToken(string format, int indexInBuilder)
    {
        // The remaining pattern is upper-cased with the current culture, so "month" or "Mon" also
        // match. The four prefixes in the first list are tried before the four time prefixes.
        string wait = format.Substring(indexInBuilder).ToUpper();
        string[] accept = {"WK", "MONTH", "MON", "DD"};
        int te = this.AppendSpecialToken(wait, accept, false);
        if (te <= 0)
        {
            string[] ticket = {"HRS", "TU", "SU", "SA"};
            te = this.AppendSpecialToken(wait, ticket, true);
        }
        return te;
    }

    /// <summary>
    /// A workflow of the Format(string format) method that not specific to any natural language
    /// </summary>
    private int AppendSpecialToken(string text, string[] prefixes, bool isTimeFormat)
    {
        int index = MatchPrefix(text, prefixes);

        if (index > 0)
        {
            String dayLanguageCode;
            // Every date prefix writes the same thing, the full weekday name from the standard
            // "dddd" pattern, and every time prefix writes am or pm. For example, "MONTH" writes
            // the weekday name and uses 5 pattern characters.
            if (!isTimeFormat)
                dayLanguageCode = BaseDate.ToString("dddd");
            else
                dayLanguageCode = FormatMeridiem();

            builder.Append(dayLanguageCode);
        }

        return index;
    }

    /// <summary>
    /// A workflow of the Format(string format) method that not specific to any natural language
    /// </summary>
    private static int MatchPrefix(string format, string[] mightBe)
    {
        // The first prefix that matches wins, so a longer prefix must come before any shorter one
        // it starts with, as "MONTH" comes before "MON".
        foreach (string s in mightBe)
            if (format.StartsWith(s, System.StringComparison.Ordinal))
                return s.Length;

        return 0;
    }

    private int AppendToken(string format, int indexInBuilder)
    {
        int count = 1;
        char letter = format[indexInBuilder];
        int maxCount;
        string text;
        switch (letter)
        {
            // Date letters take runs of up to 4 and time letters up to 2. A longer run starts a
            // new token, so "yyyyyy" is a run of 4 followed by a run of 2.
            case 'D':
            case 'M':
            case 'Y':
            case 'd':
            case 'y':
                maxCount = 4;
                count = this.AppendCalendarPart(format, indexInBuilder, maxCount);
                break;
            case 'H':
            case 'S':
            case 'h':
            case 'm':
            case 's':
                maxCount = 2;
                count = this.AppendCalendarPart(format, indexInBuilder, maxCount);
                break;
            case 'g':
                maxCount = 3;
                count = GetCharCount(format, indexInBuilder, maxCount);
                text = GetEra(count);
                builder.Append(text);
                break;
            case 'G':
                maxCount = 2;
                count = GetCharCount(format, indexInBuilder, maxCount);
                text = GetYearInEra(count);
                builder.Append(text);
                break;
            case 'n':
                maxCount = 2;
                count = GetCharCount(format, indexInBuilder, maxCount);
                text = SimpleDateFormatter.FormatEraPart(count, BaseDate, format, indexInBuilder);
                builder.Append(text);
                break;
            case 'e':
                maxCount = 2;
                count = GetCharCount(format, indexInBuilder, maxCount);
                text = FormatYear(count, format, indexInBuilder);
                builder.Append(text);
                break;
            case 'E':
                // The largest run for 'E' comes from the virtual GetFieldWidth, which is 4 here.
                maxCount = GetFieldWidth();
                count = GetCharCount(format, indexInBuilder, maxCount);
                text = FormatYearPadded(count);
                builder.Append(text);
                break;
            case 'w':
                text = Era();
                builder.Append(text);
                break;
            case 'W':
                text = FormatDayOfWeek();
                builder.Append(text);
                break;
            case 'a':
                maxCount = 3;
                count = GetCharCount(format, indexInBuilder, maxCount);
                text = Meridiem(count);
                builder.Append(text);
                break;
            case 'O':
                AppendNumber(BaseDate.Month);
                break;
            case 'A':
                AppendNumber(BaseDate.Day);
                break;
            // A single 'r' writes only the 12-hour value; "rr" writes am or pm first.
            case 'r':
                maxCount = 2;
                count = GetCharCount(format, indexInBuilder, maxCount);
                AppendMeridiem(count);
                AppendHour12();
                break;
            // A single 'R' writes the 24-hour value through ToNumeral with no meridiem. "RR"
            // writes am or pm, then the 12-hour value through int.ToString.
            case 'R':
                maxCount = 2;
                count = GetCharCount(format, indexInBuilder, maxCount);
                AppendMeridiem(count);
                AppendHour(count);
                break;
            case 'I':
                AppendNumber(BaseDate.Minute);
                break;
            case 'C':
                AppendNumber(BaseDate.Second);
                break;
            // Any other character, including spaces and punctuation, is copied through.
            default:
                builder.Append(letter);
                break;
        }
        return count;
    }

    virtual protected int GetFieldWidth()
    {
        return 4;
    }

    /// <summary>
    /// A workflow of the Format(string format) method that not specific to any natural language
    /// </summary>
    private static int GetCharCount(string format, int indexInBuilder, int maxCount)
    {
        char letter = format[indexInBuilder];
        int count = 1;
        // Counts the repeats of the first letter and stops at maxCount or at the end of the
        // pattern, so "hhh" with a limit of 2 gives 2.
        for (int i = indexInBuilder + 1; count < maxCount && i < format.Length && format[i] == letter; count++, i++)
        {
        }
        return count;
    }

    /// <summary>
    /// A workflow of the Format(string format) method that not specific to any natural language
    /// </summary>
    private void AppendNumber(int before)
    {
        builder.Append(NumeralConverter2.ToNumeral(before));
    }

    private void AppendHour12()
    {
        int hour = BaseDate.Hour;

        int te = ToHour12(hour);
        AppendNumber(te);
    }

    private static int ToHour12(int hourIn)
    {
        // Hour 0 gives 12, 13 gives 1, and 12 stays 12.
        int m = hourIn % 12;
        if (m == 0)
            return 12;
        return m;
    }

    private void AppendHour(int count)
    {
        int mHour = BaseDate.Hour;
        string hourAsString;

        if (count == 1)
            hourAsString = NumeralConverter2.ToNumeral(mHour);
        else
        {
            mHour = ToHour12(mHour);
            hourAsString = mHour.ToString();
        }

        builder.Append(hourAsString);
    }

    /// <summary>
    /// Appends the meridiem designator to builder field
    /// </summary>
    private void AppendMeridiem(int count)
    {
        if (count > 1)
            builder.Append(GetMeridiemText(BaseDate));
    }

    private static string GetMeridiemText(DateTime date)
    {
        string temp;
        // The text is a fixed lowercase "am" or "pm" whatever the culture.
        if (date.Hour >= 12)
            temp = "pm";
        else
            temp = "am";
        return temp;
    }
}
