/*
 * Creates empty string-keyed dictionaries that compare keys ordinally and ignore case, so "Key"
 * and "KEY" are the same entry.
 */
using System;
using System.Collections.Generic;

internal static class DictionaryFactory
{
    public static Dictionary<string, TValue> CreateCaseInsensitiveDictionary<TValue>()
    {
        return new Dictionary<string, TValue>(StringComparer.OrdinalIgnoreCase);
    }
}
