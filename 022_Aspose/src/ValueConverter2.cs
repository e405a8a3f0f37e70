using System;
using System.Globalization;

/// <summary>
/// Provides methods for converting data types into strings and 
/// the retrieval of data from other data types
/// (similar to System.Convert)
/// </summary>
internal static class ValueConverter2
{
    /// <summary>
    /// Converts the DateTime value into a string representation
    /// </summary>
    /// <param name="value">a DateTime value</param>
    /// <returns>a string containing the time with
    /// its time zone information - the string
    /// can be converted back to a DateTime value
    /// by using the ParseDate() method</returns>
    public static string FormatDate(System.DateTime value)
    {
        return value.ToString("yyyy-MM-ddTHH:mm:ssK",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the DateTime value into a string representation
    /// without the time zone offset
    /// </summary>
    /// <param name="value">a DateTime value</param>
    /// <returns>a string containing the time with
    /// no information about the offset of the time
    /// used</returns>
    public static string FormatDateAlt(System.DateTime value)
    {
        return value.ToString("yyyy-MM-ddTHH:mm:ss",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Produces an all-numeric date and time
    /// </summary>
    /// <param name="value">a DateTime value</param>
    /// <returns>the numeric date and time</returns>
    public static string FormatDateVariant(System.DateTime value)
    {
        return value.ToString("yyyyMMddHHmmss",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the string representation into a DateTime value
    /// </summary>
    /// <param name="value">a string</param>
    /// <returns>the DateTime equivalent of the supplied value,
    /// or DateTime.MinValue when the conversion can't be performed</returns>
    public static System.DateTime ParseDate(string value)
    {
        return ParseDate(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the date and time contained within 
    /// the supplied DateTime value, into a string representation.
    /// </summary>
    /// <param name="value">DateTime supplied</param>
    /// <returns>a string containing the date and time
    /// information in the supplied DateTime value</returns>
    public static string FormatOffsetCompact(System.DateTime value)
    {
        string s = value.ToString
            (
                "yyyy-MM-dd HH:mm:ssK",
                DateTimeFormatInfo.InvariantInfo
            );
        // remove the ':' for the time zone, e.g. -04:00
        int colon = s.LastIndexOf(':');
        if (colon > 16)
        {
            s = s.Remove(colon, 1);
        }
        return s;
    }

    /// <summary>
    /// Converts the string representation of a 
    /// year, month, day, hour, minute value into a DateTime equivalent.
    /// </summary>
    /// <param name="value">string representation of a DateTime value</param>
    /// <returns>the DateTime equivalent of the supplied value</returns>
    /// <remarks>It's thrown the System.FormatException when
    /// the conversion can't be performed</remarks>
    public static System.DateTime ParseDateExact(string value)
    {
        return DateTime.ParseExact
            (
                value,
                "yyyy-MM-dd HH:mm:ssK",
                DateTimeFormatInfo.InvariantInfo
            );
    }

    /// <summary>
    /// Converts the Int32 value into a string representation
    /// </summary>
    /// <param name="i">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string IntToString(int i)
    {
        return ValueConverter2.IntToInvariantString(i);
    }

    /// <summary>
    /// Converts the string representation into an Int32 value
    /// </summary>
    /// <param name="value">a string</param>
    /// <returns>the Int32 equivalent of the supplied value</returns>
    public static int ParseInt(string value)
    {
        // The string is parsed as a double first, so decimal or exponent text such as "1.5e2" is
        // accepted; text that fails to parse becomes 0.
        return StringUtil.aiaf(ValueConverter2.ParseDoubleOrZero(value));
    }

    /// <summary>
    /// Converts the string representation into an double value
    /// </summary>
    /// <param name="value">a string</param>
    /// <returns>the double equivalent of the supplied value</returns>
    public static double ParseDoubleOrZero(string value)
    {
        double xs = ValueConverter2.TryParseDoubleInvariant(value);
        if (!double.IsNaN(xs))
        {
            return (double)xs;
        }

        return 0.0;
    }

    /// <summary>
    /// Converts the string representation into a double value using the invariant culture
    /// </summary>
    /// <param name="value">string to convert</param>
    /// <returns>Returns the double equivalent or double.NaN if conversion failed.</returns>
    public static double TryParseDoubleInvariant(string value)
    {
        double result;
        if (!double.TryParse(value, NumberStyles.Float,
            CultureInfo.InvariantCulture, out result))
        {
            return Double.NaN;
        }

        return result;
    }

    /// <summary>
    /// Converts the string representation into a double value
    /// </summary>
    /// <param name="value">a string</param>
    /// <returns>the double equivalent of the supplied value</returns>
    public static double TryParseDoubleCurrent(string value)
    {
        double result;
        if (!double.TryParse(value, NumberStyles.Float,
            CultureInfo.CurrentCulture, out result))
        {
            return Double.NaN;
        }

        return result;
    }

    /// <summary>
    /// Determines whether the string consists of digits only.
    /// </summary>
    /// <param name="value">String to parse</param>
    /// <returns>Returns True if the string contains only digits, 
    /// else returns False.</returns>
    public static bool IsDigitsOnly(string value)
    {
        double result;
        // NumberStyles.None allows no sign, no decimal point, no whitespace and no separators, so
        // only digits pass; an empty or null string gives false.
        return double.TryParse(value, NumberStyles.None,
            CultureInfo.InvariantCulture, out result);

    }

    /// <summary>
    /// Attempts to convert the string representation of a number 
    /// to its integer equivalent. A return value indicates whether
    /// the conversion succeeded or failed.
    /// </summary>
    /// <param name="value">String to convert</param>
    /// <returns>An integer number equivalent
    /// to the number contained in value if the 
    /// conversion succeeded, or int.MinValue
    /// if the conversion failed.</returns>
    public static int ParseIntegerOrMin(string value)
    {
        double result;
        // The text is parsed into a double, so values outside the Int32 range still parse, and
        // they are then handed to aiaf.
        if (!double.TryParse(value,
            NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
        {
            // int.MinValue marks a failure, so a real int.MinValue input cannot be told apart from
            // one.
            return int.MinValue;
        }

        return StringUtil.aiaf((double)result);
    }

    /// <summary>
    /// Attempts to convert the hexadecimal string representation to its 32-bit 
    /// integer equivalent.
    /// </summary>
    public static bool TryParseHex(string value, out int result)
    {
        result = 0;

        // HexNumber does not allow a "0x" prefix, so it is removed first; a bare "0x" is rejected.
        if (value.StartsWith("0x") || value.StartsWith("0X"))
        {
            if (value.Length < 3)
            {
                return false;
            }

            value = value.Substring(2);
        }

        long resd;
        if (long.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out resd))
        {
            // The value is parsed as a long and then cast, so "FFFFFFFF" becomes -1, and larger
            // values keep only their low 32 bits.
            result = (int)resd;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Extracts an integer from the start of the string
    /// </summary>
    public static int ParseLeadingInt(string value)
    {
        int result = int.MinValue;

        // The last character is dropped until the rest parses, so "42px" gives 42; when no prefix
        // is a number, the result is int.MinValue.
        while (value.Length > 0)
        {
            result = ValueConverter2.ParseIntegerOrMin(value);
            if (result != int.MinValue)
            {
                break;
            }

            value = value.Substring(0, value.Length - 1);

        }

        return result;
    }

    /// <summary>
    /// Converts the supplied string into a double value
    /// </summary>
    /// <param name="value">the string containing the 
    /// currency value</param>
    /// <returns>a double value parsed from the supplied string</returns>
    public static double ParseCurrency(string value)
    {
        double result;
        if (!double.TryParse(value, NumberStyles.Currency,
            CultureInfo.CurrentCulture, out result))
        {
            return Double.NaN;
        }

        return result;
    }

    /// <summary>
    /// Converts the supplied date representation into a DateTime value
    /// </summary>
    /// <param name="value">the date presented as a string</param>
    /// <returns>the DateTime equivalent of the supplied value,
    /// or DateTime.MinValue when the conversion can't be performed</returns>
    public static System.DateTime ParseDateCurrent(string value)
    {
        return ParseDate(value, CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Converts the supplied string, using the given culture, into a DateTime value
    /// </summary>
    /// <param name="value">the DateTime value</param>
    /// <param name="culture">culture to use for the conversion</param>
    /// <returns>the DateTime equivalent of the supplied value,
    /// or DateTime.MinValue when the conversion can't be performed</returns>
    private static System.DateTime ParseDate(string value, CultureInfo culture)
    {
        DateTime result;
        // AdjustToUniversal converts text that carries an offset to UTC.
        if (!DateTime.TryParse(value, culture, DateTimeStyles.AdjustToUniversal,
            out result))
        {
            // new DateTime() is DateTime.MinValue, the failure value named in the summary.
            return new DateTime();
        }

        return result;
    }

    /// <summary>
    /// Converts the string representation into an Int32 value
    /// </summary>
    /// <param name="value">a string</param>
    /// <returns>the Int32 equivalent of the supplied value</returns>
    public static int ParseIntStrict(string value)
    {
        return int.Parse(value, System.Globalization.NumberStyles.Integer,
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the string representation into a Int64 value
    /// </summary>
    /// <param name="value">a string</param>
    /// <returns>the Int64 equivalent of the supplied value</returns>
    public static long ParseLong(string value)
    {
        return long.Parse(value, System.Globalization.NumberStyles.Integer,
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the string representation into an Int32 value 
    /// from base 16
    /// </summary>
    /// <param name="value">a string</param>
    /// <returns>the Int32 equivalent of the supplied value</returns>
    public static int ParseHexInt(string value)
    {
        return int.Parse(value, System.Globalization.NumberStyles.HexNumber,
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the string representation into an Int32 value 
    /// from base 16 without throwing exception and returning MinValue on error
    /// </summary>
    /// <param name="value">a string</param>
    /// <returns>the Int32 equivalent of the supplied value</returns>
    public static int ParseHexOrMin(string value)
    {
        int result;
        if (!Int32.TryParse(value,
            System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result))
        {
            return Int32.MinValue;
        }
        return result;
    }

    /// <summary>
    /// Converts the string representation into an Boolean value
    /// </summary>
    /// <param name="value">a string</param>
    /// <returns>the Boolean equivalent of the supplied value</returns>
    public static bool ParseBool(string value)
    {
        return bool.Parse(value);
    }

    /// <summary>
    /// Converts the Boolean value into a string representation
    /// </summary>
    /// <param name="b">a Boolean value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string BoolToString(bool b)
    {
        // Only "t" and "f" are written, and ParseBool, which uses bool.Parse, rejects both of
        // them.
        return b ? "t" : "f";
    }

    // special "converters" - just a way to call the .ToString() 
    // methods

    /// <summary>
    /// Converts the Int32 value into a string representation
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string IntToInvariantString(int value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the Int64 value into a string representation
    /// </summary>
    /// <param name="value">an Int64 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string LongToString(long value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }


    /// <summary>
    /// Converts the Int32 value into a string representation 
    /// to the base 16
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string FormatIntA(int value)
    {
        return value.ToString("X8",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the Int32 value into a string representation 
    /// to the base 16
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string FormatIntB(int value)
    {
        return value.ToString("X2",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the Int32 value into a string of 4 hexadecimal chars representation 
    /// to the base 16
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string FormatIntC(int value)
    {
        return value.ToString("X4",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the Int32 value into a string representation 
    /// to the base 16
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string FormatIntD(int value)
    {
        return value.ToString("X",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the Int32 value into a string representation,
    /// or an empty string when the value is zero
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string IntToStringOrEmpty(int value)
    {
        return value == 0 ? string.Empty : ValueConverter2.IntToInvariantString(value);
    }

    /// <summary>
    /// Converts the Int32 value into a string representation 
    /// with leading zeros
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string FormatIntE(int value)
    {
        return value.ToString("00000",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the Int32 value into a string representation 
    /// with leading zeros
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string FormatIntF(int value)
    {
        return value.ToString("000",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the Int32 value into a string representation 
    /// with leading zeros and 4 symbols output
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string FormatIntG(int value)
    {
        return value.ToString("0000",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the Int32 value into a string representation 
    /// with leading zeros and 2 symbols output
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string FormatIntH(int value)
    {
        return value.ToString("00",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the Int32 value into a string representation 
    /// with leading zeros
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string FormatIntI(int value)
    {
        return value.ToString("0000",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the Int32 value into a string representation 
    /// with leading zeros and 2 symbols output
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string FormatIntJ(int value)
    {
        // "0#" and "#0" both format to at least one digit and never pad to two; 5 gives "5".
        return value.ToString("0#",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the Int32 value into a string representation 
    /// with leading zeros and 2 symbols output
    /// </summary>
    /// <param name="value">an Int32 value</param>
    /// <returns>the string equivalent of the supplied value</returns>
    public static string FormatIntK(int value)
    {
        return value.ToString("#0",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the double value into a string representation
    /// </summary>
    /// <param name="value">the double value</param>
    /// <returns>a string representation of the double value</returns>
    public static string DoubleToString(double value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the double into the string representation 
    /// with 4 symbols after the decimal
    /// </summary>
    /// <param name="value">supplied double</param>
    /// <returns>a string representation of the supplied value</returns>
    public static string FormatDoubleA(double value)
    {
        return value.ToString("F4",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the double into the string representation 
    /// with 3 symbols after the decimal
    /// </summary>
    /// <param name="value">supplied double</param>
    /// <returns>a string representation of the supplied value</returns>
    public static string FormatDoubleB(double value)
    {
        return value.ToString("F3",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the double into the string representation 
    /// with 1 symbol after the decimal
    /// </summary>
    /// <param name="value">supplied double</param>
    /// <returns>a string representation of the supplied value</returns>
    public static string FormatDoubleC(double value)
    {
        return value.ToString("F1",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the float value into a string representation
    /// </summary>
    /// <param name="value">the float value</param>
    /// <returns>a string representation of the float value</returns>
    public static string FloatToString(float value)
    {
        // The value is widened to double before formatting, so the output may show float rounding
        // digits, such as 0.1f giving "0.100000".
        return ((double)value).ToString("f6",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the float into the string representation 
    /// with 1 symbol after the decimal
    /// </summary>
    /// <param name="value">supplied float</param>
    /// <returns>a string representation of the supplied value</returns>
    public static string FloatToStringClamped(float value)
    {
        if (float.IsInfinity(value))
        {
            // Positive infinity becomes float.MaxValue and negative infinity becomes float.MinValue,
            // so the sign is kept.
            value = float.IsNegativeInfinity(value) ? float.MinValue : float.MaxValue;
        }

        return ((double)value).ToString("F1",
            CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Converts the double value into a string representation
    /// </summary>
    /// <param name="value">the double value</param>
    /// <param name="percentage">flag indicating whether the value is a percentage</param>
    /// <param name="forceDecimal">flag selecting the longer format</param>
    /// <returns>a string representation of the double value</returns>
    public static string FormatDoubleWithFlags(double value,
        bool percentage, bool forceDecimal)
    {
        string format;
        if (percentage)
        {
            // The "%" format multiplies by 100, so 0.25 gives "25%".
            format = "0%";
        }
        else
        {
            if (forceDecimal)
            {
                format = "0###############";
            }
            else
            {
                format = "0#############";
            }
        }

        // The current culture is used, so the output can differ between machines.
        return value.ToString(format, CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// Converts the double value into a string using a pattern written with the current culture's symbols
    /// </summary>
    /// <param name="value">the double value</param>
    /// <param name="separator">the format pattern in the current culture's symbols</param>
    /// <param name="forceDecimal">flag indicating whether to keep '#' placeholders</param>
    /// <returns>a string representation of the double value</returns>
    public static string FormatDoubleWithPattern(double value, string separator, bool forceDecimal)
    {
        // maps the culture's symbols to the invariant format symbols
        string format = MapFormatSymbols(separator);

        // A pattern made only of '#' placeholders prints nothing for zero, so those placeholders
        // become '0' unless forceDecimal is set.
        bool hasDecimal =
            format.IndexOf("#") >= 0 &&
            format.IndexOf("0") < 0;

        if (hasDecimal && !forceDecimal)
        {
            format = format.Replace("#", "0");
        }

        return value.ToString(format, CultureInfo.CurrentCulture);
    }

    private static string MapFormatSymbols(string format)
    {
        var li = NumberFormatInfo.CurrentInfo;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // Each culture symbol is swapped for its invariant format character before ToString reads
        // the pattern; the decimal separator is checked first, so when it is the same as the group
        // separator, the decimal one wins.
        for (int i = 0; i < format.Length; )
        {
            if (MatchesAt(format, i, li.NumberDecimalSeparator))
            {
                sb.Append('.');
                i += li.NumberDecimalSeparator.Length;
            }
            else if (MatchesAt(format, i, li.NumberGroupSeparator))
            {
                sb.Append(',');
                i += li.NumberGroupSeparator.Length;
            }
            else if (MatchesAt(format, i, li.PercentSymbol))
            {
                sb.Append('%');
                i += li.PercentSymbol.Length;
            }
            else if (MatchesAt(format, i, li.PerMilleSymbol))
            {
                sb.Append('‰');
                i += li.PerMilleSymbol.Length;
            }
            else
            {
                sb.Append(format[i]);
                i++;
            }
        }

        return sb.ToString();
    }

    private static bool MatchesAt(string t, int start, string find)
    {
        return FontNameMatcher.aixt(t, start, find, 0, find.Length);
    }


    /// <summary>
    /// Gets the system's date format, in format like: MM/dd/yyyy
    /// </summary>
    public static string GetShortDatePattern()
    {
        return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
    }

    /// <summary>
    /// Gets the system's time format, in format like: h:mm tt
    /// </summary>
    public static string GetShortTimePattern()
    {
        string val = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern;
        // Replacing "H" with "h" turns a 24-hour pattern into a 12-hour one, without adding an
        // AM/PM marker.
        return val.Replace("H", "h");
    }

    public static char GetDecimalSeparator()
    {
        string separator =
            NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        // When auku returns false for the culture separator, '.' is used as the fallback.
        if (!StringUtil.auku(separator))
        {
            return '.';
        }

        return separator[0];
    }

    public static char GetGroupSeparator()
    {
        string separator =
            NumberFormatInfo.CurrentInfo.NumberGroupSeparator;
        // When auku returns false for the culture separator, ',' is used as the fallback.
        if (!StringUtil.auku(separator))
        {
            return ',';
        }

        return separator[0];
    }

    /// <summary>
    /// Gets the currency symbol for the current system's culture
    /// </summary>
    public static string GetCurrencySymbol()
    {
        return NumberFormatInfo.CurrentInfo.CurrencySymbol;
    }
}
