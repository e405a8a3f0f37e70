/// <summary>
/// Decides whether a short string is a number, a date, a time or neither. It tries number parsing
/// first, then date parsing. Date parsing tries each format provider in turn: either an injected
/// IDateParser or DateTime.TryParse. The provider list is fixed at construction. The default list
/// is the current culture followed by two fallback cultures, with no culture repeated.
/// </summary>
internal sealed class CultureCandidateList {
    private readonly System.IFormatProvider[] providers;

    private readonly IDateParser dateParser;

    internal CultureCandidateList() : this(GetDefaultProviders()) {
    }

    internal CultureCandidateList(System.IFormatProvider provider) : this(new System.IFormatProvider[]{provider}) {
    }

    /// <summary>
    /// Uses the default provider list. Because dateParser is set, ParseDateTime calls it instead of
    /// DateTime.TryParse.
    /// </summary>
    internal CultureCandidateList(IDateParser parser) : this(GetDefaultProviders()) {
        dateParser = parser;
    }

    private CultureCandidateList(System.IFormatProvider[] formatProviders) {
        providers = formatProviders;
    }

    /// <summary>
    /// Upper bound for accepted dates. Parsed values after this return NaN from ParseDateSerial.
    /// </summary>
    private static readonly System.DateTime MaxDate = new System.DateTime(2200, 1, 1);

    private static readonly System.Globalization.CultureInfo FirstFallbackCulture = CultureLookup.GetCulture(StringTable2.Lookup(-2076897277));

    private static readonly System.Globalization.CultureInfo SecondFallbackCulture = CultureLookup.GetCulture(StringTable2.Lookup(-2076897217));

    internal ParsedValue Classify(string text) {
        // Strings longer than 30 characters are never classified, even if they would parse.
        if (text.Length > 30) {
            return ParsedValue.None;
        }
        // A string that parses as both a number and a date is classified as a number, because the
        // date parser runs only when TryParseNumber returns null.
        return TryParseNumber(text) ?? TryParseDate(text) ?? ParsedValue.None;
    }

    private static System.IFormatProvider[] GetDefaultProviders() {
        System.Globalization.CultureInfo current = CultureLookup.GetCurrentCulture();
        // When the current culture matches a fallback by name, that fallback is dropped so no
        // culture is tried twice. The result then has two providers instead of three.
        if (current.Name == FirstFallbackCulture.Name) {
            return new System.IFormatProvider[]{current, SecondFallbackCulture};
        }
        if (current.Name == SecondFallbackCulture.Name) {
            return new System.IFormatProvider[]{current, FirstFallbackCulture};
        }
        return new System.IFormatProvider[]{current, FirstFallbackCulture, SecondFallbackCulture};
    }

    private static ParsedValue TryParseNumber(string text) {
        double value = NumberFormatter3.ParseNumber(text, true);
        if (double.IsNaN(value)) {
            // The second parser runs only when the first yields NaN.
            value = NumberFormatter3.ParseNumberAlternate(text, true);
        }
        if (double.IsNaN(value)) {
            return null;
        }
        // A string with this prefix is refused as a number only when its value is 1 or more.
        // Returning null lets Classify try it as a date.
        if (text.StartsWith(StringTable2.Lookup(-2076847721), System.StringComparison.InvariantCulture) && value >= 1d) {
            return null;
        }
        bool digitsOnly = StringHelper.IsDigitsOnly(text);
        // Digit-only strings are checked by length. A 16-digit string is classed as Text, a 10- to
        // 15-digit string as LongNumber, and anything shorter or with other characters as Number.
        if (digitsOnly && text.Length > 15) {
            return new ParsedValue(ValueKind4.Text, value);
        }
        if (digitsOnly && text.Length >= 10) {
            return new ParsedValue(ValueKind4.LongNumber, value);
        }
        return new ParsedValue(ValueKind4.Number, value);
    }

    private ParsedValue TryParseDate(string text) {
        double serial = ParseDateSerial(text);
        if (double.IsNaN(serial)) {
            return null;
        }
        // The serial is in days. A value of 1 or more means a calendar date is present.
        bool hasDatePart = System.Math.Abs(serial) >= 1d;
        // A fractional part within the tolerance of zero counts as a whole day. For example,
        // 45000.5 gives DateTime, 45000.0 gives Date, and 0.25 gives Time.
        bool hasTimePart = !MathUtil.AreClose(serial, System.Math.Truncate(serial), 1.157e-08);
        ValueKind4 kind = hasDatePart ? (hasTimePart ? ValueKind4.DateTime : ValueKind4.Date) : ValueKind4.Time;
        return new ParsedValue(kind, serial);
    }

    private double ParseDateSerial(string text) {
        char separator = '\0';
        int separatorCount = 0;
        foreach (char c in text) {
            // The first printable character that is not a letter or digit becomes the separator,
            // and only repeats of that same character are counted. For "1/2/3" the separator is
            // '/' with a count of 2. For "1/2" the count is 1.
            if (!char.IsLetterOrDigit(c) && c > ' ') {
                if (separator == 0) {
                    separator = c;
                    separatorCount++;
                }
                else if (c == separator) {
                    separatorCount++;
                }
            }
        }
        // The string must use a colon as its first separator, or use its separator at least twice.
        // Otherwise it is not treated as a date.
        if (separator != ':' && separatorCount < 2) {
            return double.NaN;
        }
        System.DateTime date = ParseDateTime(text);
        if (date < DictionaryHelper.MinDate || date > MaxDate) {
            return double.NaN;
        }
        if (separator == ':') {
            // A colon-separated string is accepted only if it parsed with today's date, as a
            // time-only string does. Its result is the fraction of a day, so "12:00" gives 0.5.
            if (date.Date != System.DateTime.Today) {
                return double.NaN;
            }
            return date.TimeOfDay.TotalDays;
        }
        return DictionaryHelper.ToSerialDate(date);
    }

    private System.DateTime ParseDateTime(string text) {
        foreach (System.IFormatProvider provider in providers) {
            System.DateTime result;
            if (dateParser != null) {
                result = dateParser.ParseDate(text, provider);
                // The injected parser signals failure with DateTime.MinValue, so the loop moves on
                // to the next provider.
                if (result != System.DateTime.MinValue) {
                    return result;
                }
            }
            else if (System.DateTime.TryParse(text, provider, System.Globalization.DateTimeStyles.RoundtripKind, out result)) {
                return result;
            }
        }
        // DateTime.MinValue is also returned when every provider fails. ParseDateSerial then
        // applies its range check to it.
        return System.DateTime.MinValue;
    }

    internal System.IFormatProvider[] GetProviders() {
        return providers;
    }
}
