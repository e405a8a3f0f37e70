/*
 * Adds lookups that return a fallback instead of throwing when a key is missing, with overloads
 * for IDictionary, SortedList and ItemMap. GetValueOrNull returns null, which is why it needs a
 * reference-type value. GetValueOr returns a fallback supplied by the caller.
 */
using System.Collections.Generic;

internal static class DictionaryExtensions2
{
    public static TValue GetValueOrNull<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : class
    {
        if (dictionary.TryGetValue(key, out var value))
        {
            return value;
        }

        return null;
    }

    public static TValue GetValueOrNull<TKey, TValue>(this SortedList<TKey, TValue> dictionary, TKey key) where TValue : class
    {
        if (dictionary.TryGetValue(key, out var value))
        {
            return value;
        }

        return null;
    }

    public static TValue GetValueOrNull<TValue>(this ItemMap<TValue> dictionary, string key) where TValue : class
    {
        if (dictionary.TryGetValue(key, out var value))
        {
            return value;
        }

        return null;
    }

    /// <summary>
    /// A stored value is returned even when it is null or equal to defaultValue. The result alone
    /// therefore does not show whether the key was present.
    /// </summary>
    public static TValue GetValueOr<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
    {
        if (dictionary.TryGetValue(key, out var value))
        {
            return value;
        }

        return defaultValue;
    }

    public static TValue GetValueOr<TKey, TValue>(this SortedList<TKey, TValue> dictionary, TKey key, TValue defaultValue)
    {
        if (dictionary.TryGetValue(key, out var value))
        {
            return value;
        }

        return defaultValue;
    }

    public static TValue GetValueOr<TValue>(this ItemMap<TValue> dictionary, string key, TValue defaultValue)
    {
        if (dictionary.TryGetValue(key, out var value))
        {
            return value;
        }

        return defaultValue;
    }
}
