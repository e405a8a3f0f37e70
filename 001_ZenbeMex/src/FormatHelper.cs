/*
 * Converts numbers, booleans and dates between strings and values, mostly with the invariant
 * culture, and turns culture-specific number patterns into PatternText for rendering. Most
 * Try-style and date parsers report failure with a sentinel (DateTime.MinValue, NaN, int.MinValue,
 * long.MinValue, 0) instead of throwing; the ones that call the framework's Parse or ParseExact
 * throw. Date parsing tries a chain of DateTimeFormatInfo objects: the per-thread override or the
 * current culture's info first, then two W3C cultures, which can be swapped for copies whose
 * two-digit years pivot at 2029. The per-thread override is created lazily by the Set* pattern
 * methods, read through DateTimeFormatInfoInternal, and dropped by ResetOverrideFormat. Number
 * patterns are rewritten from current-culture symbols to pattern characters before they go either
 * to .NET ToString or to PatternRenderer.
 */
using System;
using System.Globalization;
using System.Text;

internal static class FormatHelper
{
    /// <summary>
    /// Per-thread clone of the current DateTimeFormatInfo that holds user overrides; null means no
    /// override. Because the field is ThreadStatic, an override set on one thread is not seen on
    /// any other thread, and every thread starts with null.
    /// </summary>
    [ThreadStatic]
    private static DateTimeFormatInfo m_DateTimeFormat;

    #region DateTime Format Strings

    /// <summary>
    /// Candidate formats for ParseDateExact, which TryParseExact tries in array order. The entry at
    /// index 3 uses the same key as FormatDateSortable.
    /// </summary>
    private static readonly string[] m_DateTimeFormatStrings =
    {
        StringTable.GetString(1247034395), StringTable.GetString(1247032318), StringTable.GetString(1247032275), StringTable.GetString(1247032241), StringTable.GetString(1247032223), StringTable.GetString(1247032187)
    };

    #endregion

    #region Float Format Strings

    /// <summary>
    /// Indexed by precision in FormatDoubleRounded and the float formatters. With ten entries, only
    /// precision 0 through 9 is valid, and any other value throws IndexOutOfRangeException. Entry 0
    /// uses the same key as the non-placeholder prefix in FormatNumberWithPattern.
    /// </summary>
    private static readonly string[] m_FloatFormatStrings =
    {
        StringTable.GetString(1247032170), StringTable.GetString(1247032161), StringTable.GetString(1247032159), StringTable.GetString(1247032148), StringTable.GetString(1247032128), StringTable.GetString(1247032115), StringTable.GetString(1247032109), StringTable.GetString(1247032094), StringTable.GetString(1247032078), StringTable.GetString(1247032061)
    };

    #endregion

    #region W3C Date Time

    /// <summary>
    /// Date formats from two cultures looked up through CultureCatalog. ParseDateWithCultures uses
    /// them as the second and third fallbacks after the thread's own info.
    /// </summary>
    private static readonly DateTimeFormatInfo m_W3CInfo = CultureCatalog.GetCulture(StringTable.GetString(1247032035)).DateTimeFormat;
    private static readonly DateTimeFormatInfo m_W3CInfoNoTimeZone = CultureCatalog.GetCulture(StringTable.GetString(1247032031)).DateTimeFormat;
    /// <summary>
    /// These 2029-pivot copies are used when ParseDateWithCultures runs in XML mode. Static
    /// initializers run in textual order, so these lines must stay below the fields they clone, or
    /// the clone call would receive null during type initialization.
    /// </summary>
    private static readonly DateTimeFormatInfo m_W3CInfo2029 = CloneDateTimeFormatIn2029Calendar(m_W3CInfo);
    private static readonly DateTimeFormatInfo m_W3CInfoNoTimeZone2029 = CloneDateTimeFormatIn2029Calendar(m_W3CInfoNoTimeZone);

    /// <summary>
    /// Sets TwoDigitYearMax on the clone's calendar, so two-digit years 00–29 read as 2000–2029 and
    /// 30–99 as 1930–1999. Clone returns a writable copy even when the source is read-only, and the
    /// assignment needs that.
    /// </summary>
    private static DateTimeFormatInfo CloneDateTimeFormatIn2029Calendar(DateTimeFormatInfo d)
    {
        DateTimeFormatInfo dateTimeFormatInfo = (DateTimeFormatInfo)d.Clone();
        dateTimeFormatInfo.Calendar.TwoDigitYearMax = 2029;

        return dateTimeFormatInfo;
    }

    #endregion

    #region DateTime

    public static string FormatDateInvariant(DateTime d)
    {
        return d.ToString(StringTable.GetString(1247032011), CultureInfo.InvariantCulture);
    }

    public static string FormatDateLong(DateTime d)
    {
        return d.ToString(StringTable.GetString(1247031990), CultureInfo.InvariantCulture);
    }

