/*
 * Converts dates, numbers and booleans to and from strings. Each method uses either the invariant
 * culture or the current culture, and most format patterns come from ResourceStrings.GetString.
 * Most parsers report failure with a sentinel instead of throwing: NaN for doubles, int.MinValue
 * for ints, DateTime.MinValue for dates. The Strict, ParseHexInt, ParseTimeExact and ParseBool
 * methods throw on bad input instead. ParseIntLoose chains through ParseDoubleOrZero and
 * ParseDoubleOrNaN, ParseIntTrimmingSuffix calls ParseIntOrMin in a loop, and
 * FormatDoubleWithPattern rewrites its pattern with NormalizeFormatPattern and MatchesAt before
 * formatting. Every member is static and there are no fields, so culture data is read fresh on
 * each call.
 */
using System;
using System.Globalization;
using System.Text;

internal static class ValueConverter
{
    public static string FormatDate(DateTime value)
    {
        // Formatting with the invariant culture gives the same text whatever the user's regional
        // settings, so these strings can be written and read back on other machines.
        return value.ToString(ResourceStrings.GetString(-1405741323), CultureInfo.InvariantCulture);
    }

    public static string FormatDateStamp(DateTime value)
    {
        return value.ToString(ResourceStrings.GetString(-1405741560), CultureInfo.InvariantCulture);
    }

    public static string FormatDateLong(DateTime value)
    {
        return value.ToString(ResourceStrings.GetString(-1405741522), CultureInfo.InvariantCulture);
    }

    public static DateTime ParseDate(string value)
    {
        // Failure does not throw: unparseable text returns DateTime.MinValue, and a parsed value
        // that carries an offset is adjusted to UTC.
        return ParseDateWithCulture(value, CultureInfo.InvariantCulture);
    }

    public static string FormatTimeNoSeconds(DateTime value)
    {
        string e = value.ToString(ResourceStrings.GetString(-1405741512), DateTimeFormatInfo.InvariantInfo);
        // Exactly one character, the last ':' in the formatted text, is removed. The formatted
        // text must contain a colon: with none, LastIndexOf returns -1 and Remove throws
        // ArgumentOutOfRangeException.
        return e.Remove(e.LastIndexOf(':'), 1);
    }

    public static DateTime ParseTimeExact(string value)
    {
        // Unlike the sentinel-returning parsers, a mismatch with the pattern throws
        // FormatException.
        return DateTime.ParseExact(value, ResourceStrings.GetString(-1405741512), DateTimeFormatInfo.InvariantInfo);
    }

    public static string FormatIntegerText(int value)
    {
        return FormatIntInvariant(value);
    }

    #region double

    public static int ParseIntLoose(string text)
    {
        // Parsing goes through the invariant-culture double parser, so unparseable text such as
        // "abc" reaches HexUtil.v as 0.0 rather than NaN.
        return HexUtil.v (ValueConverter.ParseDoubleOrZero (text));
    }
    
    public static double ParseDoubleOrZero(string text)
    {
        // NaN stands for failure here, so it is replaced by 0. The input "NaN" parses successfully
        // to NaN, yet it also ends up as 0.
        double num = ValueConverter.ParseDoubleOrNaN(text);
        bool flag = !double.IsNaN(num);
        double result;
        if (flag)
        {
            result = num;
        }
        else
        {
            result = 0.0;
        }
        return result;
    }
    
    public static double ParseDoubleOrNaN(string text)
    {
        double result;
        // NumberStyles.Float allows surrounding whitespace, a leading sign, a decimal point and an
        // exponent, but no thousands separators. So "1e3" gives 1000, while "1,000" fails and
        // returns NaN.
        bool flag = !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        double result2;
        if (flag)
        {
            result2 = double.NaN;
        }
        else
        {
            result2 = result;
        }
        return result2;
    }
    
