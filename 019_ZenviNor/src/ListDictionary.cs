/// <summary>
/// Dictionary backed by a plain list of key/value pairs kept in insertion order, where every key
/// lookup is a linear scan. Keys compare with the supplied comparer, or with the key's own Equals
/// when none was given. Add, the indexer, TryGetValue, ContainsKey and Remove(key) all reject null
/// keys first. The pair-based Contains and Remove compare whole pairs with the list's default
/// equality.
/// </summary>
internal sealed class ListDictionary<T0, T1> : System.Collections.Generic.IDictionary<T0, T1>, System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<T0, T1>>, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<T0, T1>>, System.Collections.IEnumerable
{
	private readonly System.Collections.Generic.IList<System.Collections.Generic.KeyValuePair<T0, T1>> entries;

	private readonly System.Collections.Generic.IEqualityComparer<T0> comparer;

	public ListDictionary()
	{
		entries = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<T0, T1>>();
	}

	public ListDictionary(System.Collections.Generic.IEqualityComparer<T0> comparer)
	{
		entries = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<T0, T1>>();
		this.comparer = comparer;
	}

	/// <summary>
	/// Copies the other's entries as they are; they are not rechecked for duplicates under the new
	/// comparer.
	/// </summary>
	public ListDictionary(ListDictionary<T0, T1> other, System.Collections.Generic.IEqualityComparer<T0> comparer)
	{
		entries = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<T0, T1>>(other.entries);
		this.comparer = comparer;
	}

	/// <summary>
	/// Copies the entries but not the other's comparer, so keys here compare with Equals.
	/// </summary>
	public ListDictionary(ListDictionary<T0, T1> other)
	{
		entries = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<T0, T1>>(other.entries);
	}

	public void Add(T0 key, T1 value)
	{
		ListDictionary<T0, T1>.ValidateKey(key);
		// The duplicate check scans the whole list, so Add takes time linear in Count.
		if (ContainsKey(key))
		{
			throw new System.ArgumentException(ResourceStrings2.GetString(-923527523));
		}
		entries.Add(new System.Collections.Generic.KeyValuePair<T0, T1>(key, value));
	}

	public void Add(System.Collections.Generic.KeyValuePair<T0, T1> item)
	{
		Add(item.Key, item.Value);
	}

	public T1 this[T0 key]
	{
		get
		{
			ListDictionary<T0, T1>.ValidateKey(key);
			foreach (System.Collections.Generic.KeyValuePair<T0, T1> item in entries)
			{
				if (KeysEqual(item.Key, key))
				{
					return item.Value;
				}
			}
			throw new System.Collections.Generic.KeyNotFoundException();
		}
		// Replaces a matching entry at its current position, which keeps the order; otherwise
		// appends, so assigning a new key never throws.
		set
		{
			ListDictionary<T0, T1>.ValidateKey(key);
			for (int i = 0; i < entries.Count; i++)
			{
				if (KeysEqual(entries[i].Key, key))
				{
					entries[i] = new System.Collections.Generic.KeyValuePair<T0, T1>(key, value);
					return;
				}
			}
			entries.Add(new System.Collections.Generic.KeyValuePair<T0, T1>(key, value));
		}
	}

	public bool TryGetValue(T0 key, out T1 value)
	{
		ListDictionary<T0, T1>.ValidateKey(key);
		foreach (System.Collections.Generic.KeyValuePair<T0, T1> item in entries)
		{
			if (KeysEqual(item.Key, key))
			{
				value = item.Value;
				return true;
			}
		}
		value = default(T1);
		return false;
	}

	public bool Contains(System.Collections.Generic.KeyValuePair<T0, T1> item)
	{
		return entries.Contains(item);
	}

	public bool ContainsKey(T0 key)
	{
		ListDictionary<T0, T1>.ValidateKey(key);
		foreach (System.Collections.Generic.KeyValuePair<T0, T1> item in entries)
		{
			if (KeysEqual(item.Key, key))
			{
				return true;
			}
		}
		return false;
	}

	public void Clear()
	{
		entries.Clear();
	}

	public bool Remove(System.Collections.Generic.KeyValuePair<T0, T1> item)
	{
		// Matches both key and value with default pair equality, bypassing the comparer and the
		// null check.
		return entries.Remove(item);
	}

	public bool Remove(T0 key)
	{
		ListDictionary<T0, T1>.ValidateKey(key);
		foreach (System.Collections.Generic.KeyValuePair<T0, T1> item in entries)
		{
			// Returning straight after the removal stops the enumeration from continuing over the
			// changed list.
			if (KeysEqual(item.Key, key))
			{
				return entries.Remove(item);
			}
		}
		return false;
	}

	public System.Collections.Generic.ICollection<T0> Keys
	{
		get
		{
			// Each read builds a new array snapshot, so later changes to the dictionary do not
			// show in it, and as an array it rejects Add and Remove.
			T0[] keys = new T0[entries.Count];
			for (int i = 0; i < entries.Count; i++)
			{
				keys[i] = entries[i].Key;
			}
			return keys;
		}
	}

	public System.Collections.Generic.ICollection<T1> Values
	{
		get
		{
			T1[] values = new T1[entries.Count];
			for (int i = 0; i < entries.Count; i++)
			{
				values[i] = entries[i].Value;
			}
			return values;
		}
	}

	private static void ValidateKey(T0 key)
	{
		// For value-type keys this test never succeeds.
		if (key == null)
		{
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923527605));
		}
	}

	public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<T0, T1>> GetEnumerator()
	{
		return entries.GetEnumerator();
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	public void CopyTo(System.Collections.Generic.KeyValuePair<T0, T1>[] array, int arrayIndex)
	{
		entries.CopyTo(array, arrayIndex);
	}

	public int Count
	{
		get
		{
			return entries.Count;
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return false;
		}
	}

	private bool KeysEqual(T0 first, T0 second)
	{
		if (comparer == null)
		{
			// Every caller passes the stored key as the receiver, and it cannot be null because
			// every insert path validates keys.
			return first.Equals(second);
		}
		return comparer.Equals(first, second);
	}
}