    public static string FormatDateSortable(DateTime d)
    {
        return d.ToString(StringTable.GetString(1247032241), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Formats the date and time parts separately and turns every colon in the time part into an
    /// apostrophe before adding a suffix from StringTable. For example, a time part of 10:30
    /// becomes 10'30. StripCurrencyMarkers removes the same suffix.
    /// </summary>
    public static string FormatDateWithTimeSuffix(DateTime d)
    {
        string datePart = d.ToString(StringTable.GetString(1247031955), CultureInfo.InvariantCulture);
        string timePart = d.ToString(StringTable.GetString(1247031942), CultureInfo.InvariantCulture).Replace(':', '\'') + StringTable.GetString(1247082951);
        return datePart + timePart;
    }

    public static string FormatTimeInvariant(DateTime d)
    {
        return d.ToString(StringTable.GetString(1247031932), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Passes assumeUniversal false, which selects AdjustToUniversal, so a string carrying an
    /// offset comes back in UTC. Unparsable input returns DateTime.MinValue.
    /// </summary>
    public static DateTime ParseDate(string d)
    {
        return StringToDateTime(d, CultureInfo.InvariantCulture, false);
    }

    /// <summary>
    /// Returns the offset's DateTime, which is the clock time as written with the offset discarded
    /// and not converted. A failed parse yields DateTimeOffset.MinValue, which is mapped to
    /// DateTime.MinValue.
    /// </summary>
    public static DateTime ParseDateOrMin(string d)
    {
        DateTimeOffset o = StringToDateTimeOffset(d, CultureInfo.InvariantCulture);
        return (o == DateTimeOffset.MinValue) ? DateTime.MinValue : o.DateTime;
    }

    public static DateTime ParseDateExact(string d)
    {
        DateTime result;
        // The success flag is ignored. On failure the out value is default(DateTime), which equals
        // DateTime.MinValue, the same sentinel the other date parsers use. AssumeLocal treats
        // zone-less input as local time, and AdjustToUniversal then converts it to UTC.
        DateTime.TryParseExact(d, m_DateTimeFormatStrings, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeLocal, out result);
        return result;
    }

    /// <summary>
    /// Removes only the last colon in the formatted text. If the format produced no colon,
    /// LastIndexOf returns -1 and Remove throws ArgumentOutOfRangeException.
    /// </summary>
    public static string FormatDateMinutes(DateTime d)
    {
        string r = d.ToString(StringTable.GetString(1247031910), DateTimeFormatInfo.InvariantInfo);
        // Remove last colon.
        return r.Remove(r.LastIndexOf(':'), 1);
    }

    /// <summary>
    /// Uses the same format key as FormatDateMinutes. ParseExact throws FormatException when the
    /// input does not match the format exactly.
    /// </summary>
    public static DateTime ParseDateTimeExact(string d)
    {
        return DateTime.ParseExact(d, StringTable.GetString(1247031910), DateTimeFormatInfo.InvariantInfo);
    }

    #endregion

    #region Numeric

    /// <summary>
    /// Delegates to FormatIntCurrent, which formats with the invariant culture.
    /// </summary>
    public static string FormatInt(int d)
    {
        return FormatIntCurrent(d);
    }

    public static string FormatUInt(uint d)
    {
        return d.ToString(CultureInfo.InvariantCulture);
    }

    public static string FormatLong(long d)
    {
        return d.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Parses the text as an invariant double without thousands separators, so text that does not
    /// parse, such as "abc", becomes 0 before rounding. How halves are rounded is decided by
    /// MathUtil.RoundToInt.
    /// </summary>
    public static int ParseInt(string d)
    {
        return MathUtil.RoundToInt(ParseDoubleOrZero(d));
    }

    /// <summary>
    /// Same parse-to-double path as ParseInt, but MathUtil.TruncateToInt decides the conversion,
    /// and unparsable text again gives 0.
    /// </summary>
    public static int ParseIntTruncated(string d)
    {
        return MathUtil.TruncateToInt(ParseDoubleOrZero(d));
    }

    /// <summary>
    /// Uses the current culture and default integer style, and throws on null, malformed or
    /// out-of-range text.
    /// </summary>
    public static uint ParseUInt(string d)
    {
        return uint.Parse(d);
    }

    public static long ParseLong(string d)
    {
        return long.Parse(d);
    }

    /// <summary>
    /// Maps NaN to 0. Under the invariant culture the literal text "NaN" also parses to NaN, so it
    /// returns 0 too.
    /// </summary>
    public static double ParseDoubleOrZero(string d)
    {
        double result = ParseDoubleFlexible(d);
        return !double.IsNaN(result) ? result : 0;
    }

    public static double ParseDoubleLenient(string d)
    {
        return ParseDoubleOrZero(d);
    }

    public static double ParseDoubleFlexible(string d)
    {
        return ParseDoubleWithOptions(d, false);
    }

    /// <summary>
    /// NumberStyles.Float allows surrounding white space, a leading sign, a decimal point and an
    /// exponent. AllowThousands adds ',' grouping, so "1,234.5" gives 1234.5 only when
    /// allowThousands is true and NaN otherwise.
    /// </summary>
    public static double ParseDoubleWithOptions(string d, bool allowThousands)
    {
        NumberStyles flags = NumberStyles.Float;
        if (allowThousands)
            flags |= NumberStyles.AllowThousands;

        double result;
        return !double.TryParse(d, flags, CultureInfo.InvariantCulture, out result) ? double.NaN : result;
    }

    public static float ParseFloat(string d)
    {
        float result;
        // A parse failure returns float.NaN rather than throwing.
        return !float.TryParse(d, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? float.NaN : result;
    }

    public static double ParseDoubleCurrent(string d)
    {
        return ParseDoubleCurrentOptions(d, false);
    }

    /// <summary>
    /// Same as ParseDoubleWithOptions but with the current culture. Under a culture whose decimal
    /// separator is a comma, "1,5" parses to 1.5.
    /// </summary>
    public static double ParseDoubleCurrentOptions(string d, bool allowThousands)
    {
        NumberStyles flags = NumberStyles.Float;
        if (allowThousands)
            flags |= NumberStyles.AllowThousands;

        double result;
        return !double.TryParse(d, flags, CultureInfo.CurrentCulture, out result) ? double.NaN : result;
    }

    /// <summary>
    /// Reports success only; the parsed value is thrown away. NumberStyles.None accepts bare
    /// digits, so "12" is true while "-12", " 12" and "1.5" are false.
    /// </summary>
    public static bool TryParseDouble(string d)
    {
        double result;
        return double.TryParse(d, NumberStyles.None, CultureInfo.InvariantCulture, out result);
    }

    /// <summary>
    /// int.MinValue serves as the failure sentinel, so valid input "-2147483648" gives the same
    /// result as a failed parse.
    /// </summary>
    public static int ParseIntOrMin(string d)
    {
        return ParseOptionalInt(d).GetValueOrDefault(int.MinValue);
    }

    public static Int32Value ParseOptionalInt(string d)
    {
        int result;
        // Failure returns Int32Value.Null rather than a number, so this is the variant that keeps
        // every int value distinct from failure.
        return !int.TryParse(d, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? Int32Value.Null : new Int32Value(result);
    }

    public static uint TryParseUInt(string d)
    {
        uint result;
        // On failure returns 2147483648 (2^31) instead of throwing; that number is also a value
        // the parse itself can produce.
        return !uint.TryParse(d, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? 2147483648u : result;
    }

    public static long TryParseLong(string d)
    {
        long result;
        // long.MinValue is the failure sentinel, and it is also the result for valid input
        // "-9223372036854775808".
        return !long.TryParse(d, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? long.MinValue : result;
    }

    /// <summary>
    /// Converts the string to integer.
    /// </summary>
    /// <param name="d">The d.</param>
    /// <returns>Int32.MinValue when string could not be parsed.</returns>
    public static int ParseLeadingInt(string d)
    {
        // Drops one trailing character per pass until some prefix parses. "42abc" tries "42abc",
        // "42ab" and "42a", then returns 42 on the fourth try. An empty string skips the loop and
        // returns int.MinValue. A prefix that parses to int.MinValue counts as failure and is
        // shortened further.
        int result = int.MinValue;
        while (d.Length > 0)
        {
            result = ParseIntOrMin(d);

            // success
            if (result != int.MinValue)
                break;

            d = d.Substring(0, d.Length - 1);
        }

        return result;
    }

    public static double ParseCurrency(string d)
    {
        double result;
        // NumberStyles.Currency with the current culture allows the culture's currency symbol,
        // grouping and parentheses. Under en-US, "($1,234.50)" gives -1234.5. Failure returns NaN.
        return !double.TryParse(d, NumberStyles.Currency, CultureInfo.CurrentCulture, out result) ? double.NaN : result;
    }

    #endregion

    #region DateTime

    /// <summary>
    /// Runs in XML mode, with 2029 two-digit-year pivots and conversion of offsets to UTC.
    /// </summary>
    public static DateTime ParseDateLenient(string d)
    {
        return ParseDateWithCultures(d, false, true);
    }

    /// <summary>
    /// Runs in non-XML mode, so the thread's info and the W3C infos are used without the 2029
    /// pivot.
    /// </summary>
    public static DateTime ParseDateWithOffset(string d, bool assumeUniversal)
    {
        return ParseDateWithCultures(d, assumeUniversal, false);
    }

    public static DateTime ParseDateWithCultures(string d, bool assumeUniversal, bool isXmlFormat)
    {
        // W3C format is in invariant culture. Xml has its own format (based on on W3C date time format).
        DateTimeFormatInfo currentFormatInfo = DateTimeFormatInfoInternal;
        // In XML mode the thread's info is cloned on every call, because it can differ between
        // threads and calls and cannot share a static copy. The W3C copies were prepared once at
        // type initialization.
        DateTimeFormatInfo[] formats =
        {
            isXmlFormat ? CloneDateTimeFormatIn2029Calendar(currentFormatInfo) : currentFormatInfo,
            isXmlFormat ? m_W3CInfo2029 : m_W3CInfo,
            isXmlFormat ? m_W3CInfoNoTimeZone2029 : m_W3CInfoNoTimeZone
        };

        // Returns the first result that is not DateTime.MinValue. Input that really parses to
        // DateTime.MinValue therefore counts as a failure and moves on to the next format, ending
        // in DateTime.MinValue.
        foreach (DateTimeFormatInfo info in formats)
        {
            DateTime t = StringToDateTime(d, info, assumeUniversal);
            if (t != DateTime.MinValue)
                return t;
        }

        return DateTime.MinValue;
    }

    public static DateTime ParseDateInvariantMode(string d)
    {
        return ParseDateCulture(d, false);
    }

    public static DateTime ParseDateCulture(string d, bool assumeUniversal)
    {
        // Uses only the thread override or the current culture's info, without the W3C fallbacks
        // that ParseDateWithCultures adds.
        return StringToDateTime(d, DateTimeFormatInfoInternal, assumeUniversal);
    }

    private static DateTime StringToDateTime(string d, IFormatProvider fp, bool assumeUniversal)
    {
        // When assumeUniversal is true, RoundtripKind keeps the kind the text implies: Utc for a
        // trailing Z, Local when an offset is present, Unspecified otherwise. When it is false,
        // AdjustToUniversal converts a time with Z or an offset to UTC. Failure returns
        // DateTime.MinValue.
        DateTimeStyles style = assumeUniversal ? DateTimeStyles.RoundtripKind : DateTimeStyles.AdjustToUniversal;
        DateTime t;
        return !DateTime.TryParse(d, fp, style, out t) ? DateTime.MinValue : t;
    }

    private static DateTimeOffset StringToDateTimeOffset(string d, IFormatProvider fp)
    {
        DateTimeOffset t;
        // DateTimeStyles.None keeps the offset written in the text. Failure returns
        // DateTimeOffset.MinValue, which ParseDateOrMin maps back.
        return !DateTimeOffset.TryParse(d, fp, DateTimeStyles.None, out t) ? DateTimeOffset.MinValue : t;
    }

    #endregion

    #region Typed

    /// <summary>
    /// Unlike the Try-style helpers, these Parse wrappers throw FormatException or
    /// OverflowException on bad input.
    /// </summary>
    public static int ParseIntInvariant(string d)
    {
        return int.Parse(d, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    public static long ParseLongInvariant(string d)
    {
        return long.Parse(d, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    public static int ParseHexInt(string d)
    {
        // HexNumber accepts hex digits and surrounding white space but no sign or prefix. "FF"
        // gives 255, and "FFFFFFFF" wraps to -1 for int.
        return int.Parse(d, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
    }

    public static long ParseHexLong(string d)
    {
        return long.Parse(d, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
    }

    public static int TryParseHexInt(string d)
    {
        int result;
        // Failure returns int.MinValue, which is also what "80000000" parses to.
        return !int.TryParse(d, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result) ? int.MinValue : result;
    }

    public static bool ParseBool(string d)
    {
        // bool.Parse accepts "True" or "False" in any case with surrounding white space, and
        // throws on anything else, including null.
        return bool.Parse(d);
    }

    public static string FormatBool(bool d)
    {
        // Both texts come from StringTable, not from bool.ToString.
        return d ? StringTable.GetString(1247031850) : StringTable.GetString(1247031870);
    }

    /// <summary>
    /// Returns whether parsing worked, not the parsed value. Input "false" therefore returns true.
    /// </summary>
    public static bool TryParseBool(string d)
    {
        bool tmp;
        return bool.TryParse(d, out tmp);
    }

    #endregion

    #region To Strings Invariant culture

    /// <summary>
    /// Formats with the invariant culture, the same as FormatIntInvariant and FormatLongCurrent.
    /// </summary>
    public static string FormatIntCurrent(int d)
    {
        return d.ToString(CultureInfo.InvariantCulture);
    }

    public static string FormatIntInvariant(int d)
    {
        return d.ToString(CultureInfo.InvariantCulture);
    }

    public static string FormatLongCurrent(long d)
    {
        return d.ToString(CultureInfo.InvariantCulture);
    }

    public static string FormatIntWithWidth(int d, int digitCount)
    {
        // Adds the width as text to a StringTable prefix, so digitCount 5 appends "5" to the
        // prefix.
        string format = StringTable.GetString(1247031847) + FormatIntCurrent(digitCount);
        return d.ToString(format, CultureInfo.InvariantCulture);
    }

    public static string FormatLongPadded(long d)
    {
        return d.ToString(StringTable.GetString(1247031839), CultureInfo.InvariantCulture);
    }

    public static string FormatLongGrouped(long d)
    {
        return d.ToString(StringTable.GetString(1247031830), CultureInfo.InvariantCulture);
    }

    public static string FormatLongSigned(long d)
    {
        return d.ToString(StringTable.GetString(1247031821), CultureInfo.InvariantCulture);
    }

    public static string FormatLongFixed(long d)
    {
        return d.ToString(StringTable.GetString(1247031812), CultureInfo.InvariantCulture);
    }

    public static string FormatIntGrouped(int d)
    {
        return d.ToString(StringTable.GetString(1247031795), CultureInfo.InvariantCulture);
    }

    public static string FormatIntOrEmpty(int d)
    {
        // Zero gives an empty string rather than a digit.
        return d != 0 ? FormatIntCurrent(d) : string.Empty;
    }

    public static string FormatIntFixed(int d)
    {
        return d.ToString(StringTable.GetString(1247031785), CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatterned(int d, int digitCount, bool treatDigitsAsMaximum)
    {
        // Chooses one of two prefixes and appends digitCount only when it is positive; otherwise
        // the bare prefix is the whole format. The non-maximum prefix uses the same key as
        // FormatIntFixed and FormatLongWidthA, and the maximum prefix the same key as
        // FormatIntWidthA.
        string format = treatDigitsAsMaximum ? StringTable.GetString(1247031777) : StringTable.GetString(1247031785);
        if (digitCount > 0) format += FormatIntCurrent(digitCount);

        return d.ToString(format, CultureInfo.InvariantCulture);
    }

    public static string FormatIntWidthA(int d)
    {
        return d.ToString(StringTable.GetString(1247031777), CultureInfo.InvariantCulture);
    }

    public static string FormatIntWidthB(int d)
    {
        return d.ToString(StringTable.GetString(1247031769), CultureInfo.InvariantCulture);
    }

    public static string FormatIntWidthC(int d)
    {
        return d.ToString(StringTable.GetString(1247031760), CultureInfo.InvariantCulture);
    }

    public static string FormatIntWidthD(int d)
    {
        return d.ToString(StringTable.GetString(1247031759), CultureInfo.InvariantCulture);
    }

    public static string FormatIntWidthE(int d)
    {
        return d.ToString(StringTable.GetString(1247031750), CultureInfo.InvariantCulture);
    }

    public static string FormatIntWidthF(int d)
    {
        return d.ToString(StringTable.GetString(1247031741), CultureInfo.InvariantCulture);
    }

    public static string FormatLongWidthA(long d)
    {
        return d.ToString(StringTable.GetString(1247031785), CultureInfo.InvariantCulture);
    }

    public static string FormatLongWidthB(long d)
    {
        return d.ToString(StringTable.GetString(1247031741), CultureInfo.InvariantCulture);
    }

    public static string FormatDoubleInvariant(double d)
    {
        return InvariantDecimalSeparatorToCurrent(d.ToString(CultureInfo.InvariantCulture));
    }

    public static string FormatDoubleCurrent(double d)
    {
        // Unlike FormatDoubleInvariant, the decimal separator here is whatever the current
        // culture's ToString produces.
        return InvariantDecimalSeparatorToCurrent(d.ToString(CultureInfo.CurrentCulture));
    }

    public static string FormatDoubleGeneral(double d)
    {
        return InvariantDecimalSeparatorToCurrent(d.ToString(StringTable.GetString(1247031732), CultureInfo.InvariantCulture));
    }

    public static string FormatDoubleFixed(double d)
    {
        return InvariantDecimalSeparatorToCurrent(d.ToString(StringTable.GetString(1247031704), CultureInfo.InvariantCulture));
    }

    public static string FormatDoubleExponent(double d)
    {
        return InvariantDecimalSeparatorToCurrent(d.ToString(StringTable.GetString(1247031696), CultureInfo.InvariantCulture));
    }

    public static string FormatDoubleRounded(double d, int precision)
    {
        // Math.Round's default mode rounds halves to even before formatting, so 0.125 at precision
        // 2 becomes 0.12. Precision must be 0–9 for the format-array lookup.
        d = Math.Round(d, precision);
        return InvariantDecimalSeparatorToCurrent(d.ToString(m_FloatFormatStrings[precision], CultureInfo.InvariantCulture));
    }

    public static string FormatDoubleTwoPlaces(double d)
    {
        return FormatDoubleRounded(d, 2);
    }

    public static string FormatDoubleNinePlaces(double d)
    {
        return FormatDoubleRounded(d, 9);
    }

    public static string FormatFloatDefault(float d)
    {
        // Eight digits, through the double-widening path in FormatFloatWithDigits.
        return FormatFloatWithDigits(d, 8);
    }

    public static string FormatFloatWithDigits(float d, int precision)
    {
        // Widens the float to double before formatting. The float's binary error can then show
        // when the format prints enough digits: 0.1f is 0.100000001490116… as a double.
        // FormatFloatPatterned formats the float itself.
        return InvariantDecimalSeparatorToCurrent(((double)d).ToString(m_FloatFormatStrings[precision], CultureInfo.InvariantCulture));
    }

    private static string InvariantDecimalSeparatorToCurrent(string s)
    {
        // Returns its input unchanged, so every formatter that calls it keeps the separator its
        // chosen culture produced.
        return s;
    }

    public static string FormatFloatCurrent(float d)
    {
        // Formats the float directly, without widening, using eight-digit precision and the
        // invariant culture.
        return FormatFloatPatterned(d, 8);
    }

    public static string FormatFloatNinePlaces(float d)
    {
        return FormatFloatWithDigits(d, 9);
    }

    public static string FormatFloatNineCurrent(float d)
    {
        return FormatFloatPatterned(d, 9);
    }

    public static string FormatFloatPatterned(float d, int precision)
    {
        return InvariantDecimalSeparatorToCurrent(d.ToString(m_FloatFormatStrings[precision], CultureInfo.InvariantCulture));
    }

    public static string FormatFloatInvariant(float d)
    {
        return InvariantDecimalSeparatorToCurrent(d.ToString(CultureInfo.InvariantCulture));
    }

    #endregion

    #region Number Format

    /// <summary>
    /// Rounds away from zero before anything else, so 2.5 at 0 digits gives 3. A negative digit
    /// count makes Math.Round throw ArgumentOutOfRangeException.
    /// </summary>
    public static string FormatNumberWithPattern(double d, bool isPlaceholder, bool hashAlwaysShowsSign, int significantDigitsAfterDecimalPoint, bool prependNegativeSign)
    {
        // Significant digits after decimal point (decimal precision i.e. 0,0 or 0,00 or 0,000) beyond 15 will not work.
        d = Math.Round(d, Math.Min(significantDigitsAfterDecimalPoint, 15), MidpointRounding.AwayFromZero);

        string formatStr;
        if (isPlaceholder)
        {
            // Placeholder mode: the digit count is appended to the prefix only when it exceeds the
            // current culture's CurrencyDecimalDigits; otherwise the prefix's own default
            // precision applies.
            formatStr = StringTable.GetString(1247031683);
            if (significantDigitsAfterDecimalPoint > CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits)
                formatStr += significantDigitsAfterDecimalPoint.ToString();
        }
        else
        {
            // Adds one character per decimal digit: '0' first when the integer part is zero, '#'
            // otherwise. With 3 digits, 0.5 gives prefix + "0##" and 12.5 gives prefix + "###".
            // (int)d truncates toward zero, so -0.7 also counts as having a zero integer part.
            StringBuilder sb = new StringBuilder(hashAlwaysShowsSign ? StringTable.GetString(1247031675) : StringTable.GetString(1247032170));

            for (int i = 0; i < significantDigitsAfterDecimalPoint; i++)
            {
                if (i == 0 && (int)d == 0)
                    sb.Append('0');
                else
                    sb.Append('#');
            }

            formatStr = sb.ToString();
        }

        // Tested after rounding. A value that rounds to -0 is not less than zero and gets no
        // prepended sign. A real negative is formatted as its absolute value and then wrapped in a
        // StringTable format.
        bool negative = prependNegativeSign && d < 0.0;
        if (negative)
            d = -d;

        // Formats with CurrentCulture, so separators follow the user's culture, unlike most
        // formatters in this class.
        string s = InvariantDecimalSeparatorToCurrent(d.ToString(formatStr, CultureInfo.CurrentCulture));
        if (negative)
            s = string.Format(StringTable.GetString(1247031670), s);

        if (isPlaceholder)
        {
            if (!hashAlwaysShowsSign)
            {
                // Without hashAlwaysShowsSign, placeholder output has every currency group
                // separator stripped, so 1,234 reads 1234 under en-US.
                s = s.Replace(CultureInfo.CurrentCulture.NumberFormat.CurrencyGroupSeparator, string.Empty);
            }
        }

        return s;
    }

    /// <summary>
    /// Formats the number with the given number format.
    /// </summary>
    /// <param name="d">The d.</param>
    /// <param name="numberFormat">The number format.</param>
    /// <param name="nformat">Type of number format.</param>
    /// <returns>The number formatted</returns>
    public static string FormatNumberByFlags(double d, string numberFormat, NumberFlags nformat)
    {
        // Builds the pattern with PatternFactory, uses DefaultOptions3.Default as the context, and
        // flattens the rendered pattern to plain text.
        return ApplyNumberFlags(d, PatternFactory.Create(numberFormat), nformat, DefaultOptions3.Default).ToText();
    }

    /// <summary>
    /// Formats the number with the given number format.
    /// </summary>
    /// <param name="d">The d.</param>
    /// <param name="numberFormat">The number format.</param>
    /// <param name="nformat">Type of number format.</param>
    /// <param name="context">Formatting context.</param>
    /// <returns>The number formatted</returns>
    public static PatternText ApplyNumberFlags(double d, PatternText numberFormat, NumberFlags nformat, PatternContext context)
    {
        // Replace-only flags just swap one StringTable marker for another. Otherwise the whole
        // pattern is converted from current-culture symbols to pattern characters by the
        // two-argument ProcessNumberFormat. Either way, the four-argument overload then renders d.
        PatternText result =
            FlagTests.IsReplaceOnly(nformat)
            ? numberFormat.Replace(StringTable.GetString(1247031650), StringTable.GetString(1247031642))
            : ProcessNumberFormat(numberFormat, context);

        return ProcessNumberFormat(d, result, nformat, context);
    }

    private static PatternText ProcessNumberFormat(double d, PatternText numberFormat, NumberFlags nformat, PatternContext context)
    {
        if (!FlagTests.IsExact(nformat))
        {
            // Without the exact flag, the first marker is replaced only when the pattern lacks the
            // second, so a pattern already holding both is left as it is.
            if (numberFormat.IndexOf(StringTable.GetString(1247031633)) >= 0 && numberFormat.IndexOf(StringTable.GetString(1247031625)) < 0)
                numberFormat = numberFormat.Replace(StringTable.GetString(1247031633), StringTable.GetString(1247031625));
        }

        if (FlagTests.IsNetFormat(nformat))
        {
            // .NET path: grouping '#' is inserted where needed, the value is formatted with
            // CurrentCulture, and the string is wrapped in a builder with no char source. Every
            // other flag combination goes through PatternRenderer.
            string format = ConvertParsedNumberFormat(d, numberFormat.ToText());
            string s = InvariantDecimalSeparatorToCurrent(d.ToString(format, CultureInfo.CurrentCulture));
            return context.CreateBuilder().Add(s, (ICharSource)null).ToPatternText();
        }

        return PatternRenderer.Render(numberFormat, d, CultureInfo.CurrentCulture, nformat, context);
    }

    private static string ConvertParsedNumberFormat(double d, string format)
    {
        // Values below 1000 in magnitude are returned with the format unchanged. Only larger
        // values are scanned for a group comma that comes before any digit placeholder.
        if (Math.Abs(d) < 1000)
            return format;

        StringBuilder processedFormat = null;
        int i;
        char frmtChr;
        bool newDigitAdded = false;
        bool skipChararacters = false;

        // The bound is read again on each pass because an insert makes the builder longer than the
        // original format.
        for (i = 0; i < (processedFormat != null ? processedFormat.Length : format.Length); i++)
        {
            frmtChr = processedFormat != null ? processedFormat[i] : format[i];

            switch (frmtChr)
            {
                case '#':
                case '0':
                case 'x':
                    // '#', '0' and 'x' count as digit placeholders only outside an
                    // apostrophe-quoted run.
                    if (!skipChararacters)
                        newDigitAdded = true;
                    break;
                case ',':
                    if (!newDigitAdded)
                    {
                        // Prepend '#' to the number format to group a number in multiples of 3.
                        if (processedFormat == null)
                            processedFormat = new StringBuilder(format);
                        // Puts '#' in front of a leading comma, and i++ steps past the comma that
                        // moved right. For ",0.00", the '#' goes in at 0, giving "#,0.00", and
                        // scanning resumes at the '0'.
                        processedFormat.Insert(i, '#');
                        newDigitAdded = true;
                        i++;
                    }
                    break;
                case ';':
                    // Another section of the format string, reset.
                    newDigitAdded = false;
                    break;
                case '\'':
                    skipChararacters = !skipChararacters;
                    break;
            }
        }

        return processedFormat != null ? processedFormat.ToString() : format;
    }

    private static PatternText ProcessNumberFormat(PatternText buf, PatternContext context)
    {
        var nf = NumberFormatInfo.CurrentInfo;
        PatternBuilder newsb = context.CreateBuilder();

        for (int i = 0; i < buf.Length();)
        {
            // At each position, tests the current culture's decimal separator, group separator,
            // percent and per-mille symbols in that order. A match emits '.', ',', '%' or '‰'
            // tagged with the source char and skips the symbol's full length. Under de-DE,
            // "#.##0,00" becomes "#,##0.00".
            var c = buf[i];

            if (MatchString(buf, i, nf.NumberDecimalSeparator))
            { newsb.Add('.', c); i += nf.NumberDecimalSeparator.Length; }
            else if (MatchString(buf, i, nf.NumberGroupSeparator))
            { newsb.Add(',', c); i += nf.NumberGroupSeparator.Length; }
            else if (MatchString(buf, i, nf.PercentSymbol))
            { newsb.Add('%', c); i += nf.PercentSymbol.Length; }
            else if (MatchString(buf, i, nf.PerMilleSymbol))
            { newsb.Add('‰', c); i += nf.PerMilleSymbol.Length; }
            else
            {
                // A ',', '.' or backslash that matched none of the culture symbols gets a
                // backslash in front so it stays literal. For example, '.' under a culture whose
                // group separator is a space comes out as "\.".
                switch (c.Current())
                {
                    case ',':
                    case '.':
                    case '\\':
                        newsb.Add('\\', c);
                        break;
                }

                newsb.Add(c);
                i++;
            }
        }

        // Counts apostrophes not directly preceded by a backslash. An odd count means a quoted run
        // is still open at the end, and only then is an extra StringTable entry appended.
        int quotesCounter = 0;
        for (int i = 0; i < newsb.Count(); i++)
        {
            if (newsb[i].Current() == '\'')
            {
                if (i == 0 || newsb[i - 1].Current() != '\\')
                    quotesCounter++;
            }
        }

        if (quotesCounter % 2 == 1)
        {
            newsb.Add(StringTable.GetString(1247031623), StringTable.GetString(1247031612));
        }

        return newsb.ToPatternText();
    }

    /// <summary>
    /// Determines whether the specified numberFormat matches text.
    /// </summary>
    /// <param name="numberFormat">The number format.</param>
    /// <param name="position">The position.</param>
    /// <param name="text">The text.</param>
    private static bool MatchString(PatternText numberFormat, int position, string text)
    {
        // Compares ordinally from position. Near the end of the pattern fewer characters remain
        // than text holds, the lengths differ, and there is no match.
        return string.CompareOrdinal(numberFormat.ToText(), position, text, 0, text.Length) == 0;
    }

    #endregion

    #region To Strings Current culture

    /// <summary>
    /// Gets current culture Short Date format
    /// </summary>
    /// <returns>Short Date format</returns>
    public static string CurrentShortDatePattern()
    {
        // Reads the thread's override when one exists, otherwise the current culture's pattern.
        return DateTimeFormatInfoInternal.ShortDatePattern;
    }

    /// <summary>
    /// Gets current culture Short Time format
    /// </summary>
    /// <returns>Short Time format</returns>
    public static string CurrentShortTimePattern()
    {
        // Returns the pattern with one StringTable substring replaced by another; the stored
        // pattern itself is not changed.
        return DateTimeFormatInfoInternal.ShortTimePattern.Replace(StringTable.GetString(1247031593), StringTable.GetString(1247031584));
    }

    /// <summary>
    /// Gets current culture Short Date format
    /// </summary>
    /// <returns>Short Date format</returns>
    public static string CurrentShortDatePatternDefault()
    {
        return ShortDatePattern(null);
    }

    public static string ShortDatePattern(CultureInfo ci)
    {
        // A null culture falls back to the override or the current culture through DateTimeFormat.
        return DateTimeFormat(ci).ShortDatePattern;
    }

    /// <summary>
    /// Gets current culture Long Time format
    /// </summary>
    /// <returns>Long Time format</returns>
    public static string CurrentLongTimePattern()
    {
        return LongTimePattern(null);
    }

    public static string LongTimePattern(CultureInfo ci)
    {
        return DateTimeFormat(ci).LongTimePattern;
    }

    public static string CurrentTimeSeparator()
    {
        return TimeSeparator(null);
    }

    public static string TimeSeparator(CultureInfo ci)
    {
        return DateTimeFormat(ci).TimeSeparator;
    }

    private static DateTimeFormatInfo DateTimeFormat(CultureInfo ci)
    {
        // A non-null culture uses its own patterns and ignores the per-thread override entirely.
        if (ci != null) return ci.DateTimeFormat;
        return DateTimeFormatInfoInternal;
    }

    /// <summary>
    /// Uses the override if a Set* call created one on this thread; otherwise uses the current
    /// culture's info, which follows later changes to CurrentCulture.
    /// </summary>
    private static DateTimeFormatInfo DateTimeFormatInfoInternal =>
        m_DateTimeFormat ?? DateTimeFormatInfo.CurrentInfo;

    /// <summary>
    /// Sets the user defined Short Date format in the current culture
    /// </summary>
    /// <param name="d">Short Date format to set</param>
    public static void SetShortDatePattern(string d)
    {
        // Writes go to a private clone, because CurrentInfo is commonly read-only and shared.
        // After cloning, the override is a snapshot and no longer follows CurrentCulture until
        // ResetOverrideFormat clears it.
        EnsureDateTimeInfoCloned();
        m_DateTimeFormat.ShortDatePattern = d;
    }

    /// <summary>
    ///  Sets the user defined Long Time format in the current culture
    /// </summary>
    /// <param name="d">Long Time format to set</param> 
    public static void SetLongTimePattern(string d)
    {
        EnsureDateTimeInfoCloned();
        m_DateTimeFormat.LongTimePattern = d;
    }

    public static void SetTimeSeparator(string d)
    {
        EnsureDateTimeInfoCloned();
        m_DateTimeFormat.TimeSeparator = d;
    }

    private static void EnsureDateTimeInfoCloned()
    {
        // Clones once per thread. Later setters edit the same clone, so short date, long time and
        // separator overrides add up.
        if (m_DateTimeFormat == null)
            m_DateTimeFormat = (DateTimeFormatInfo)DateTimeFormatInfo.CurrentInfo.Clone();
    }

    /// <summary>
    /// Clears the new short date time format info.
    /// </summary>
    public static void ResetOverrideFormat()
    {
        // Only clears this thread's override; other threads keep theirs.
        m_DateTimeFormat = null;
    }

    public static char DecimalSeparatorChar()
    {
        string s = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        // Takes only the first character of a separator that may have several. When
        // StringHelper.IsNotEmpty reports false, the result falls back to '.'.
        return !StringHelper.IsNotEmpty(s) ? '.' : s[0];
    }

    public static char GroupSeparatorChar()
    {
        string s = NumberFormatInfo.CurrentInfo.NumberGroupSeparator;
        return !StringHelper.IsNotEmpty(s) ? ',' : s[0];
    }

    public static int FirstGroupSize()
    {
        int[] a = NumberFormatInfo.CurrentInfo.NumberGroupSizes;
        // An empty group-size array gives 0; otherwise the first, innermost group size is
        // returned.
        return a.Length == 0 ? 0 : a[0];
    }

    public static char ListSeparatorChar()
    {
        string s = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        // Same first-character rule as the other separator helpers, with ',' as the fallback.
        return !StringHelper.IsNotEmpty(s) ? ',' : s[0];
    }

    public static string CurrencySymbol()
    {
        return NumberFormatInfo.CurrentInfo.CurrencySymbol;
    }

    public static void SetCurrencySymbol(string d)
    {
        // Assigns directly on the current culture's NumberFormatInfo. When that object is
        // read-only, the setter throws InvalidOperationException.
        NumberFormatInfo.CurrentInfo.CurrencySymbol = d;
    }

    public static string StripCurrencyMarkers(string timeString)
    {
        string cultureCode = CultureCatalog.GetCurrentCultureName();
        // Acts only when the current culture name equals a StringTable entry under an ordinal,
        // case-sensitive comparison. Then two markers are each rewritten by RemoveEnglishPeriod,
        // and the suffix FormatDateWithTimeSuffix appends is removed.
        if (StringTable.GetString(1247031580).Equals(cultureCode, StringComparison.Ordinal))
        {
            timeString = RemoveEnglishPeriod(timeString, StringTable.GetString(1247031560));
            timeString = RemoveEnglishPeriod(timeString, StringTable.GetString(1247031557));
            timeString = timeString.Replace(StringTable.GetString(1247082951), string.Empty);
        }
        return timeString;
    }

    private static string RemoveEnglishPeriod(string timeString, string period)
    {
        // When the marker is present, every occurrence is removed and the text is rebuilt through
        // a StringTable format, with the stripped text in slot 0 and another entry in slot 1.
        // Without the marker, the text is returned unchanged.
        if (timeString.IndexOf(period, StringComparison.Ordinal) >= 0)
        {
            timeString = timeString.Replace(period, string.Empty);
            timeString = string.Format(StringTable.GetString(1247081418), timeString, StringTable.GetString(1247031539));
        }
        return timeString;
    }

    /// <summary>
    ///  Converts the string to integer, with truncation to 16 bit.
    /// </summary>
    /// <param name="d">The d.</param>
    /// <returns></returns>
    public static int ParseLowWord(string d)
    {
        // Keeps only the low 16 bits of ParseInt's rounded result, so 70000 gives 4464 and -1
        // gives 65535.
        return ParseInt(d) & 0xFFFF;
    }

    /// <summary>
    /// Helper to parse integer string without throwing the exception.
    /// May be used into filters
    /// </summary>
    /// <param name="d">Copy of the parameters string</param>
    /// <returns>Returns bool success/fails</returns>
    public static bool IsNumericString(string d)
    {
        double value;
        // NumberStyles.Integer allows a sign and surrounding white space but no decimal point or
        // exponent, so "-12" is true and "1.5" false. Parsing as double means digit strings far
        // beyond the long range still succeed.
        return double.TryParse(d, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// Allows convert integer number to string with specific format.
    /// This method should be called when exact integer string format needed.
    /// </summary>
    /// <param name="d">Value.</param>
    /// <param name="format">String format.</param>
    public static string FormatDoubleWithCulture(double d, string format, CultureInfo culture)
    {
        // A null culture makes ToString use the current culture. The format follows .NET numeric
        // format rules.
        return InvariantDecimalSeparatorToCurrent(d.ToString(format, culture));
    }

    /// <summary>
    /// Returns formatted int number string with the current culture.
    /// </summary>
    /// <param name="d">Value.</param>
    /// <param name="format">string format.</param>
    /// <returns>The formatted value.</returns>
    public static string FormatDoubleWithCurrentCulture(double d, string format)
    {
        // Same as FormatDoubleWithCulture with CultureInfo.CurrentCulture supplied.
        return FormatDoubleWithCulture(d, format, CultureInfo.CurrentCulture);
    }

    #endregion
}
