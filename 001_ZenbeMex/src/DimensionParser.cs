/*
 * Turns a string matched against a pattern from the string table into a NumericRange of one or two
 * non-negative integers. It returns null when the match fails, the start fails to parse, or a
 * present end fails to parse.
 */
using System;
using System.Text.RegularExpressions;

internal static class DimensionParser
{
    internal static NumericRange ParseDimensions(string text)
    {
        Match match = Regex.Match(text, StringTable2.Lookup(-2076233082));
        if (match.Success)
        {
            int start = ParseNonNegative(match.Groups[1].Value);
            if (start >= 0)
            {
                string endText = match.Groups[2].Value;
                // When StringHelper rejects the second group, the range gets only a start. A valid
                // end that then fails to parse yields null, not a start-only range.
                if (StringHelper.IsValid(endText))
                {
                    int end = ParseNonNegative(endText);
                    if (end >= 0)
                    {
                        return new NumericRange(start, end);
                    }
                }
                else
                {
                    return new NumericRange(start);
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Maps negative results and format or overflow failures to -1, the single failure signal its
    /// caller checks.
    /// </summary>
    private static int ParseNonNegative(string text)
    {
        try
        {
            int value = NumberFormatter3.dxhi(text);
            return value >= 0 ? value : -1;
        }
        catch (FormatException)
        {
            return -1;
        }
        catch (OverflowException)
        {
            return -1;
        }
    }
}
