/*
 * Wraps a required dictionary and copies its entries into a new array of Pair values, one per
 * entry, in the order the dictionary's CopyTo gives them.
 */
using System;
using System.Collections.Generic;

internal sealed class DictionaryAdapter<TKey, TValue>
{
	private readonly IDictionary<TKey, TValue> dictionary;

	public DictionaryAdapter(IDictionary<TKey, TValue> dictionary)
	{
		if (dictionary == null)
		{
			// Rejecting null here means ToPairs never has to check the dictionary.
			throw new ArgumentNullException(StringTable2.Lookup(-2077862706));
		}

		this.dictionary = dictionary;
	}

	public Pair<TKey, TValue>[] ToPairs()
	{
		// The array is sized from Count at call time, so later changes to the dictionary don't
		// affect a returned array.
		KeyValuePair<TKey, TValue>[] entries = new KeyValuePair<TKey, TValue>[this.dictionary.Count];
		this.dictionary.CopyTo(entries, 0);
		Pair<TKey, TValue>[] pairs = new Pair<TKey, TValue>[entries.Length];
		for (int i = 0; i < pairs.Length; i++)
		{
			pairs[i] = new Pair<TKey, TValue>(entries[i]);
		}

		return pairs;
	}
}
