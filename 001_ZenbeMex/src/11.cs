/*
 * Provides a character-escaping matcher with two shared instances, plus sequence helpers and a
 * list wrapper. StringEscapeMatcher forwards its matching and counting overrides to its kqf
 * matcher, which is built from a rule set in the static constructor. Its nested EscapeTable fills
 * a lookup of control characters and can also include the double quote. EnumerableExtensions
 * groups, splits and pairs sequences into fully built lists rather than lazy sequences.
 * KqlCollection is a thin IList wrapper over a private List.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class StringEscapeMatcher : wov
{
	private sealed class EscapeTable : SequenceScanner
	{
		/// <summary>
		/// Instances shared by every caller: Unquoted leaves the double quote out of the table,
		/// while Quoted also maps it.
		/// </summary>
		internal static readonly EscapeTable Unquoted;

		internal static readonly EscapeTable Quoted;

		private readonly InlineBufferHolder escapes;

		static EscapeTable()
		{
			Unquoted = new EscapeTable(false);
			Quoted = new EscapeTable(true);
		}

		private EscapeTable(bool escapeQuotes)
		{
			// Each entry pairs a character with the numeric code handed to djzk; only the
			// constructor flag adds the double-quote entry.
			escapes.djzk('\b', 98);
			escapes.djzk('\t', 116);
			escapes.djzk('\n', 110);
			escapes.djzk('\f', 102);
			escapes.djzk('\r', 114);
			escapes.djzk('\\', 92);
			if (escapeQuotes)
			{
				escapes.djzk('"', 34);
			}
		}
	}

	private readonly kqf matcher;

	internal static readonly StringEscapeMatcher Standard;

	internal static readonly StringEscapeMatcher Extended;

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetKind()
	{
		return 6;
	}

	private protected override uof MatchBytes(ItemList<char> source, SpanView<char> destination, out int consumed, out int written, bool isFinal)
	{
		return matcher.clgt(source, destination, out consumed, out written, isFinal);
	}

	private protected override uof MatchBytes(ItemList<byte> source, SpanView<byte> destination, out int consumed, out int written, bool isFinal)
	{
		return matcher.clgt(source, destination, out consumed, out written, isFinal);
	}

	private protected override int CountBytes(ItemList<char> source)
	{
		return matcher.clgt(source);
	}

	public unsafe override int CountCharsUnsafe(char* text, int length)
	{
		return matcher.clgt(text, length);
	}

	public override int CountBytes(ItemList<byte> source)
	{
		return matcher.clgt(source);
	}

	public unsafe override bool MatchRunesUnsafe(int start, char* text, int length, out int consumed)
	{
		return matcher.clgt(start, text, length, out consumed);
	}

	/// <summary>
	/// A code point needs escaping exactly when the matcher's test on it fails, hence the negation.
	/// </summary>
	public override bool IsEscapeNeeded(int codePoint)
	{
		return !matcher.clgt(new fhm(codePoint));
	}

	internal StringEscapeMatcher(rrz rules)
		: this(rules, false)
	{
	}

	/// <summary>
	/// Standard and Extended differ in the apj rule taken from ost and in the flag passed to the
	/// two-argument constructor.
	/// </summary>
	static StringEscapeMatcher()
	{
		Standard = new StringEscapeMatcher(new rrz(new apj[] { ost.dfrq() }));
		Extended = new StringEscapeMatcher(new rrz(new apj[] { ost.dfrp() }), true);
	}
}
internal static class EnumerableExtensions
{
	/// <summary>
	/// Groups consecutive items by comparing each item with the first item of the current group,
	/// not with its neighbour. Example with (a, b) =&gt; b - a &lt; 2 on 1, 2, 5, 6: 2 joins 1, 5
	/// starts a new group, and 6 joins 5, giving [1, 2] and [5, 6]. An empty source gives no
	/// groups.
	/// </summary>
	public static IEnumerable<IEnumerable<T>> SplitWhen<T>(this IEnumerable<T> source, Func<T, T, bool> func)
	{
		List<IEnumerable<T>> groups = new List<IEnumerable<T>>();
		List<T> group = new List<T>();
		foreach (T item in source)
		{
			if (CollectionHelpers.HasItems(group) && !func(group.First(), item))
			{
				groups.Add(group);
				group = new List<T> { item };
			}
			else
			{
				group.Add(item);
			}
		}
		if (CollectionHelpers.HasItems(group))
		{
			groups.Add(group);
		}
		return groups;
	}

	/// <summary>
	/// Markers are cumulative inclusive end indexes. Example: five items with markers 1 and 3 take
	/// 2 items, then 3 + 1 - 2 = 2 items, and the last item forms a trailing group. Splitting stops
	/// once the source runs out, and a marker not above the previous one yields an empty group.
	/// </summary>
	public static IEnumerable<IReadOnlyCollection<T>> SplitBySizes<T>(this IReadOnlyCollection<T> source, IEnumerable<int> markers)
	{
		List<IReadOnlyCollection<T>> list = new List<IReadOnlyCollection<T>>();
		int num = 0;
		foreach (int marker in markers)
		{
			if (!System.Linq.Enumerable.Any(source))
			{
				break;
			}
			int num2 = marker + 1 - num;
			List<T> list2 = System.Linq.Enumerable.Take(source, num2).ToList();
			list.Add(list2);
			source = System.Linq.Enumerable.Skip(source, num2).ToList();
			num += num2;
		}
		if (source.Any())
		{
			list.Add(source);
		}
		return list;
	}

	/// <summary>
	/// Returns every ordered pair (earlier, later) by position for which func holds, so three items
	/// test (1st, 2nd), (1st, 3rd) and (2nd, 3rd). Each outer step copies the remaining tail, so
	/// the cost grows quadratically.
	/// </summary>
	public static IEnumerable<Tuple<T, T>> PairwiseWhere<T>(this IReadOnlyCollection<T> source, Func<T, T, bool> func)
	{
		List<Tuple<T, T>> list = new List<Tuple<T, T>>();
		IReadOnlyCollection<T> readOnlyCollection = source;
		foreach (T item in source)
		{
			// Dropping one element per outer step keeps the inner loop on the items after item.
			readOnlyCollection = readOnlyCollection.Skip(1).ToList();
			foreach (T item2 in readOnlyCollection)
			{
				if (func(item, item2))
				{
					Tuple<T, T> item3 = Tuple.Create(item, item2);
					list.Add(item3);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// An index at or past the value of bfbq yields default(T) instead of indexing; any other index
	/// goes straight to the list.
	/// </summary>
	public static T ElementOrDefault<T>(this ItemList<T> source, int index)
	{
		if (index >= source.bfbq())
		{
			return default(T);
		}
		return source[index];
	}

	public static Dictionary<int, TValue> ToIntDictionary<TValue>(this IndexedList<TValue> source) where TValue : class
	{
		Dictionary<int, TValue> dictionary = new Dictionary<int, TValue>();
		IndexedList<TValue>.abp enumerator = source.abef();
		while (enumerator.abew())
		{
			// The indexer overwrites, so when a key repeats, the last value seen wins.
			dictionary[enumerator.abfa()] = enumerator.abfb();
		}
		return dictionary;
	}
}
internal sealed class KqlCollection : IComponent, IList<kql>, ICollection<kql>, IEnumerable<kql>, IEnumerable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly List<kql> items = new List<kql>();

	public int Count => items.Count;

	public bool IsReadOnly => false;

	public kql this[int index]
	{
		get
		{
			return items[index];
		}
		set
		{
			items[index] = value;
		}
	}

	public void Clear()
	{
		items.Clear();
	}

	public bool Contains(kql item)
	{
		return items.Contains(item);
	}

	public void CopyTo(kql[] array, int arrayIndex)
	{
		items.CopyTo(array, arrayIndex);
	}

	public bool Remove(kql item)
	{
		return items.Remove(item);
	}

	public IEnumerator<kql> GetEnumerator()
	{
		return items.GetEnumerator();
	}

	/// <summary>
	/// Add is an explicit interface member and can only be reached through ICollection&lt;kql&gt;.
	/// </summary>
	void ICollection<kql>.Add(kql item)
	{
		items.Add(item);
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public int IndexOf(kql item)
	{
		return items.IndexOf(item);
	}

	public void Insert(int index, kql item)
	{
		items.Insert(index, item);
	}

	public void RemoveAt(int index)
	{
		items.RemoveAt(index);
	}
}
