/*
 * Keeps process-wide, in-memory counts of EMF and EMF+ record types, with seen and used records
 * counted separately, plus string ids counted per named group in key order. Every public method
 * carries Conditional("DEBUG"), so calls are dropped from code built without DEBUG and the
 * counters stay empty there.
 */
using System.Collections.Generic;
using System.Diagnostics;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

static internal class DebugRecordCounter
{
	private static Dictionary<EmfRecordType, int> emfUsageCounters = new Dictionary<EmfRecordType, int>();
	private static Dictionary<EmfPlusRecordType, int> emfPlusUsageCounters = new Dictionary<EmfPlusRecordType, int>();
	private static Dictionary<EmfRecordType, int> emfSeenCounters = new Dictionary<EmfRecordType, int>();
	private static Dictionary<EmfPlusRecordType, int> emfPlusSeenCounters = new Dictionary<EmfPlusRecordType, int>();
	private static SortedDictionary<string, Dictionary<string, int>> groupCounters = new SortedDictionary<string, Dictionary<string, int>>();
	[Conditional("DEBUG")]
	public static void CountTrace(string id, string group)
	{
		Dictionary<string, int> counters;
		// A group's dictionary is created with its first id, so a group appears only once it holds
		// at least one count.
		if (groupCounters.TryGetValue(group, out counters))
		{
			Increment(counters, id);
		}
		else
		{
			counters = new Dictionary<string, int>();
			Increment(counters, id);
			groupCounters[group] = counters;
		}
	}
	[Conditional("DEBUG")]
	public static void CountTrace(bool request, string group, string id)
	{
	}
	[Conditional("DEBUG")]
	public static void CountEmfRecordSeen(EmfRecordType emfRecordType)
	{
		Increment(emfSeenCounters, emfRecordType);
	}
	[Conditional("DEBUG")]
	public static void CountEmfRecordUsage(EmfRecordType emfRecordType)
	{
		Increment(emfUsageCounters, emfRecordType);
	}
	[Conditional("DEBUG")]
	public static void CountEmfPlusRecordUsage(EmfPlusRecordType emfPlusRecordType)
	{
		Increment(emfPlusUsageCounters, emfPlusRecordType);
	}
	[Conditional("DEBUG")]
	public static void CountEmfPlusRecordSeen(EmfPlusRecordType emfPlusRecordType)
	{
		Increment(emfPlusSeenCounters, emfPlusRecordType);
	}
	private static void Increment<TKey>(Dictionary<TKey, int> counters, TKey key)
	{
		int c;
		// Stores 1 for a key not yet present and the previous count plus one otherwise; for
		// example, a key at 3 becomes 4.
		counters[key] = counters.TryGetValue(key, out c) ? ++c : 1;
	}
	
	private static List<KeyValuePair<TKey, TValue>> ToPairList<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
	{
		var result = new List<KeyValuePair<TKey, TValue>>();
		foreach (var pair in dictionary) result.Add(pair);
		return result;
	}
}
