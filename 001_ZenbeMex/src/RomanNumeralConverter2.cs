/*
 * Converts a number to Roman numerals by splitting it into decimal digits and mapping each nonzero
 * digit through a table for its column, from the highest column down.
 */
using System;
using System.Text;

/// <summary>
/// Converts an integer into its Roman numeral representation.
/// </summary>
internal static class RomanNumeralConverter2
{
    internal static string ToRoman(long value)
    {
        // Values above 9999 wrap by repeated subtraction of 9999, so 10000 becomes 1.
        while (value > 9999)
            value -= 9999;

        // Zero and negative values give an empty string.
        if (value < 1)
            return string.Empty;

        var digits = DigitGrouping.agmf(value, 1);

        var roman = new StringBuilder();

        for (var i = digits.Count - 1; i >= 0; --i)
        {
            var digit = digits[i];
            if (digit > 0)
                roman.Append(FormatDigit(digit, i));
        }

        return roman.ToString();
    }

    private static string FormatDigit(int digit, int col)
    {
        switch (col)
        {
            case 3:
                // Thousands column: a fixed prefix followed by the units form of the same digit.
                return StringTable2.Lookup(-2076897292) + FormatDigit(digit, 0);

            case 2:
                return StringTable2.Lookup(-2076924355)[digit - 1].ToString();

            case 1:
                return StringTable2.Lookup(-2076924380)[digit - 1].ToString();

            case 0:
                return digit == 6
                           ? StringTable2.Lookup(-2076924310)
                           : StringTable2.Lookup(-2076924349)[digit - 1].ToString();

            default:
                throw new ArgumentOutOfRangeException(string.Format(StringTable2.Lookup(-2076924313), col));
        }
    }
}
