/*
 * Turns a 1-based number into a column label in bijective base 26. Each digit is taken from a
 * character table and written right to left into a shared 32-char buffer.
 */
using System;

internal static class ColumnLabelFormatter
{
    private static readonly int AlphabetSize = 26;
    private static readonly char[] labelBuffer = new char[32];

    internal static string ToColumnLabel(int number, bool upperCase)
    {
        // Zero and negative numbers throw ArgumentOutOfRangeException.
        if (number < 1)
            throw new ArgumentOutOfRangeException(StringTable.Get(678642429), (object)number, StringTable.Get(678642378));
        var sourceIndex = 32;
        var remaining = number;
        do
        {
            // Decrementing before each division makes the digits run 1 to 26 rather than 0 to 25.
            // For 28: 27 gives quotient 1, remainder 1; then 0 gives quotient 0, remainder 0, so
            // the label is table index 0 followed by index 1.
            --remaining;
            var quotient = Math.DivRem(remaining, ColumnLabelFormatter.AlphabetSize, out var remainder);
            var ch = StringTable.Get(678642229)[remainder];
            if (!upperCase)
            {
                ColumnLabelFormatter.labelBuffer[--sourceIndex] = char.ToLowerInvariant(ch);
            }
            else
            {
                ColumnLabelFormatter.labelBuffer[--sourceIndex] = ch;
            }
            remaining = quotient;
        }
        while (remaining > 0);
        // Any int needs at most 7 base-26 digits, well inside the 32 slots.
        return new string(ColumnLabelFormatter.labelBuffer, sourceIndex, 32 - sourceIndex);
    }
}
