/*
 * Helpers for non-generic dictionaries: bulk insertion from a flat array, lookups that treat a
 * null key or a null stored value as absent, and a bit-flag test.
 */
using System;
using System.Collections;

internal static class DictionaryHelper
{
    public static void AddPairs(object[] pairs, IDictionary forward, IDictionary reverse)
    {
        // pairs holds key, value, key, value and so on; an odd trailing element is ignored, so
        // length 5 gives 2 pairs. A null reverse skips building the inverse map.
        for (int count = pairs.Length / 2, index = 0; index < count; index++)
        {
            forward.Add(pairs[index * 2], pairs[index * 2 + 1]);
            if (reverse != null)
            {
                reverse.Add(pairs[index * 2 + 1], pairs[index * 2]);
            }
        }
    }

    public static object GetValueOrDefault(IDictionary dictionary, object key, object defaultValue)
    {
        if (key != null)
        {
            object value = dictionary[key];
            if (value != null)
            {
                return value;
            }
        }
        if (defaultValue != null)
        {
            return defaultValue;
        }
        // Reached when the key is null or the lookup yields null, and no default was supplied.
        throw new InvalidOperationException(string.Format(StringTable.DecodeString(2109587314), key));
    }

    public static object GetValue(IDictionary dictionary, object key)
    {
        return GetValueOrDefault(dictionary, key, null);
    }

    public static object GetValueOrNull(IDictionary dictionary, object key)
    {
        if (key == null)
        {
            return null;
        }
        return dictionary[key];
    }

    public static bool HasFlag(int value, int flag)
    {
        // True only when every bit of flag is set in value, so a flag of 0 is always true.
        return ((value & flag) == flag);
    }
}
