/*
 * Maps keys to values held only through weak references, so an entry whose value has been
 * collected stays in the inner dictionary as a dead entry until it is removed. Lookups treat a
 * dead entry as missing: the indexer throws KeyNotFoundException and TryGetValue returns false,
 * while ContainsKey, Keys and Remove(key) still see its key. Count and the Values view count live
 * targets only. PurgeDeadEntries gathers dead keys first and removes them in a second pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class WeakValueDictionary<TKey, TValue> : IDictionary<TKey, TValue>, ICollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>, IEnumerable where TValue : class
{
	/// <summary>
	/// A null Target marks an entry whose value is gone.
	/// </summary>
	private readonly IDictionary<TKey, WeakReference> entries = new SyncDictionary<TKey, WeakReference>();

	public int Count
	{
		get
		{
			// Counting walks every entry, so the result can be smaller than Keys.Count.
			int num = 0;
			foreach (WeakReference weakReference in this.entries.Values)
			{
				bool flag = weakReference.Target != null;
				if (flag)
				{
					num++;
				}
			}
			return num;
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return false;
		}
	}

	public ICollection<TKey> Keys
	{
		get
		{
			// Keys comes straight from the inner dictionary and includes keys whose values are
			// dead.
			return this.entries.Keys;
		}
	}

	public ICollection<TValue> Values
	{
		get
		{
			return new WeakValueDictionary<TKey, TValue>.WeakValueCollection(this.entries.Values);
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	public TValue this[TKey key]
	{
		get
		{
			// A dead entry throws KeyNotFoundException even though its key is still stored.
			TValue result = this.entries[key].Target as TValue;
			bool flag = result == null;
			if (flag)
			{
				throw new KeyNotFoundException();
			}
			return result;
		}
		set
		{
			// A null value could not be told apart from a collected one, so it is refused.
			bool flag = value == null;
			if (flag)
			{
				throw new ArgumentNullException();
			}
			this.entries[key] = new WeakReference(value);
		}
	}

	public void Add(KeyValuePair<TKey, TValue> item)
	{
		bool flag = item.Value == null;
		if (flag)
		{
			throw new ArgumentNullException();
		}
		this.entries.Add(item.Key, new WeakReference(item.Value));
	}

	public void Clear()
	{
		this.entries.Clear();
	}

	public bool Contains(KeyValuePair<TKey, TValue> item)
	{
		// Compares by reference, not Equals. A dead entry matches an item whose value is null, so
		// Remove with a null value deletes that dead entry.
		return this.entries.ContainsKey(item.Key) && this.entries[item.Key].Target == item.Value;
	}

	public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
	{
		// Space is checked against the live count: length 5 at index 2 with 4 live values gives 3
		// < 4 and throws.
		bool flag = array.Length - arrayIndex < this.Count;
		if (flag)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923743655));
		}
		foreach (KeyValuePair<TKey, TValue> keyValuePair in ((IEnumerable<KeyValuePair<TKey, TValue>>)this))
		{
			array[arrayIndex++] = keyValuePair;
		}
	}

	public bool Remove(KeyValuePair<TKey, TValue> item)
	{
		return this.Contains(item) && this.entries.Remove(item.Key);
	}

	public bool ContainsKey(TKey key)
	{
		// Also true for a dead entry, so it can be true while TryGetValue returns false.
		return this.entries.ContainsKey(key);
	}

	public void Add(TKey key, TValue value)
	{
		bool flag = value == null;
		if (flag)
		{
			throw new ArgumentNullException();
		}
		this.entries.Add(key, new WeakReference(value));
	}

	public bool Remove(TKey key)
	{
		return this.entries.Remove(key);
	}

	public bool TryGetValue(TKey key, out TValue value)
	{
		WeakReference weakReference;
		bool flag = !this.entries.TryGetValue(key, out weakReference);
		bool result;
		if (flag)
		{
			value = default(TValue);
			result = false;
		}
		else
		{
			value = (weakReference.Target as TValue);
			// A dead entry gives false with value null.
			result = (value != null);
		}
		return result;
	}

	public void PurgeDeadEntries()
	{
		List<TKey> list = new List<TKey>();
		foreach (KeyValuePair<TKey, WeakReference> keyValuePair in this.entries)
		{
			bool flag = keyValuePair.Value.Target != null;
			if (!flag)
			{
				// Removal waits for the second loop so the dictionary is not changed during this
				// enumeration.
				list.Add(keyValuePair.Key);
			}
		}
		foreach (TKey key in list)
		{
			this.entries.Remove(key);
		}
	}

	private sealed partial class WeakValueCollection : ICollection<TValue>, IEnumerable<TValue>, IEnumerable
	{
		/// <summary>
		/// Wraps the inner weak-reference collection so that Count, Contains and Remove look only
		/// at live targets.
		/// </summary>
		public WeakValueCollection(ICollection<WeakReference> target)
		{
			this.target = target;
		}

		public int Count
		{
			get
			{
				int num = 0;
				foreach (WeakReference weakReference in this.target)
				{
					bool flag = weakReference.Target != null;
					if (flag)
					{
						num++;
					}
				}
				return num;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return this.target.IsReadOnly;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		public void Add(TValue item)
		{
			this.target.Add(new WeakReference(item));
		}

		public void Clear()
		{
			this.target.Clear();
		}

		public bool Contains(TValue item)
		{
			// A null item would otherwise match the null Target of a dead reference.
			if (item == null)
			{
				return false;
			}
			foreach (WeakReference weakReference in this.target)
			{
				if (weakReference.Target == (object)item)
				{
					return true;
				}
			}
			return false;
		}

		public void CopyTo(TValue[] array, int arrayIndex)
		{
			bool flag = array.Length - arrayIndex < this.Count;
			if (flag)
			{
				throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923743655));
			}
			foreach (TValue tvalue in ((IEnumerable<TValue>)this))
			{
				array[arrayIndex++] = tvalue;
			}
		}

		public bool Remove(TValue item)
		{
			if (item == null)
			{
				return false;
			}
			foreach (WeakReference weakReference in this.target)
			{
				if (weakReference.Target == (object)item)
				{
					// Returns at the first match, so enumeration does not continue after the
					// collection has changed.
					return this.target.Remove(weakReference);
				}
			}
			return false;
		}

		private readonly ICollection<WeakReference> target;
	}
}
