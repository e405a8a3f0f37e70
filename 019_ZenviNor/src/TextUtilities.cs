/*
 * Parses and builds delimited text fields and numbers. ReadField takes one field off the front of
 * a string passed by reference, so repeated calls walk through a record one field at a time. A
 * leading count followed by H marks a fixed-length field, which may contain separators. JoinLines
 * and SplitLines convert between a sequence and a string separated by carriage returns, and the
 * number parsers return 0 instead of throwing on bad input.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

static internal class TextUtilities
{
  /// <summary>
  /// The pattern is anchored at the start, so only a count at the very front of value selects the
  /// fixed-length path.
  /// </summary>
  private static Regex lengthPrefixRegex = new Regex("^[0-9]+H", RegexOptions.Compiled);

  public static string ReadField(ref string value, IMetadataReader commandsChar)
  {
    if (value == null)
    {
      throw new ArgumentNullException("aflp_value", "Value is null.");
    }

    if (commandsChar == null)
    {
      throw new ArgumentNullException("commandsChar", "CommandsChar is null.");
    }

    if (commandsChar.__n0090228ef9ec8e89387730c6() == '\0')
    {
      throw new ArgumentException("CommandsChar.ArgumentsSeparator cannot be NULL.");
    }

    string outputString = null;
    // When a second terminator character is configured and does not appear in value, null is
    // returned and value is left unchanged.
    if (commandsChar.__n06ad5993ea7fc68e1e7d560a() != '\0')
    {
      if (value.IndexOf(commandsChar.__n06ad5993ea7fc68e1e7d560a()) < 0)
      {
        return null;
      }
    }

    char[] charArr = new char[2];
    charArr[0] = commandsChar.__n0090228ef9ec8e89387730c6();
    charArr[1] = commandsChar.__n06ad5993ea7fc68e1e7d560a();
    var match = lengthPrefixRegex.Match(value);
    if (match != null && match.Success)
    {
      // For 3Habc the field is the next three characters, abc; a bare H is read as a plain field.
      int stringLength = Convert.ToInt32(match.Value.Replace('H', ' '));
      outputString = value.Substring(match.Value.Length + match.Index, stringLength);
      // For example, with value "3Habc,x" and separator ',', the field is "abc" and value becomes
      // "x" once the separator is skipped.
      value = value.Substring(match.Value.Length + match.Index + stringLength);
      value = value.Substring(value.IndexOfAny(charArr) + 1, value.Length - (value.IndexOfAny(charArr) + 1));
    }
    else
    {
      outputString = value.Substring(0, value.IndexOfAny(charArr));
      value = value.Substring(value.IndexOfAny(charArr) + 1, value.Length - (value.IndexOfAny(charArr) + 1));
    }

    return outputString;
  }

  public static string JoinLines(IEnumerable<string> paramsArray)
  {
    if (paramsArray == null)
    {
      throw new ArgumentNullException("paramsArray", "Cannot pack content if stream is null.");
    }

    var sb = new StringBuilder();
    foreach (var item in paramsArray)
    {
      sb.Append(item);
      sb.Append('\r');
    }

    // TrimEnd removes every trailing carriage return, so trailing empty items are dropped; for
    // {"a", ""} the result is "a".
    return sb.ToString().TrimEnd('\r');
  }

  public static string[] SplitLines(string text)
  {
    if (text == null)
    {
      throw new ArgumentNullException("text", "Cannot unpack content if string is null.");
    }

    return text.Split('\r');
  }

  public static string Normalize(string input)
  {
    return input;
  }

  public static int ParseInt(string value)
  {
    if (value == null)
    {
      throw new ArgumentNullException("value", "Value is null.");
    }

    int result = 0;
    // A failed parse leaves result at 0, so non-numeric text and "0" give the same value.
    int.TryParse(value, out result);
    return result;
  }

  public static double ParseDouble(string value)
  {
    if (value == null)
    {
      throw new ArgumentNullException("value", "Value is null.");
    }

    // The exponent letter D is rewritten to E, so "1.5D3" parses as 1500.
    string tmpValue = value.Replace('D', 'E');
    double result;
    try
    {
      result = double.Parse(tmpValue, System.Globalization.CultureInfo.InvariantCulture);
    }
    catch
    {
      result = 0.0;
    }
    
    return result;
  }
}
