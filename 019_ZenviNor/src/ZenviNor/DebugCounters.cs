/*
 * Keeps running tallies in static dictionaries: per-handler and per-layer counts and totals, plus
 * counts of names grouped by category. Every public method carries Conditional("DEBUG"), so the
 * compiler drops calls to them unless DEBUG is defined where they are called, and all callers
 * share the same state.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace ZenviNor;

internal static class DebugCounters
{
	private static Dictionary<HandlerKey, int> handlerCounts = new Dictionary<HandlerKey, int>();

	private static Dictionary<CadLayerInfo, int> layerCounts = new Dictionary<CadLayerInfo, int>();

	private static Dictionary<HandlerKey, int> handlerTotals = new Dictionary<HandlerKey, int>();

	private static Dictionary<CadLayerInfo, int> layerTotals = new Dictionary<CadLayerInfo, int>();

	/// <summary>
	/// Outer keys are categories kept sorted by the default string comparer; each inner dictionary
	/// maps a name to its count.
	/// </summary>
	private static SortedDictionary<string, Dictionary<string, int>> categoryCounts = new SortedDictionary<string, Dictionary<string, int>>();

	[Conditional("DEBUG")]
	public static void CountByCategory(string name, string category)
	{
		// An existing category is counted in place; a new one gets an inner dictionary that is
		// counted before it is stored, so a stored category never has an empty table.
		if (categoryCounts.TryGetValue(category, out var value))
		{
			Increment(value, name);
			return;
		}
		value = new Dictionary<string, int>();
		Increment(value, name);
		categoryCounts[category] = value;
	}

	[Conditional("DEBUG")]
	public static void CountByCategory(bool condition, string name, string category)
	{
	}

	[Conditional("DEBUG")]
	public static void CountYrf(HandlerKey key)
	{
		Increment(handlerCounts, key);
	}

	[Conditional("DEBUG")]
	public static void CountPml(CadLayerInfo layer)
	{
		Increment(layerCounts, layer);
	}

	[Conditional("DEBUG")]
	public static void CountYrfTotal(HandlerKey key)
	{
		Increment(handlerTotals, key);
	}

	[Conditional("DEBUG")]
	public static void CountPmlTotal(CadLayerInfo layer)
	{
		Increment(layerTotals, layer);
	}

	[Conditional("DEBUG")]
	public static void ResetCounts()
	{
		// Only the four handler and layer tables are cleared; category counts survive a reset.
		handlerCounts.Clear();
		layerCounts.Clear();
		handlerTotals.Clear();
		layerTotals.Clear();
	}

	[Conditional("DEBUG")]
	public static void Flush()
	{
	}

	private static void Increment<TKey>(Dictionary<TKey, int> counts, TKey key)
	{
		// A missing key starts at 1 and a present key goes up by one, so three calls with the same
		// key leave 3.
		counts[key] = ((!counts.TryGetValue(key, out var count)) ? 1 : (count + 1));
	}

	private static List<KeyValuePair<TKey, TValue>> ToList<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
	{
		List<KeyValuePair<TKey, TValue>> list = new List<KeyValuePair<TKey, TValue>>();
		foreach (KeyValuePair<TKey, TValue> item in dictionary)
		{
			list.Add(item);
		}
		return list;
	}
}
