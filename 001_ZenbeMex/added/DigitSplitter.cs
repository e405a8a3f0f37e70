using System.Collections.Generic;

/// <summary>
/// Splits a number into groups of decimal digits.
/// </summary>
internal static class DigitSplitter
{
    /// <summary>
    /// The groups of digitsPerGroup decimal digits of a non-negative value, least significant group
    /// first; zero gives one group, 0.
    /// </summary>
    internal static List<int> Split(long value, int digitsPerGroup)
    {
        long radix = 1;
        for (int i = 0; i < digitsPerGroup; i++)
            radix *= 10;
        List<int> groups = new List<int>();
        do
        {
            groups.Add((int)(value % radix));
            value /= radix;
        }
        while (value > 0);
        return groups;
    }
}
