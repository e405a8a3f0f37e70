/*
 * Converts between strings and numbers, dates and booleans in fixed formats. Most methods pin the
 * invariant culture, so output and parsing do not depend on the machine's locale.
 * ParseDoubleCurrent, ParseDateTimeCurrent, ParseCurrency, the two pattern-driven double
 * formatters and the separator and pattern getters follow the current culture instead. Lenient
 * parsers report failure through NaN, int.MinValue, zero or DateTime.MinValue, while ParseInt,
 * ParseLong, ParseHexInt and ParseBool throw on bad input.
 */
using System;
using System.Globalization;
using System.Text;

internal static class ValueConverter3 {
    /// <summary>
    /// Eight date digits, a dot, then 24-hour hours, minutes, seconds and hundredths.
    /// </summary>
    public static string FormatDateInvariant(DateTime value) {
        return value.ToString("yyyyMMdd.HHmmssff", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Same layout without the hundredths.
    /// </summary>
    public static string FormatTimeInvariant(DateTime value) {
        return value.ToString("yyyyMMdd.HHmmss", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Time of day only, e.g. 14:05:09.37 becomes 140509.37.
    /// </summary>
    public static string FormatDateTimeInvariant(DateTime value) {
        return value.ToString("HHmmss.ff", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static DateTime ParseInvariantDateTime(string value) {
        return ConvertDateWithCulture(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Time of day as six 24-hour digits, e.g. 09:30:00 gives 093000.
    /// </summary>
    public static string FormatTimeZoneOffset(DateTime value) {
        return value.ToString("HHmmss", (IFormatProvider)DateTimeFormatInfo.InvariantInfo);
    }

    public static DateTime ParseExactDateTime(string value) {
        // Needs exactly six digits; with no date in the format the result carries the current
        // date, and other input throws FormatException.
        return DateTime.ParseExact(value, "HHmmss", (IFormatProvider)DateTimeFormatInfo.InvariantInfo);
    }

    public static string FormatInt(int value) {
        return IntToString(value);
    }

    public static int ParseRoundedInt(string value) {
        // Unparsable text becomes 0.0 before conversion.
        return ConversionUtilities.TruncateToInt(ParseDoubleOrZero(value));
    }

    public static double ParseDoubleOrZero(string value) {
        // The literal NaN parses under the invariant culture and is also mapped to zero here.
        double num = TryParseDouble(value);
        if (!double.IsNaN(num)) {
            return num;
        }
        return 0.0;
    }

    public static double TryParseDouble(string value) {
        // Float style allows surrounding white space, a sign, a decimal point and an exponent but
        // no thousands separators, so 1,000 fails and gives NaN.
        if (!double.TryParse(value, NumberStyles.Float, (IFormatProvider)CultureInfo.InvariantCulture, out double result)) {
            return double.NaN;
        }
        return result;
    }

    public static double ParseDoubleCurrent(string value) {
        if (!double.TryParse(value, NumberStyles.Float, (IFormatProvider)CultureInfo.CurrentCulture, out double result)) {
            return double.NaN;
        }
        return result;
    }

    public static bool IsPlainNumber(string value) {
        // NumberStyles.None admits digits only, so 12 is true while -1, 1.5 and text with spaces
        // are false.
        return double.TryParse(value, NumberStyles.None, (IFormatProvider)CultureInfo.InvariantCulture, out _);
    }

    public static int ParseIntOrMinValue(string value) {
        // Parsed as a double with integer style: a sign and surrounding white space are allowed, a
        // decimal point is not, and values beyond the int range still parse before TruncateToInt.
        if (!double.TryParse(value, NumberStyles.Integer, (IFormatProvider)CultureInfo.InvariantCulture, out double result)) {
            return int.MinValue;
        }
        return ConversionUtilities.TruncateToInt(result);
    }

    public static bool TryParseHex(string str, out int result) {
        result = 0;
        // HexNumber rejects a 0x prefix, so it is stripped, as is a leading 00: 0x1F and 001F both
        // give 31, while 0x or 00 alone return false.
        if (str.StartsWith("0x") || str.StartsWith("00")) {
            if (str.Length < 3) {
                return false;
            }
            str = str.Substring(2);
        }
        if (int.TryParse(str, NumberStyles.HexNumber, (IFormatProvider)CultureInfo.InvariantCulture, out int num)) {
            result = num;
            return true;
        }
        return false;
    }

    public static int ParseLeadingInt(string value) {
        int result = int.MinValue;
        // Drops one trailing character per failed attempt, e.g. 12ab tries 12ab, then 12a, then 12
        // and returns 12; empty or wholly non-numeric text gives int.MinValue.
        while (value.Length > 0) {
            result = ParseIntOrMinValue(value);
            if (result != int.MinValue) {
                break;
            }
            value = value.Substring(0, value.Length - 1);
        }
        return result;
    }

    public static double ParseCurrency(string value) {
        // Currency style accepts the current culture's currency symbol, group separators and
        // parentheses for negatives; failure gives NaN.
        if (!double.TryParse(value, NumberStyles.Currency, (IFormatProvider)CultureInfo.CurrentCulture, out double result)) {
            return double.NaN;
        }
        return result;
    }

    public static DateTime ParseDateTimeCurrent(string value) {
        return ConvertDateWithCulture(value, CultureInfo.CurrentCulture);
    }

    private static DateTime ConvertDateWithCulture(string value, CultureInfo culture) {
        // Text carrying an offset or zone is converted to UTC; unparsable text returns
        // DateTime.MinValue.
        if (!DateTime.TryParse(value, (IFormatProvider)culture, DateTimeStyles.AdjustToUniversal, out var result)) {
            return DateTime.MinValue;
        }
        return result;
    }

    public static int ParseInt(string value) {
        return int.Parse(value, NumberStyles.Integer, (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static long ParseLong(string value) {
        return long.Parse(value, NumberStyles.Integer, (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static int ParseHexInt(string value) {
        // Eight hex digits wrap into negatives, e.g. FFFFFFFF gives -1; a 0x prefix or a sign
        // throws.
        return int.Parse(value, NumberStyles.HexNumber, (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static int TryParseHexOrMin(string value) {
        // Unlike TryParseHex, no prefix is stripped, so 0x1F fails and returns int.MinValue.
        if (!int.TryParse(value, NumberStyles.HexNumber, (IFormatProvider)CultureInfo.InvariantCulture, out var result)) {
            return int.MinValue;
        }
        return result;
    }

    public static bool ParseBool(string value) {
        return bool.Parse(value);
    }

    public static string BoolToString(bool value) {
        // Writes single letters T and F, which ParseBool does not accept as input.
        if (!value) {
            return "F";
        }
        return "T";
    }

    public static string IntToString(int value) {
        return value.ToString((IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string LongToString(long value) {
        return value.ToString((IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternA(int value) {
        // At least eight hex digits, e.g. 255 gives 000000FF; negatives show their
        // two's-complement bits, so -1 gives FFFFFFFF.
        return value.ToString("X8", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternB(int value) {
        // At least four hex digits: 255 gives 00FF, and 70000 gives 11170 because the minimum
        // never truncates.
        return value.ToString("X4", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternC(int value) {
        // At least two hex digits, e.g. 10 gives 0A.
        return value.ToString("X2", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternD(int value) {
        // No padding: 10 gives A.
        return value.ToString("X", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatIntOrEmpty(int value) {
        // Zero is written as an empty string instead of 0.
        if (value == 0) {
            return string.Empty;
        }
        return IntToString(value);
    }

    public static string FormatIntPatternE(int value) {
        // Pads to three digits without truncating: 7 gives 007, 1234 stays 1234 and -7 gives -007.
        return value.ToString("000", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternF(int value) {
        // Six-digit zero padding, e.g. 42 gives 000042.
        return value.ToString("000000", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternG(int value) {
        return value.ToString("000000000", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternH(int value) {
        return value.ToString("000000000000", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternI(int value) {
        // Same nine-digit padding as FormatIntPatternG.
        return value.ToString("000000000", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternJ(int value) {
        return value.ToString("00000000", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternK(int value) {
        return value.ToString("0000000", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatDoubleInvariant(double value) {
        return value.ToString((IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatDoublePatternA(double value) {
        // Always eight rounded decimals: 1.5 gives 1.50000000.
        return value.ToString("F8", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatDoublePatternB(double value) {
        return value.ToString("F6", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatDoublePatternC(double value) {
        return value.ToString("F2", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatFloatPatternA(float value) {
        // The float is widened to double first, so its binary error can show: 1.1f gives
        // 1.10000002.
        return ((double)value).ToString("F8", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatFloatPatternB(float value) {
        return ((double)value).ToString("F6", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatFloatPatternC(float value) {
        return ((double)value).ToString("F2", (IFormatProvider)CultureInfo.InvariantCulture);
    }

    public static string FormatDoubleWithMode(double value, bool highPrecision, bool fixedPrecision) {
        // highPrecision wins over fixedPrecision: F4 if set, else F2, else general format.
        string format = ((!highPrecision) ? ((!fixedPrecision) ? "G" : "F2") : "F4");
        return value.ToString(format, (IFormatProvider)CultureInfo.CurrentCulture);
    }

    public static string FormatDoubleWithPattern(double value, string pattern, bool keepPattern) {
        // The pattern arrives in current-culture symbols and is rewritten to invariant
        // custom-format symbols, while the formatting below still writes current-culture output.
        string str = ReplaceSpecialFormats(pattern);
        if (str.IndexOf("{0:0.00}") >= 0 && str.IndexOf("{0:0.00}") < 0 && !keepPattern) {
            str = str.Replace("{0:0.00}", "{0:0.00}");
        }
        return value.ToString(str, (IFormatProvider)CultureInfo.CurrentCulture);
    }

    private static string ReplaceSpecialFormats(string input) {
        // The decimal separator is tested before the group separator, so in a culture that groups
        // with a dot and uses a comma for decimals, #.##0,00 becomes #,##0.00.
        NumberFormatInfo currentInfo = NumberFormatInfo.CurrentInfo;
        StringBuilder stringBuilder = new StringBuilder();
        int i = 0;
        while (i < input.Length) {
            if (IsMatchAtPosition(input, i, currentInfo.NumberDecimalSeparator)) {
                stringBuilder.Append('.');
                i += currentInfo.NumberDecimalSeparator.Length;
            } else if (IsMatchAtPosition(input, i, currentInfo.NumberGroupSeparator)) {
                stringBuilder.Append(',');
                i += currentInfo.NumberGroupSeparator.Length;
            } else if (IsMatchAtPosition(input, i, currentInfo.PercentSymbol)) {
                stringBuilder.Append('%');
                i += currentInfo.PercentSymbol.Length;
            } else if (IsMatchAtPosition(input, i, currentInfo.PerMilleSymbol)) {
                stringBuilder.Append("‰");
                i += currentInfo.PerMilleSymbol.Length;
            } else {
                stringBuilder.Append(input[i]);
                i++;
            }
        }
        return stringBuilder.ToString();
    }

    private static bool IsMatchAtPosition(string input, int position, string separator) {
        return RegionComparer.RegionEquals(input, position, separator, 0, separator.Length);
    }

    public static string GetShortDatePattern() {
        return DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
    }

    public static string GetShortTimePattern() {
        // Turns 24-hour codes into 12-hour ones, e.g. HH:mm becomes hh:mm.
        return DateTimeFormatInfo.CurrentInfo.ShortTimePattern.Replace("H", "h");
    }

    public static char GetDecimalSeparator() {
        string numberDecimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        // Falls back to a dot when the culture gives no text; only the first character of a longer
        // separator is returned.
        if (ConversionUtilities.HasText(numberDecimalSeparator)) {
            return numberDecimalSeparator[0];
        }
        return '.';
    }

    public static char GetGroupSeparator() {
        string numberGroupSeparator = NumberFormatInfo.CurrentInfo.NumberGroupSeparator;
        // Same rule as the decimal separator, with a comma as the fallback.
        if (ConversionUtilities.HasText(numberGroupSeparator)) {
            return numberGroupSeparator[0];
        }
        return ',';
    }

    public static string GetCurrencySymbol() {
        return NumberFormatInfo.CurrentInfo.CurrencySymbol;
    }
}
