/*
 * Small numeric helpers: a digit counter for long values and a formatter for a single hex digit.
 */
using System.Diagnostics.CodeAnalysis;

internal static class NumericHelpers
{
    /// <summary>
    /// Splits at 10^10 first, so no more than ten comparisons run. For example, 12345 fails the
    /// checks up to under 10000, passes under 100000, and returns 5. The maximum long, which has 19
    /// digits, falls through to the last return.
    /// </summary>
    public static int CountDigits(long value) { if (value < 10000000000L) { if (value < 10L) { return 1; } if (value < 100L) { return 2; } if (value < 1000L) { return 3; } if (value < 10000L) { return 4; } if (value < 100000L) { return 5; } if (value < 1000000L) { return 6; } if (value < 10000000L) { return 7; } if (value < 100000000L) { return 8; } if (value < 1000000000L) { return 9; } return 10; } if (value < 100000000000L) { return 11; } if (value < 1000000000000L) { return 12; } if (value < 10000000000000L) { return 13; } if (value < 100000000000000L) { return 14; } if (value < 1000000000000000L) { return 15; } if (value < 10000000000000000L) { return 16; } if (value < 100000000000000000L) { return 17; } if (value < 1000000000000000000L) { return 18; } return 19; }
    /// <summary>
    /// Maps 0 to 9 onto '0' to '9' and 10 upward onto lowercase letters; for example, 11 gives 'b'.
    /// </summary>
    public static char ToHexDigit(int value) { if (value <= 9) { return (char)(value + '0'); } return (char)((value - 10) + 'a'); }
}
