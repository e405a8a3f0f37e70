using System.Diagnostics.CodeAnalysis;

internal static class NumericHelpers
{
    /// <summary>
    /// Splits first at ten digits so that small values take the shorter chain of comparisons. Any
    /// value below 10, including zero and negatives, counts as one digit.
    /// </summary>
    public static int CountDigits(long d) { if (d < 10000000000L) { if (d < 10L) { return 1; } if (d < 100L) { return 2; } if (d < 1000L) { return 3; } if (d < 10000L) { return 4; } if (d < 100000L) { return 5; } if (d < 1000000L) { return 6; } if (d < 10000000L) { return 7; } if (d < 100000000L) { return 8; } if (d < 1000000000L) { return 9; } return 10; } if (d < 100000000000L) { return 11; } if (d < 1000000000000L) { return 12; } if (d < 10000000000000L) { return 13; } if (d < 100000000000000L) { return 14; } if (d < 1000000000000000L) { return 15; } if (d < 10000000000000000L) { return 16; } if (d < 100000000000000000L) { return 17; } if (d < 1000000000000000000L) { return 18; } return 19; }
    /// <summary>
    /// Values 0 to 9 map to '0' to '9', and 10 to 15 map to lowercase 'a' to 'f'. For example, 11
    /// gives 'b'.
    /// </summary>
    public static char ToHexDigit(int d) { if (d <= 9) { return (char)(d + '0'); } return (char)((d - 10) + 'a'); }
}
