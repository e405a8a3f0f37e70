/*
 * Helpers over non-generic dictionaries: filling one or two maps from a flat key/value array,
 * lookups that fall back or throw, and a bit-flag test.
 */
using System;
using System.Collections;

internal static class CollectionHelper
{
    public static void AddPairs(object[] pairs, IDictionary forward, IDictionary reverse)
    {
        // The array is read as key, value, key, value; an odd last element is dropped, so 5 items
        // give 2 pairs.
        int num = pairs.Length / 2;
        for (int i = 0; i < num; i++)
        {
            forward.Add(pairs[i * 2], pairs[i * 2 + 1]);
            if (reverse != null)
            {
                reverse.Add(pairs[i * 2 + 1], pairs[i * 2]);
            }
        }
    }

    public static object GetValueOrFallback(IDictionary map, object key, object fallback)
    {
        if (key != null)
        {
            object obj = map[key];
            if (obj != null)
            {
                return obj;
            }
        }

        // A stored null counts as missing and falls through to the fallback.
        if (fallback != null)
        {
            return fallback;
        }

        throw new InvalidOperationException($"No mapping for {key}");
    }

    public static object GetValue(IDictionary map, object key)
    {
        return GetValueOrFallback(map, key, null);
    }

    public static object GetValueOrNull(IDictionary map, object key)
    {
        if (key == null)
        {
            return null;
        }

        return map[key];
    }

    public static bool HasFlag(int value, int flag)
    {
        // A flag of 0 always yields true.
        return (value & flag) == flag;
    }
}
