/*
 * Turns a positive integer into a footnote mark by cycling through four symbols (*, †, ‡, §) and
 * repeating the symbol once more on each pass through the cycle.
 */
using System;

internal static class ChicagoNumerals
{
    internal static string ToChicagoNumeral(int number)
    {
        if (number < 1)
            throw new ArgumentOutOfRangeException(nameof(number));
        if (number == 1)
            return '*'.ToString();
        if (number == 2)
            return '†'.ToString();
        if (number == 3)
            return '‡'.ToString();
        if (number == 4)
            return '§'.ToString();
        // Past 4, the remainder picks the symbol and the length is the quotient plus one when the
        // remainder is nonzero, so 5 gives "**" (1 r 1), 8 gives "§§" (2 r 0) and 10 gives "†††"
        // (2 r 2).
        int quotient = Math.DivRem(number, 4, out int remainder);
        char ch;
        switch (remainder) {
            case 0:
                ch = '§';
                break;
            case 1:
                ch = '*';
                break;
            case 2:
                ch = '†';
                break;
            case 3:
                ch = '‡';
                break;
            default:
                throw new InvalidOperationException(string.Format("Internal error - unpredictable processing of the Chicago Manual numerals: number = {0}; quotient = {1}; remainder = {2}", (object)number, (object)quotient, (object)remainder));
        }
        int length = quotient;
        if (remainder > 0)
            ++length;
        return new string(ch, length);
    }
}
