/*
 * Splits a number into digits and writes each, from last list entry to first, as the character at
 * that index of a lookup string.
 */
using System.Collections.Generic;
using System.Text;

internal static class SymbolEncoder
{
    internal static string ToSymbolString(long value)
    {
        List<int> digits = DigitGrouping.ToDigits(value, 1);
        StringBuilder stringBuilder = new StringBuilder();
        for (int i = digits.Count - 1; i >= 0; i--)
        {
            int digit = digits[i];
            stringBuilder.Append((StringTable2.Lookup(-2076949334))[digit]);
        }
        return stringBuilder.ToString();
    }
}
