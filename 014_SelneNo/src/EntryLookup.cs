/*
 * Indexes groups of values by each group's own key, using the comparer given at construction.
 * Groups are added whole, then read back by key, enumerated, or projected with Select, which
 * passes each key and its group.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class EntryLookup<T0, T1> : IKeyedCollection<T0, T1>, IEnumerable<EntryGroup<T0, T1>>, IEnumerable
{
	internal EntryLookup(IEqualityComparer<T0> comparer)
	{
		this.entries = new Dictionary<T0, EntryGroup<T0, T1>>(comparer);
	}

	internal void AddEntry(EntryGroup<T0, T1> group)
	{
		// Dictionary.Add throws when an equal key is already present, so each key holds exactly
		// one group.
		this.entries.Add(group.GetKey(), group);
	}

	internal IEnumerable<T1> GetValues(T0 key)
	{
		EntryGroup<T0, T1> result;
		if (!this.entries.TryGetValue(key, out result))
		{
			// A missing key gives null, not an empty sequence.
			return null;
		}
		return result;
	}

	public int GetCount()
	{
		return this.entries.Count;
	}

	public bool ContainsKey(T0 key)
	{
		return this.entries.ContainsKey(key);
	}

	public IEnumerable<TResult> Select<TResult>(Combiner2<T0, IEnumerable<T1>, TResult> selector)
	{
		// Because this method is an iterator, this check runs when enumeration starts, not at the
		// call.
		if (selector == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1523325546));
		}
		foreach (KeyValuePair<T0, EntryGroup<T0, T1>> pair in this.entries)
		{
			yield return selector.Invoke(pair.Key, pair.Value);
		}
	}

	public IEnumerator<EntryGroup<T0, T1>> GetEnumerator()
	{
		return this.entries.Values.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	private readonly Dictionary<T0, EntryGroup<T0, T1>> entries;
}
