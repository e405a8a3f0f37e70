/*
 * Converts between numbers, dates and strings, mostly with the invariant culture so text reads the
 * same under any user settings, with a few current-culture variants for user-facing text. Parsers
 * built on TryParse signal failure with sentinels instead of exceptions: NaN for doubles,
 * int.MinValue for ints and DateTime.MinValue for dates. The Parse-based methods throw instead.
 * Format strings come from StringTable. Custom number patterns pass through NormalizeNumberFormat
 * and MatchesAt before formatting.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static class NumberParser
{
  public static string FormatDate(DateTime value) => value.ToString(StringTable.d(2013322722), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatTime(DateTime value) => value.ToString(StringTable.d(2013322713), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatDateCompact(DateTime value) => value.ToString(StringTable.d(2013322687), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static DateTime ParseDate(string text) => NumberParser.ParseDate(text, System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatTimeWithoutSeconds(DateTime value)
  {
    string formatted = value.ToString(StringTable.d(2013322665), (IFormatProvider) System.Globalization.DateTimeFormatInfo.InvariantInfo);
    // Removes only the last colon in the formatted text; if the result held no colon, LastIndexOf
    // would return -1 and Remove would throw ArgumentOutOfRangeException.
    return formatted.Remove(formatted.LastIndexOf(':'), 1);
  }

  /// <summary>
  /// Uses the same format string as FormatTimeWithoutSeconds; ParseExact throws FormatException
  /// when the text does not match it exactly.
  /// </summary>
  public static DateTime ParseExactTime(string text) => DateTime.ParseExact(text, StringTable.d(2013322665), (IFormatProvider) System.Globalization.DateTimeFormatInfo.InvariantInfo);

  public static string FormatIntInvariant(int value) => NumberParser.FormatIntPlain(value);

  /// <summary>
  /// Parses as a double first, so fractional text is accepted and handed to
  /// CommonHelpers.TruncateToInt; unparsable text yields 0.
  /// </summary>
  public static int ParseIntOrZero(string text) => CommonHelpers.TruncateToInt(NumberParser.ParseDoubleOrZero(text));

  public static double ParseDoubleOrZero(string text)
  {
    double result = NumberParser.TryParseDoubleInvariant(text);
    // Both unparsable text and text that parses to NaN end up as 0.0, since NaN is also the
    // failure sentinel.
    return !double.IsNaN(result) ? result : 0.0;
  }

  /// <summary>
  /// NumberStyles.Float allows surrounding whitespace, a leading sign, a decimal point and an
  /// exponent but no group separators, so "1,000" fails and gives NaN.
  /// </summary>
  public static double TryParseDoubleInvariant(string text) => !double.TryParse(text, System.Globalization.NumberStyles.Float, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, out double result) ? double.NaN : result;

  public static double ParseDoubleCurrent(string text) => !double.TryParse(text, System.Globalization.NumberStyles.Float, (IFormatProvider) System.Globalization.CultureInfo.CurrentCulture, out double result) ? double.NaN : result;

  /// <summary>
  /// NumberStyles.None accepts digits only, so "12" is true while "-12", " 12" and "1.5" are false.
  /// </summary>
  public static bool IsPlainNumber(string text) => double.TryParse(text, System.Globalization.NumberStyles.None, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, out double _);

  /// <summary>
  /// Integer style rejects a decimal point, so "7.5" gives int.MinValue; parsing into a double lets
  /// text beyond int range still parse and reach CommonHelpers.TruncateToInt.
  /// </summary>
  public static int ParseIntOrMin(string text) => !double.TryParse(text, System.Globalization.NumberStyles.Integer, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, out double result) ? int.MinValue : CommonHelpers.TruncateToInt(result);

  public static bool TryParseHex(string text, out int value)
  {
    value = 0;
    // Either of two StringTable prefixes is stripped first; a prefixed string shorter than 3
    // characters has no digits left and fails.
    if (text.StartsWith(StringTable.d(2013322353)) || text.StartsWith(StringTable.d(2013322342)))
    {
      if (text.Length < 3)
        return false;
      text = text.Substring(2);
    }
    if (!long.TryParse(text, System.Globalization.NumberStyles.HexNumber, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, out long result))
      return false;
    value = (int) result;
    return true;
  }

  public static int ParseLeadingInt(string text)
  {
    int result;
    // Drops one trailing character at a time until the rest parses as an integer, e.g. "12px"
    // fails, "12p" fails, "12" gives 12; text with no leading integer shrinks to empty and returns
    // int.MinValue.
    for (result = int.MinValue; text.Length > 0 && (result = NumberParser.ParseIntOrMin(text)) == int.MinValue; text = text.Substring(0, text.Length - 1))
      ;
    return result;
  }

  /// <summary>
  /// Currency style with the current culture accepts its currency symbol, group separators and
  /// parentheses for negatives; failure gives NaN.
  /// </summary>
  public static double ParseCurrency(string text) => !double.TryParse(text, System.Globalization.NumberStyles.Currency, (IFormatProvider) System.Globalization.CultureInfo.CurrentCulture, out double result) ? double.NaN : result;

  public static DateTime ParseDateCurrent(string text) => NumberParser.ParseDate(text, System.Globalization.CultureInfo.CurrentCulture);

  /// <summary>
  /// AdjustToUniversal converts a parsed time that carries an offset to UTC; failure returns
  /// DateTime.MinValue rather than throwing.
  /// </summary>
  private static DateTime ParseDate(string text, System.Globalization.CultureInfo culture) => !DateTime.TryParse(text, (IFormatProvider) culture, System.Globalization.DateTimeStyles.AdjustToUniversal, out DateTime result) ? DateTime.MinValue : result;

  /// <summary>
  /// Unlike the TryParse helpers, this and the next two throw FormatException or OverflowException
  /// on bad input.
  /// </summary>
  public static int ParseIntInvariant(string text) => int.Parse(text, System.Globalization.NumberStyles.Integer, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static long ParseLong(string text) => long.Parse(text, System.Globalization.NumberStyles.Integer, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  /// <summary>
  /// HexNumber accepts bare hex digits with no prefix or sign; eight digits such as FFFFFFFF wrap
  /// to -1.
  /// </summary>
  public static int ParseHexInt(string text) => int.Parse(text, System.Globalization.NumberStyles.HexNumber, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static int TryParseHexOrMin(string text) => !int.TryParse(text, System.Globalization.NumberStyles.HexNumber, (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture, out int result) ? int.MinValue : result;

  public static bool ParseBool(string text) => bool.Parse(text);

  public static string FormatBool(bool value) => value ? StringTable.d(2013322323) : StringTable.d(2013322351);

  public static string FormatIntPlain(int value) => value.ToString((IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatLong(long value) => value.ToString((IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatIntC(int value) => value.ToString(StringTable.d(2013322310), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatIntT(int value) => value.ToString(StringTable.d(2013322319), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatIntN(int value) => value.ToString(StringTable.d(2013322292), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatIntB(int value) => value.ToString(StringTable.d(2013322301), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  /// <summary>
  /// Zero formats as an empty string rather than "0"; negative values keep their sign.
  /// </summary>
  public static string FormatIntOrEmpty(int value) => value != 0 ? NumberParser.FormatIntPlain(value) : string.Empty;

  public static string FormatIntM(int value) => value.ToString(StringTable.d(2013328517), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatIntO(int value) => value.ToString(StringTable.d(2013327957), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatIntU(int value) => value.ToString(StringTable.d(2013322275), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatIntG(int value) => value.ToString(StringTable.d(2013322280), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatIntE(int value) => value.ToString(StringTable.d(2013322257), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatIntN2(int value) => value.ToString(StringTable.d(2013322246), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatIntY(int value) => value.ToString(StringTable.d(2013325319), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatDouble(double value) => value.ToString((IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatDoubleV(double value) => value.ToString(StringTable.d(2013322255), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatDoubleC(double value) => value.ToString(StringTable.d(2013322491), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatDoubleT(double value) => value.ToString(StringTable.d(2013322478), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  /// <summary>
  /// Widening to double keeps the float's exact binary value, so a format showing more than about
  /// seven significant digits can reveal trailing digits, as with 0.1f.
  /// </summary>
  public static string FormatFloat(float value) => ((double) value).ToString(StringTable.d(2013322460), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  /// <summary>
  /// Uses the same format string as FormatDoubleT.
  /// </summary>
  public static string FormatFloatV(float value) => ((double) value).ToString(StringTable.d(2013322478), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatFloatC(float value) => ((double) value).ToString(StringTable.d(2013322445), (IFormatProvider) System.Globalization.CultureInfo.InvariantCulture);

  public static string FormatDoubleWithFlags(double value, bool primary, bool alternate)
  {
    // primary takes precedence over alternate, so three distinct StringTable formats are possible;
    // CurrentCulture supplies the separators.
    string format = !primary ? (alternate ? StringTable.d(2013322406) : StringTable.d(2013322386)) : StringTable.d(2013328373);
    return value.ToString(format, (IFormatProvider) System.Globalization.CultureInfo.CurrentCulture);
  }

  public static string FormatDoubleWithPattern(double value, string pattern, bool keepPattern)
  {
    // Culture symbols are first rewritten to the invariant pattern characters, which .NET custom
    // numeric formats then render with CurrentCulture again.
    string format = NumberParser.NormalizeNumberFormat(pattern);
    // Unless keepPattern is set, one StringTable substring is replaced by another, but only when
    // the pattern has the first and lacks the second.
    if (format.IndexOf(StringTable.d(2013322370)) >= 0 && format.IndexOf(StringTable.d(2013322378)) < 0 && !keepPattern)
      format = format.Replace(StringTable.d(2013322370), StringTable.d(2013322378));
    return value.ToString(format, (IFormatProvider) System.Globalization.CultureInfo.CurrentCulture);
  }

  private static string NormalizeNumberFormat(string format)
  {
    System.Globalization.NumberFormatInfo currentInfo = System.Globalization.NumberFormatInfo.CurrentInfo;
    System.Text.StringBuilder sb = new System.Text.StringBuilder();
    // The decimal separator is tested before the group separator, so a culture using one string
    // for both maps it to '.'. Example with de-DE: "#.##0,00" becomes "#,##0.00".
    for (int index = 0; index < format.Length;)
    {
      if (NumberParser.MatchesAt(format, index, currentInfo.NumberDecimalSeparator))
      {
        sb.Append('.');
        index += currentInfo.NumberDecimalSeparator.Length;
      }
      else if (NumberParser.MatchesAt(format, index, currentInfo.NumberGroupSeparator))
      {
        sb.Append(',');
        index += currentInfo.NumberGroupSeparator.Length;
      }
      else if (NumberParser.MatchesAt(format, index, currentInfo.PercentSymbol))
      {
        sb.Append('%');
        index += currentInfo.PercentSymbol.Length;
      }
      else if (NumberParser.MatchesAt(format, index, currentInfo.PerMilleSymbol))
      {
        sb.Append('‰');
        index += currentInfo.PerMilleSymbol.Length;
      }
      else
      {
        sb.Append(format[index]);
        ++index;
      }
    }
    return sb.ToString();
  }

  private static bool MatchesAt(string text, int index, string part) => StringHelpers.RegionEquals(text, index, part, 0, part.Length);

  public static string GetShortDatePattern() => System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;

  public static string GetShortTimePattern() => System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortTimePattern.Replace(StringTable.d(2013322096), StringTable.d(2013322105));

  public static char GetDecimalSeparator()
  {
    string numberDecimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
    // Falls back to '.' when CommonHelpers.IsNotNullOrEmpty rejects the separator; otherwise
    // returns only its first character, so a longer separator is cut to one.
    return !CommonHelpers.IsNotNullOrEmpty(numberDecimalSeparator) ? '.' : numberDecimalSeparator[0];
  }

  public static char GetGroupSeparator()
  {
    string numberGroupSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator;
    // Same rule as GetDecimalSeparator, with ',' as the fallback.
    return !CommonHelpers.IsNotNullOrEmpty(numberGroupSeparator) ? ',' : numberGroupSeparator[0];
  }

  public static string GetCurrencySymbol() => System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol;
}
