/*
 * Debug-only counters of EMF and EMF+ record types, kept in static dictionaries in a primary and a
 * secondary set, plus counts of names grouped by a category string. Each public method is marked
 * Conditional("DEBUG"), so calls are dropped from callers compiled without the DEBUG symbol and
 * cost nothing there. The dictionaries are shared process-wide with no locking.
 */
using System.Collections.Generic;
using System.Diagnostics;

using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

internal static class RecordStatistics
{
    static private Dictionary<EmfRecordType, int> emfRecordCounts = new Dictionary<EmfRecordType, int>();
    static private Dictionary<EmfPlusRecordType, int> emfPlusRecordCounts = new Dictionary<EmfPlusRecordType, int>();
    static private Dictionary<EmfRecordType, int> secondaryEmfRecordCounts = new Dictionary<EmfRecordType, int>();
    static private Dictionary<EmfPlusRecordType, int> secondaryEmfPlusRecordCounts = new Dictionary<EmfPlusRecordType, int>();
    static private SortedDictionary<string, Dictionary<string, int>> namedCounts = new SortedDictionary<string, Dictionary<string, int>>();
    [Conditional("DEBUG")]
    public static void CountNamed(string a, string b)
    {
        // Groups by b: the inner dictionary for b is created the first time b is seen, then a is
        // counted inside it. namedCounts keeps the groups sorted by name.
        if (namedCounts.TryGetValue(b, out Dictionary<string, int> c))
        {
            Increment(c, a);
            return;
        }
        c = new Dictionary<string, int>();
        Increment(c, a);
        namedCounts[b] = c;
    }
    [Conditional("DEBUG")]
    public static void CountNamed(bool a, string b, string c)
    {
    }
    [Conditional("DEBUG")]
    public static void CountEmfRecord(EmfRecordType a)
    {
        Increment(emfRecordCounts, a);
    }
    [Conditional("DEBUG")]
    public static void CountEmfPlusRecord(EmfPlusRecordType a)
    {
        Increment(emfPlusRecordCounts, a);
    }
    [Conditional("DEBUG")]
    public static void CountEmfRecordSecondary(EmfRecordType a)
    {
        Increment(secondaryEmfRecordCounts, a);
    }
    [Conditional("DEBUG")]
    public static void CountEmfPlusRecordSecondary(EmfPlusRecordType a)
    {
        Increment(secondaryEmfPlusRecordCounts, a);
    }
    [Conditional("DEBUG")]
    public static void ResetCounts()
    {
        // namedCounts is not cleared here, so named counts carry over a reset.
        emfRecordCounts.Clear();

        emfPlusRecordCounts.Clear();
        secondaryEmfRecordCounts.Clear();
        secondaryEmfPlusRecordCounts.Clear();
    }
    [Conditional("DEBUG")]
    public static void FlushCounts()
    {
    }

    private static void Increment<TKey>(System.Collections.Generic.Dictionary<TKey, int> a, TKey b)
    {
        // A missing key starts at 1 and a present one adds one, so counting the same type three
        // times leaves 3.
        a[b] = a.TryGetValue(b, out int num) ? num + 1 : 1;
    }

    private static System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<TKey, TValue>> ToPairList<TKey, TValue>(System.Collections.Generic.Dictionary<TKey, TValue> a)
    {
        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<TKey, TValue>> list = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<TKey, TValue>>();
        // Copies the pairs into a new list in the dictionary's enumeration order.
        foreach (System.Collections.Generic.KeyValuePair<TKey, TValue> pair in a)
        {
            list.Add(pair);
        }
        return list;
    }
}
