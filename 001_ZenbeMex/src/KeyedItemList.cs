internal sealed partial class KeyedItemList : System.Collections.Generic.IEnumerable<KeyedItem>, System.Collections.IEnumerable
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.List<KeyedItem> items;

	/// <summary>
	/// Maps each key to its items in insertion order; items with duplicate keys share one bucket.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.Dictionary<Key, System.Collections.Generic.List<KeyedItem>> itemsByKey = new System.Collections.Generic.Dictionary<Key, System.Collections.Generic.List<KeyedItem>>();

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public KeyedItem this[Key key] => Find(key);

	public KeyedItemList(KeyedItem item)
	{
		items = new System.Collections.Generic.List<KeyedItem>(1) { item };
		// The key's bucket is the very list held in items, so both views share one List.
		itemsByKey[item.GetKey()] = items;
	}

	public KeyedItemList(System.Collections.Generic.IEnumerable<KeyedItem> source)
	{
		// Items keep source order, so the first item seen for a key heads its bucket.
		items = new System.Collections.Generic.List<KeyedItem>(source);
		foreach (KeyedItem item in items)
		{
			Key key = item.GetKey();
			if (!itemsByKey.TryGetValue(key, out var value))
			{
				value = new System.Collections.Generic.List<KeyedItem>(1);
				itemsByKey[key] = value;
			}
			value.Add(item);
		}
	}

	public KeyedItem Find(Key key)
	{
		if (itemsByKey.TryGetValue(key, out var value))
		{
			// With duplicate keys, the first item in source order wins.
			return value[0];
		}
		return null;
	}

	public int Count()
	{
		return items.Count;
	}

	public System.Collections.Generic.IList<KeyedItem> ToList()
	{
		return new System.Collections.Generic.List<KeyedItem>(items);
	}

	public System.Collections.Generic.IList<KeyedItem> FindAll(Key key)
	{
		if (itemsByKey.TryGetValue(key, out var value))
		{
			// Returns a copy, and an empty list rather than null when the key is absent, so
			// callers can change the result freely.
			return new System.Collections.Generic.List<KeyedItem>(value);
		}
		return new System.Collections.Generic.List<KeyedItem>(0);
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	internal System.Collections.Generic.List<KeyedItem> GetInternalList()
	{
		// Returns the live list. Changes made through it are not mirrored into itemsByKey, except
		// after the single-item constructor, where both share the same list.
		return items;
	}
}
