/*
 * Computes checks over ColorTable entries read through R0iFd() and R0iFv(): a power-of-two
 * threshold test, a tally of how often each entry occurs, and
 * element-by-element equality.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal static class SequenceUtils
{
    public static bool CountReachesPowerOfTwo(ColorTable table, int exponent)
    {
        // A null table gives a null left side, and a lifted comparison with null is false, so the
        // method returns false instead of throwing.
        return (double?)table?.R0iFd() >= Math.Pow(2, exponent);
    }

    public static int CountDistinct(ColorTable table)
    {
        return CountOccurrences(table).Count;
    }

    public static IDictionary<int, int> CountOccurrences(ColorTable table)
    {
        // R0iFd() only sets the starting capacity. The keys are the entries from EnumerateValues,
        // so CountDistinct counts distinct entries.
        var counts = new Dictionary<int, int>(table.R0iFd());

        foreach (int value in EnumerateValues(table))
        {
            if (counts.TryGetValue(value, out int count))
                counts[value] = count + 1;
            else
                counts[value] = 1;
        }

        return counts;
    }

    public static IEnumerable<int> EnumerateValues(ColorTable table)
    {
        for (int index = 0; index < table.R0iFd(); index++)
            yield return table.R0iFv(index);
    }

    public static bool SequenceEquals(ColorTable first, ColorTable second)
    {
        // Two null references count as equal here. Exactly one null returns false below.
        if (ReferenceEquals(first, second))
            return true;

        int count = first is null ? 0 : first.R0iFd();

        if (first is null || second is null || count != (second is null ? 0 : second.R0iFd()))
            return false;

        bool equal = true;

        for (int index = 0; index < count; index++)
        {
            equal = first.R0iFv(index) == second.R0iFv(index);

            if (!equal)
                break;
        }

        return equal;
    }
}
