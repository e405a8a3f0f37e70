using System;
using System.Collections.Generic;

/// @x Helper methods for lists and strings.
internal static class ListUtilities
{
    /// @x Sorts the item of a list in an ascending order.
    public static void InsertionSort<T>(IList<T> keys, Comparison<T> critere)
    {
        Guard.ThrowIfNull(keys, StringTable.Lookup(678437208));

        var count = keys.Count;
        for (var i = 1; i < count; i++)
        {
            var current = keys[i];

            var j = i - 1;
            // The strict '>' keeps equal items in their original order, and the worst case is
            // quadratic.
            for (; j >= 0 && critere(keys[j], current) > 0; j--)
                keys[j + 1] = keys[j];

            keys[j + 1] = current;
        }
    }

    public static bool IsNullOrEmptyText(string value)
    {
        if (value == null || value == StringTable.Lookup(678437205))
            return true;
        return false;
    }

    public static string GetSuffixKey(string value)
    {
        if (value == null) return null;

        var charsToWatchCount = Math.Min(6, value.Length);
        var startIndex = value.Length - charsToWatchCount;
        // This takes the last six characters, or the whole value when it is shorter than six.
        return StringTable.Lookup(678437037) + value.Substring(startIndex, charsToWatchCount);
    }
}
