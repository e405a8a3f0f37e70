/*
 * Helpers for non-generic dictionaries: building forward and reverse maps from a flat pair array,
 * lookups that either fail or return null, and a test that every mask bit is set.
 */
using System;
using System.Collections;

internal static class DictionaryUtils
{
    public static void FillDictionaries(object[] visTableInfo, IDictionary dictionary, IDictionary reversein)
    {
        // Elements pair up as the key at an even index and the value at the next odd index; an odd
        // trailing element is ignored, and Add throws on a duplicate key in either map.
        for (int i = 0; i < visTableInfo.Length / 2; i++)
        {
            dictionary.Add(visTableInfo[i * 2], visTableInfo[i * 2 + 1]);

            if (reversein != null)
            {
                reversein.Add(visTableInfo[i * 2 + 1], visTableInfo[i * 2]);
            }
        }
    }

    public static object GetRequiredValue(IDictionary dict, object key, object defaultValue)
    {
        if (key != null)
        {
            object value = dict[key];

            if (value != null)
            {
                return value;
            }
        }

        // A null key, a missing key or a stored null all fall back to the default; the exception
        // is thrown only when that default is null too.
        if (defaultValue != null)
        {
            return defaultValue;
        }

        throw new InvalidOperationException(string.Format(StringTable.Get(2013455271), key));
    }

    public static object GetValueOrFail(IDictionary dict, object key)
    {
        return DictionaryUtils.GetRequiredValue(dict, key, null);
    }
    /// <summary>
    /// Get the item from the IDictionary.
    /// </summary>
    public static object GetValueOrNull(IDictionary dict, object key)
    {
        if (key == null)
        {
            return null;
        }

        return dict[key];
    }

    public static bool HasFlagBits(int bits, int mask)
    {
        return (bits & mask) == mask;
    }
}
