using System.Collections.Generic;

/// <summary>
/// Provides various extensions to internal infrastructure.
/// </summary>
internal static class DictionaryExtensions
{
    /// <summary>
    /// Returns the caller's default for a missing key, without adding it to the dictionary.
    /// </summary>
    public static TValue GetOrDefault<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> source, TKey key, TValue defaultValue)
    {
        if (source.TryGetValue(key, out TValue value))
            return value;

        return defaultValue;
    }
}
