/*
 * Validates and parses Roman numerals. IsValidRoman matches the text against a case-insensitive
 * pattern. ParseRoman wraps TryParseRoman and turns a failed parse into a FormatException that
 * quotes the input.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

internal static partial class RomanNumeral
{
    private static readonly Regex RomanPattern = new Regex(StringTable2.Lookup(-2077003154), RegexOptions.IgnoreCase | RegexOptions.Compiled);

    /// <summary>
    /// Value of each upper-case Roman digit.
    /// </summary>
    private static readonly IReadOnlyDictionary<char, int> DigitValues = new Dictionary<char, int>
    {
        { 'I', 1 },
        { 'V', 5 },
        { 'X', 10 },
        { 'L', 50 },
        { 'C', 100 },
        { 'D', 500 },
        { 'M', 1000 }
    };

    public static int ParseRoman(string value)
    {
        int result;
        if (!TryParseRoman(value, out result))
            throw new FormatException(StringTable2.Lookup(-2077003089) + value + StringTable2.Lookup(-2076873935));

        return result;
    }

    public static bool IsValidRoman(string value)
    {
        return RomanPattern.IsMatch(value);
    }
}
