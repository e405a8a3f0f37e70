/*
 * Counts occurrences in debug builds: handler keys, layer infos, references to each, and string
 * keys grouped by category. Every public method carries Conditional("DEBUG"), so in other builds
 * the compiler drops the calls at the call site and these shared static dictionaries stay empty.
 * All counting goes through Increment, which starts a new key at 1 and adds 1 on each repeat.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal static class DebugStatistics {
    private static Dictionary<HandlerKey, int> typeCounts = new Dictionary<HandlerKey, int>();

    private static Dictionary<CadLayerInfo, int> nameCounts = new Dictionary<CadLayerInfo, int>();

    private static Dictionary<HandlerKey, int> typeReferenceCounts = new Dictionary<HandlerKey, int>();

    private static Dictionary<CadLayerInfo, int> nameReferenceCounts = new Dictionary<CadLayerInfo, int>();

    /// <summary>
    /// Categories are kept sorted by the default string comparer, and each maps to its own
    /// key-to-count dictionary.
    /// </summary>
    private static SortedDictionary<string, Dictionary<string, int>> categoryCounts = new SortedDictionary<string, Dictionary<string, int>>();

    [Conditional("DEBUG")]
    public static void Count(string key, string category) {
        // For an existing category the inner dictionary is updated in place, with no reassignment.
        // For a new category it is built, the first key is counted as 1, and then it is stored.
        // Example: Count("a", "x") twice leaves categoryCounts["x"]["a"] at 2.
        if (categoryCounts.TryGetValue(category, out var value)) {
            Increment(value, key);
            return;
        }
        value = new Dictionary<string, int>();
        Increment(value, key);
        categoryCounts[category] = value;
    }

    [Conditional("DEBUG")]
    public static void Count(bool passed, string methodName, string k) {
    }

    private static void Increment<TKey>(Dictionary<TKey, int> counts, TKey key) {
        // Example: an absent key is stored as 1; a key at 3 becomes 4.
        counts[key] = (counts.TryGetValue(key, out var value) ? (value + 1) : 1);
    }

    /// <summary>
    /// Copies the pairs in the dictionary's enumeration order into a new list, so later changes to
    /// the source do not show in the result.
    /// </summary>
    private static List<KeyValuePair<TKey, TValue>> ToList<TKey, TValue>(Dictionary<TKey, TValue> source) {
        List<KeyValuePair<TKey, TValue>> list = new List<KeyValuePair<TKey, TValue>>();
        foreach (KeyValuePair<TKey, TValue> item in source) {
            list.Add(item);
        }
        return list;
    }

    [Conditional("DEBUG")]
    public static void TrackTypeReference(HandlerKey key) {
        Increment(typeReferenceCounts, key);
    }

    [Conditional("DEBUG")]
    public static void TrackType(HandlerKey key) {
        Increment(typeCounts, key);
    }

    [Conditional("DEBUG")]
    public static void TrackName(CadLayerInfo layer) {
        Increment(nameCounts, layer);
    }

    [Conditional("DEBUG")]
    public static void TrackNameReference(CadLayerInfo layer) {
        Increment(nameReferenceCounts, layer);
    }
}
