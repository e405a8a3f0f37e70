/*
 * Argument checks that throw ArgumentNullException for null, and ArgumentException for an empty
 * string, dictionary or list. Every empty case builds its message from the same format.
 */
using System;
using System.Collections.Generic;

internal static class Guard
{
    public static void ThrowIfNull(object value, string paramName)
    {
        if (value == null)
            throw new ArgumentNullException(paramName);
    }

    public static void ThrowIfNullOrEmpty(string value, string paramName)
    {
        if (value == null)
            throw new ArgumentNullException(paramName);
        // Only a zero-length string counts as empty; a string of whitespace passes.
        if (value == string.Empty)
            throw new ArgumentException(string.Format(StringTable.Get(678437029), (object)paramName), paramName);
    }

    public static void ThrowIfDictionaryEmpty<TKey, TValue>(IDictionary<TKey, TValue> dictionary, string paramName)
    {
        // Null is tested before Count, so a null dictionary gets ArgumentNullException rather than
        // a NullReferenceException.
        if (dictionary == null)
            throw new ArgumentNullException(paramName);
        if (dictionary.Count == 0)
            throw new ArgumentException(string.Format(StringTable.Get(678437029), (object)paramName), paramName);
    }

    public static void ThrowIfListEmpty<T>(IList<T> list, string paramName)
    {
        if (list == null)
            throw new ArgumentNullException(paramName);
        if (list.Count == 0)
            throw new ArgumentException(string.Format(StringTable.Get(678437029), (object)paramName), paramName);
    }
}
