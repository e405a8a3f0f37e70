/*
 * Static helpers that read a ColorPalette3 through GetCount, GetValue or an index iterator: a size
 * threshold test, counting of distinct values and element-wise equality.
 */
using System;
using System.Collections.Generic;

[MarkerAttribute2]
internal static partial class IfdHelpers {
    /// <summary>
    /// Returns true when 2 to the exponent is at most the count, for example exponent 3 with 8
    /// values; a null palette makes the lifted comparison false.
    /// </summary>
    [MarkerAttribute2]
    public static bool ExceedsPowerOfTwo(ColorPalette3 palette, int exponent) {
        return Math.Pow(2d, exponent) <= palette?.GetCount();
    }

    [MarkerAttribute2]
    public static int CountValues(ColorPalette3 palette) {
        return CountByValue(palette).Count;
    }

    /// <summary>
    /// Tallies how often each value yielded by EnumerateValues occurs, with the capacity preset to
    /// the palette count; CountValues returns the number of keys.
    /// </summary>
    [MarkerAttribute2]
    public static IDictionary<int, int> CountByValue(ColorPalette3 palette) {
        Dictionary<int, int> counts = new Dictionary<int, int>(palette.GetCount());
        foreach (int value in EnumerateValues(palette)) {
            int count;
            if (counts.TryGetValue(value, out count)) {
                counts[value] = count + 1;
            } else {
                counts[value] = 1;
            }
        }
        return counts;
    }

    [MarkerAttribute2]
    public static IEnumerable<int> EnumerateValues(ColorPalette3 palette) {
        return new IndexRangeIterator(-2) {
            Source = palette
        };
    }

    [MarkerAttribute2]
    public static bool AreEqual(ColorPalette3 first, ColorPalette3 second) {
        // Two references to the same object, or two nulls, are equal, and one null or differing
        // counts is unequal; otherwise values are compared by index until the first mismatch, so
        // two empty palettes are equal.
        bool equal = ReferenceEquals(first, second);
        if (equal) {
            return true;
        }
        int count = (first != null) ? first.GetCount() : 0;
        if (first == null || second == null || count != ((second != null) ? second.GetCount() : 0)) {
            return false;
        }
        equal = true;
        for (int index = 0; index < count; index++) {
            equal = first.GetValue(index) == second.GetValue(index);
            if (!equal) {
                break;
            }
        }
        return equal;
    }
}
