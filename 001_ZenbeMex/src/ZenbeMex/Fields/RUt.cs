/*
 * Turns a string into an integer through the try-style helper t, throwing FormatException when t
 * fails. It also checks strings against a compiled, case-insensitive pattern.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace ZenbeMex.Fields;

/// <summary>
/// Converts roman numeral strings to integers.
/// </summary>
internal static partial class RUt
{
    private static readonly Regex d = new Regex(YFP.O(-745718790), RegexOptions.Compiled | RegexOptions.IgnoreCase);

    /// <summary>
    /// Maps each upper-case numeral letter to its value, for example 'X' to 10.
    /// </summary>
    private static readonly IReadOnlyDictionary<char, int> v = new Dictionary<char, int>
    {
        { 'I', 1 },
        { 'V', 5 },
        { 'X', 10 },
        { 'L', 50 },
        { 'C', 100 },
        { 'D', 500 },
        { 'M', 1000 }
    };

    public static int c(string text)
    {
        if (!t(text, out int value))
        {
            // The rejected text is embedded in the exception message.
            throw new FormatException(YFP.O(-745718855) + text + YFP.O(-745852737));
        }

        return value;
    }

    public static bool n(string text)
    {
        return RUt.d.IsMatch(text);
    }
}
