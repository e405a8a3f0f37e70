/*
 * Sorts a short text into a number, a date, a date-time or a time, and returns it with its numeric
 * value. ParseValue tries ParseNumber first and falls back to ParseDateValue. ParseDateValue uses
 * ToDateNumber, which counts separators and then calls ParseDateTime. ParseDateTime tries each
 * format provider in order, using the injected IDateParser when one is set and DateTime.TryParse
 * otherwise. Provider order comes from GetDefaultProviders: the current culture first, then
 * whichever of the two fixed cultures it does not already match by name.
 */
using System;
using System.Globalization;

internal sealed class DateNumberParser
{
    private readonly IFormatProvider[] formatProviders;
    private readonly IDateParser dateParser;

    internal DateNumberParser() : this(DateNumberParser.GetDefaultProviders())
    {
    }

    internal DateNumberParser(IFormatProvider d) : this(new IFormatProvider[]
    {
        d
    })
    {
    }

    /// <summary>
    /// Keeps the default provider list and only adds the custom date parser.
    /// </summary>
    internal DateNumberParser(IDateParser d) : this(DateNumberParser.GetDefaultProviders())
    {
        this.dateParser = d;
    }

    private DateNumberParser(IFormatProvider[] d)
    {
        this.formatProviders = d;
    }

    internal ParseResult2 ParseValue(string d)
    {
        if (d.Length > 30)
        {
            return ParseResult2.None;
        }
        // Number parsing takes priority; a null from either step means no match, so the chain
        // moves on.
        return DateNumberParser.ParseNumber(d) ?? this.ParseDateValue(d) ?? ParseResult2.None;
    }

    private static IFormatProvider[] GetDefaultProviders()
    {
        CultureInfo cultureInfo = CultureCatalog.GetCurrentCulture();
        if (cultureInfo.Name == DateNumberParser.primaryCulture.Name)
        {
            return new IFormatProvider[]
            {
                cultureInfo,
                DateNumberParser.secondaryCulture
            };
        }
        if (cultureInfo.Name == DateNumberParser.secondaryCulture.Name)
        {
            return new IFormatProvider[]
            {
                cultureInfo,
                DateNumberParser.primaryCulture
            };
        }
        return new IFormatProvider[]
        {
            cultureInfo,
            DateNumberParser.primaryCulture,
            DateNumberParser.secondaryCulture
        };
    }

    private static ParseResult2 ParseNumber(string d)
    {
        // The second parse runs only when the first gives NaN; NaN from both means the text is not
        // a number.
        double num = FormatHelper.ParseDoubleWithOptions(d, true);
        if (double.IsNaN(num))
        {
            num = FormatHelper.ParseDoubleCurrentOptions(d, true);
        }
        if (double.IsNaN(num))
        {
            return null;
        }
        // A text with this prefix and a value of 1 or more is refused as a number, which leaves it
        // to date parsing.
        if (d.StartsWith(StringTable.GetString(1247081335), StringComparison.InvariantCulture) && num >= 1.0)
        {
            return null;
        }
        // Digit-only texts are sorted by length: ten to fifteen digits, as in "1234567890", give
        // LongNumber, and sixteen or more give TextNumber.
        bool flag = StringHelper.IsDigitsOnly(d);
        if (flag && d.Length > 15)
        {
            return new ParseResult2(ResultKind.TextNumber, num);
        }
        if (flag && d.Length >= 10)
        {
            return new ParseResult2(ResultKind.LongNumber, num);
        }
        return new ParseResult2(ResultKind.Number, num);
    }

    private ParseResult2 ParseDateValue(string d)
    {
        double num = this.ToDateNumber(d);
        if (double.IsNaN(num))
        {
            return null;
        }
        // A value below 1 in magnitude is a time. A fractional part more than 1.157E-08 days
        // (about one millisecond) from whole makes a DateTime: 45000.5 is DateTime, 45000 is Date
        // and 0.25 is Time.
        bool flag = Math.Abs(num) >= 1.0;
        bool flag2 = !MathUtil.AreClose(num, Math.Truncate(num), 1.157E-08);
        return new ParseResult2(flag ? (flag2 ? ResultKind.DateTime : ResultKind.Date) : ResultKind.Time, num);
    }

    private double ToDateNumber(string d)
    {
        // Only the first separator is tracked, meaning a character that is not a letter or digit
        // and is above space. The loop counts how often it appears and ignores any other separator
        // characters.
        char c = '\0';
        int num = 0;
        foreach (char c2 in d)
        {
            if (!char.IsLetterOrDigit(c2) && c2 > ' ')
            {
                if (c == '\0')
                {
                    c = c2;
                    num++;
                }
                else if (c2 == c)
                {
                    num++;
                }
            }
        }
        // A date needs its separator at least twice, as in "1/2/2020", while a single colon is
        // enough, as in "9:30".
        if (c != ':' && num < 2)
        {
            return double.NaN;
        }
        DateTime dateTime = this.ParseDateTime(d);
        // Parsed results outside the range from OleEpoch to MaxDate are rejected.
        if (dateTime < OfficeChartHelper.OleEpoch || dateTime > DateNumberParser.MaxDate)
        {
            return double.NaN;
        }
        if (c == ':')
        {
            // A colon text is accepted only when its date is today, and the result keeps just the
            // time: 06:00 gives 0.25.
            if (!(dateTime.Date == DateTime.Today))
            {
                return double.NaN;
            }
            return dateTime.TimeOfDay.TotalDays;
        }
        return OfficeChartHelper.ToOleDate(dateTime);
    }

    private DateTime ParseDateTime(string d)
    {
        // The first provider that succeeds wins; DateTime.MinValue marks a failure for both
        // parsing paths.
        foreach (IFormatProvider provider in this.formatProviders)
        {
            if (this.dateParser != null)
            {
                DateTime dateTime = this.dateParser.ParseDate(d, provider);
                if (dateTime != DateTime.MinValue)
                {
                    return dateTime;
                }
            }
            else
            {
                DateTime result;
                if (DateTime.TryParse(d, provider, DateTimeStyles.RoundtripKind, out result))
                {
                    return result;
                }
            }
        }
        return DateTime.MinValue;
    }

    /// <summary>
    /// Returns the field's array itself, so any change made by a caller affects later parsing.
    /// </summary>
    internal IFormatProvider[] GetFormatProviders()
    {
        return this.formatProviders;
    }

    private static readonly DateTime MaxDate = new DateTime(2200, 1, 1);

    private static readonly CultureInfo primaryCulture = CultureCatalog.GetCulture(StringTable.GetString(1247032035));

    private static readonly CultureInfo secondaryCulture = CultureCatalog.GetCulture(StringTable.GetString(1247032031));
}