    public static double ParseDoubleCurrent(string text)
    {
        double result;
        // Same rules as ParseDoubleOrNaN but with the user's culture separators: under a culture
        // whose decimal separator is ',', "1,5" parses to 1.5.
        bool flag = !double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out result);
        double result2;
        if (flag)
        {
            result2 = double.NaN;
        }
        else
        {
            result2 = result;
        }
        return result2;
    }
    
    public static bool IsPlainNumber(string text)
    {
        double num;
        // NumberStyles.None accepts digits only. So "12" is true, while "-12", " 12", "1.5" and
        // the empty string are false.
        return double.TryParse(text, NumberStyles.None, CultureInfo.InvariantCulture, out num);
    }
    
    public static int ParseIntOrMin(string text)
    {
        double value;
        // NumberStyles.Integer allows whitespace and a leading sign but no decimal point, so "1.5"
        // yields int.MinValue. Because the target is a double, digit strings beyond the int range
        // still parse before HexUtil.v is applied.
        bool flag = !double.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        int result;
        if (flag)
        {
            result = int.MinValue;
        }
        else
        {
            result = HexUtil.v(value);
        }
        return result;
    }
    
    public static bool TryParseHexInt(string text, out int result)
    {
        result = 0;
        // A matched prefix is treated as two characters wide, since Substring(2) drops exactly
        // two. Text of fewer than three characters that starts with a prefix has no digits after
        // it and is rejected.
        bool flag = text.StartsWith(ResourceStrings.GetString(-1405741472)) || text.StartsWith(ResourceStrings.GetString(-1405741463));
        if (flag)
        {
            bool flag2 = text.Length < 3;
            if (flag2)
            {
                return false;
            }
            text = text.Substring(2);
        }
        int value;
        // HexNumber accepts hex digits and surrounding whitespace but no sign or prefix. Eight
        // digits are read as two's complement, so "FFFFFFFF" gives -1. On failure, result stays 0
        // and false is returned.
        bool flag3 = !int.TryParse(text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value);
        bool result2;
        if (flag3)
        {
            result2 = false;
        }
        else
        {
            result = value;
            result2 = true;
        }
        return result2;
    }
    
    public static int ParseIntTrimmingSuffix(string text)
    {
        int result = int.MinValue;
        // Characters are dropped from the end until a parse succeeds. For "12px" the tries are
        // "12px", then "12p", then "12", which succeeds. Leading junk such as "px12" never parses,
        // and empty input returns int.MinValue without any attempt.
        while (text.Length > 0)
        {
            result = ValueConverter.ParseIntOrMin(text);
            bool flag = result != int.MinValue;
            if (flag)
            {
                break;
            }
            text = text.Substring(0, text.Length - 1);
        }
        return result;
    }

    public static double ParseCurrency(string value)
    {
        double d2;
        // NumberStyles.Currency with the current culture accepts that culture's currency symbol,
        // group separators and parentheses for negatives, so "(5)" gives -5. Failure gives NaN.
        if (!double.TryParse(value, NumberStyles.Currency, CultureInfo.CurrentCulture, out d2))
        {
            return double.NaN;
        }
        return d2;
    }

    #endregion

    public static DateTime ParseDateCurrent(string text)
    {
        return ValueConverter.ParseDateWithCulture(text, CultureInfo.CurrentCulture);
    }
    
    private static DateTime ParseDateWithCulture(string text, CultureInfo culture)
    {
        DateTime invalidDateTime;
        // With AdjustToUniversal, text carrying a zone offset is converted to UTC, while text
        // without one keeps its clock time. Failure maps to DateTime.MinValue.
        bool flag = !DateTime.TryParse(text, culture, DateTimeStyles.AdjustToUniversal, out invalidDateTime);
        DateTime result;
        if (flag)
        {
            result = DateTime.MinValue;
        }
        else
        {
            result = invalidDateTime;
        }
        return result;
    }

    #region int

    public static int ParseIntStrict(string text)
    {
        // These strict variants throw on null, bad format or overflow instead of returning a
        // sentinel.
        return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    public static long ParseLongStrict(string text)
    {
        return long.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    public static int ParseHexInt(string value)
    {
        // No prefix is stripped here, unlike TryParseHexInt, and bad input throws.
        return int.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
    }

    public static int ParseHexOrMin(string value)
    {
        int result;
        // The int.MinValue sentinel cannot be told apart from the valid input "80000000", which
        // also parses to int.MinValue.
        if (!int.TryParse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result))
        {
            return int.MinValue;
        }
        return result;
    }

    #endregion
    
    public static bool ParseBool(string text)
    {
        // bool.Parse accepts "True" or "False" case-insensitively, ignoring surrounding
        // whitespace, and throws FormatException otherwise.
        return bool.Parse(text);
    }
    
    public static string FormatBool(bool value)
    {
        bool flag = !value;
        string result;
        if (flag)
        {
            // The two outputs come from resource strings rather than bool.ToString, so the text
            // does not follow the framework's "True"/"False" casing.
            result = ResourceStrings.GetString(-1405741442);
        }
        else
        {
            result = ResourceStrings.GetString(-1405741182);
        }
        return result;
    }
    
    public static string FormatIntInvariant(int value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }

    public static string FormatLongInvariant(long value)
    {
        return value.ToString(CultureInfo.InvariantCulture);
    }
    
    public static string FormatIntPatternC(int value)
    {
        // This and the following FormatIntPattern methods each apply a resource-supplied pattern
        // with the invariant culture, so only the pattern differs between them.
        return value.ToString(ResourceStrings.GetString(-1405741175), CultureInfo.InvariantCulture);
    }
    
    public static string FormatIntPatternT(int value)
    {
        return value.ToString(ResourceStrings.GetString(-1405741154), CultureInfo.InvariantCulture);
    }

    public static string FormatIntPatternN(int value)
    {
        return value.ToString(ResourceStrings.GetString(-1405741145), CultureInfo.InvariantCulture);
    }
    
    public static string FormatIntPatternB(int value)
    {
        return value.ToString(ResourceStrings.GetString(-1405741140), CultureInfo.InvariantCulture);
    }
    
    public static string FormatIntOrEmpty(int value)
    {
        // Zero yields an empty string rather than "0", while other values format normally, for
        // example -3 gives "-3".
        bool flag = value == 0;
        string result;
        if (flag)
        {
            result = string.Empty;
        }
        else
        {
            result = ValueConverter.FormatIntInvariant(value);
        }
        return result;
    }
    
    public static string FormatIntPatternM(int value)
    {
        return value.ToString(ResourceStrings.GetString(-1405730988), CultureInfo.InvariantCulture);
    }
    
    public static string FormatIntPatternO(int value)
    {
        return value.ToString(ResourceStrings.GetString(-1405732476), CultureInfo.InvariantCulture);
    }
    
    public static string FormatIntPatternU(int i)
    {
        return i.ToString(ResourceStrings.GetString(-1405741134), CultureInfo.InvariantCulture);
    }
    
    public static string FormatIntPatternG(int i)
    {
        return i.ToString(ResourceStrings.GetString(-1405741125), CultureInfo.InvariantCulture);
    }
    
    public static string FormatIntPatternE(int i)
    {
        return i.ToString(ResourceStrings.GetString(-1405741120), CultureInfo.InvariantCulture);
    }
    
    public static string FormatIntPatternNUpper(int n)
    {
        return n.ToString(ResourceStrings.GetString(-1405741111), CultureInfo.InvariantCulture);
    }
    
    public static string FormatIntPatternY(int value)
    {
        return value.ToString(ResourceStrings.GetString(-1405738026), CultureInfo.InvariantCulture);
    }

    #region double

    public static string FormatDoubleInvariant(double value)
    {
        // Uses the default format with invariant separators, so 1.5 is written "1.5" in every
        // locale.
        return value.ToString(CultureInfo.InvariantCulture);
    }
    
    public static string FormatDoublePatternV(double d)
    {
        return d.ToString(ResourceStrings.GetString(-1405741090), CultureInfo.InvariantCulture);
    }
    
    public static string FormatDoublePatternC(double d)
    {
        return d.ToString(ResourceStrings.GetString(-1405741078), CultureInfo.InvariantCulture);
    }
    
    public static string FormatDoublePatternT(double d)
    {
        return d.ToString(ResourceStrings.GetString(-1405741071), CultureInfo.InvariantCulture);
    }

    #endregion

    #region float

    public static string FormatFloatInvariant(float n)
    {
        // The float is widened to double before formatting, which exposes its binary value: 0.1f
        // becomes 0.100000001490116… as a double. How many of those digits appear depends on the
        // pattern.
        return ((double)n).ToString(ResourceStrings.GetString(-1405741297), CultureInfo.InvariantCulture);
    }

    public static string FormatFloatClamped(float n)
    {
        // Only infinity is replaced: positive infinity becomes float.MaxValue and negative infinity
        // float.MinValue. NaN passes through unchanged.
        if (float.IsInfinity(n)) n = float.IsNegativeInfinity(n) ? float.MinValue : float.MaxValue;
        // After clamping, this uses the same pattern as FormatDoublePatternT.
        return ((double)n).ToString(ResourceStrings.GetString(-1405741071), CultureInfo.InvariantCulture);
    }

    #endregion
    
    public static string FormatDoubleWithOptions(double dd, bool isSetting, bool alternate)
    {
        string text;
        bool flag = isSetting;
        if (flag)
        {
            // isSetting takes precedence over alternate, so alternate is only consulted when
            // isSetting is false. Formatting uses the current culture, so separators follow the
            // user's locale.
            text = ResourceStrings.GetString(-1405732636);
        }
        else
        {
            bool useAlternate = alternate;
            if (useAlternate)
            {
                text = ResourceStrings.GetString(-1405741271);
            }
            else
            {
                text = ResourceStrings.GetString(-1405741243);
            }
        }
        return dd.ToString(text, CultureInfo.CurrentCulture);
    }
    
    public static string FormatDoubleWithPattern(double dd, string format, bool isSetting)
    {
        // The pattern is first rewritten into invariant symbols, because .NET format strings give
        // '.', ',', '%' and '‰' fixed meanings whatever the culture. Only when isSetting is false,
        // the first resource string is present and the second is absent is the first replaced by
        // the second.
        string format2 = ValueConverter.NormalizeFormatPattern(format);
        bool flag = format2.IndexOf(ResourceStrings.GetString(-1405741227)) >= 0 && format2.IndexOf(ResourceStrings.GetString(-1405741219)) < 0 && !isSetting;
        if (flag)
        {
            format2 = format2.Replace(ResourceStrings.GetString(-1405741227), ResourceStrings.GetString(-1405741219));
        }
        return dd.ToString(format2, CultureInfo.CurrentCulture);
    }
    
    private static string NormalizeFormatPattern(string format)
    {
        NumberFormatInfo currentInfo = NumberFormatInfo.CurrentInfo;
        StringBuilder stringBuilder = new StringBuilder();
        int num = 0;
        while (num < format.Length)
        {
            // The decimal separator is tested before the group separator. With decimal ',' and
            // group '.', the pattern "#.##0,00" becomes "#,##0.00", which .NET then formats using
            // the culture's real separators.
            bool flag = ValueConverter.MatchesAt(format, num, currentInfo.NumberDecimalSeparator);
            if (flag)
            {
                stringBuilder.Append('.');
                num += currentInfo.NumberDecimalSeparator.Length;
            }
            else
            {
                bool flag2 = ValueConverter.MatchesAt(format, num, currentInfo.NumberGroupSeparator);
                if (flag2)
                {
                    stringBuilder.Append(',');
                    num += currentInfo.NumberGroupSeparator.Length;
                }
                else
                {
                    bool flag3 = ValueConverter.MatchesAt(format, num, currentInfo.PercentSymbol);
                    if (flag3)
                    {
                        stringBuilder.Append('%');
                        num += currentInfo.PercentSymbol.Length;
                    }
                    else
                    {
                        bool flag4 = ValueConverter.MatchesAt(format, num, currentInfo.PerMilleSymbol);
                        if (flag4)
                        {
                            stringBuilder.Append('‰');
                            num += currentInfo.PerMilleSymbol.Length;
                        }
                        else
                        {
                            // Any character that starts none of the four culture symbols is copied
                            // unchanged, one at a time.
                            stringBuilder.Append(format[num]);
                            num++;
                        }
                    }
                }
            }
        }
        return stringBuilder.ToString();
    }
    
    private static bool MatchesAt(string text, int pos, string search)
    {
        // The whole of search, starting at its offset 0, is compared with text at pos by
        // RegionMatcher.d.
        return RegionMatcher.d(text, pos, search, 0, search.Length);
    }

    public static string GetShortDatePattern()
    {
        return DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
    }
    
    public static string GetShortTimePattern()
    {
        // The culture's short time pattern has every occurrence of one resource string replaced by
        // another before it is returned.
        return DateTimeFormatInfo.CurrentInfo.ShortTimePattern.Replace(ResourceStrings.GetString(-1405741213), ResourceStrings.GetString(-1405741208));
    }
    
    public static char GetDecimalSeparatorChar()
    {
        string text = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
        // When HexUtil.nuo returns false for the separator, '.' is used. Otherwise only the first
        // character of the separator is returned, even if the separator is longer.
        bool flag = !HexUtil.nuo(text);
        char result;
        if (flag)
        {
            result = '.';
        }
        else
        {
            result = text[0];
        }
        return result;
    }
    
    public static char GetGroupSeparatorChar()
    {
        string text = NumberFormatInfo.CurrentInfo.NumberGroupSeparator;
        // Same rule as GetDecimalSeparatorChar, with ',' as the fallback.
        bool flag = !HexUtil.nuo(text);
        char result;
        if (flag)
        {
            result = ',';
        }
        else
        {
            result = text[0];
        }
        return result;
    }
    
    public static string GetCurrencySymbol()
    {
        // The symbol comes from the current culture at call time and may be longer than one
        // character.
        return NumberFormatInfo.CurrentInfo.CurrencySymbol;
    }
}
