/*
 * Keeps dictionary entries in insertion order. A Hashtable handles lookup and an ArrayList records
 * keys in the order they were first added. Every mutation updates both and increments version.
 * Enumerators store that version when they are made and throw once it changes. Keys and Values
 * return live wrapper views over the owner rather than copies, and CopyTo, enumeration and
 * ToString all follow the key list's order.
 */
using System;
using System.Collections;

internal sealed class OrderedHashtable : IDictionary, ICollection, IEnumerable
{
	/// <summary>
	/// Steps through the owner's key list by position and looks up each value in the owner at that
	/// step. The mode decides whether Current yields the key, the value, or a DictionaryEntry.
	/// </summary>
	private sealed class OrderedEnumerator : IDictionaryEnumerator, IEnumerator
	{
		internal enum EnumerationMode
		{
			Keys = 0,
			Values = 1,
			Entries = 2
		}

		private OrderedHashtable owner;
		private ArrayList keyList;
		private EnumerationMode mode;
		private int position;
		private int version;
		private object currentKey;
		private object currentValue;
		internal OrderedEnumerator()
		{
			position = 0;
			currentKey = null;
			currentValue = null;
		}
		internal OrderedEnumerator(OrderedHashtable table, EnumerationMode enumerationMode)
		{
			owner = table;
			mode = enumerationMode;
			// This stores a snapshot of the owner's version. MoveNext and Reset compare against it
			// to detect any change to the owner after the enumerator was created.
			version = table.version;
			// This holds a reference to the owner's list, not a copy. Edits to the owner are
			// caught by the version check rather than by isolating the enumerator.
			keyList = table.orderedKeys;
			position = 0;
			currentKey = null;
			currentValue = null;
		}
		public object Key
		{
			get
			{
				// A null currentKey means there is no current item, either before the first
				// MoveNext or after the last one. Hashtable rejects null keys, so a real key is
				// never null.
				if (currentKey == null)
				{
					throw new InvalidOperationException(ResourceStrings2.GetString(-923330137));
				}
				return currentKey;
			}
		}
		public object Value
		{
			get
			{
				if (currentKey == null)
				{
					throw new InvalidOperationException(ResourceStrings2.GetString(-923330137));
				}
				return currentValue;
			}
		}
		public DictionaryEntry Entry
		{
			get
			{
				if (currentKey == null)
				{
					throw new InvalidOperationException(ResourceStrings2.GetString(-923330137));
				}
				return new DictionaryEntry(currentKey, currentValue);
			}
		}
		public void Reset()
		{
			// Reset also fails after any mutation, so an enumerator cannot be reused across
			// changes to the owner.
			if (version != owner.version)
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-923330203));
			}
			position = 0;
			currentKey = null;
			currentValue = null;
		}
		public object Current
		{
			get
			{
				if (currentKey == null)
				{
					throw new InvalidOperationException(ResourceStrings2.GetString(-923330137));
				}
				if (mode != EnumerationMode.Keys)
				{
					if (mode == EnumerationMode.Values)
					{
						return currentValue;
					}
					return new DictionaryEntry(currentKey, currentValue);
				}
				return currentKey;
			}
		}
		public bool MoveNext()
		{
			if (version != owner.version)
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-923330203));
			}
			if (position < keyList.Count)
			{
				// The position advances only on success. After the end it stays at Count, so later
				// calls keep returning false.
				currentKey = keyList[position];
				currentValue = owner[currentKey];
				position++;
				return true;
			}
			// Only the key is cleared. That is enough for Key, Value, Entry and Current to throw
			// past the end.
			currentKey = null;
			return false;
		}
	}
	/// <summary>
	/// A live view of the values that delegates count, sync and copy calls to the owner, so it
	/// reflects later changes.
	/// </summary>
	private sealed class ValuesCollection : ICollection, IEnumerable
	{
		private OrderedHashtable owner;
		internal ValuesCollection(OrderedHashtable table)
		{
			owner = table;
		}
		public override string ToString()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append('[');
			IEnumerator enumerator = new OrderedEnumerator(owner, OrderedEnumerator.EnumerationMode.Values);
			if (enumerator.MoveNext())
			{
				// Null values print as a resource-string placeholder, and a resource-string
				// separator goes between items. For example, values 1, null, 3 print as "[1",
				// separator, placeholder, separator, "3]".
				stringBuilder.Append(((enumerator.Current != null) ? enumerator.Current : ResourceStrings2.GetString(-923330112)));
				while (enumerator.MoveNext())
				{
					stringBuilder.Append(ResourceStrings2.GetString(-923333588));
					stringBuilder.Append(((enumerator.Current != null) ? enumerator.Current : ResourceStrings2.GetString(-923330112)));
				}
			}
			stringBuilder.Append(']');
			return stringBuilder.ToString();
		}
		public bool IsSynchronized
		{
			get
			{
				return owner.IsSynchronized;
			}
		}
		public int Count
		{
			get
			{
				return owner.Count;
			}
		}
		public void CopyTo(Array array, int index)
		{
			owner.CopyValuesTo(array, index);
		}
		public object SyncRoot
		{
			get
			{
				return owner.SyncRoot;
			}
		}
		public IEnumerator GetEnumerator()
		{
			return new OrderedEnumerator(owner, OrderedEnumerator.EnumerationMode.Values);
		}
	}
	/// <summary>
	/// A live view of the keys in insertion order. Equality and hashing depend on both the keys and
	/// their order.
	/// </summary>
	private sealed class KeysCollection : ICollection, IEnumerable
	{
		private OrderedHashtable owner;
		internal KeysCollection(OrderedHashtable table)
		{
			owner = table;
		}
		public override string ToString()
		{
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			stringBuilder.Append('[');
			ArrayList keys = owner.orderedKeys;
			for (int i = 0; i < keys.Count; i++)
			{
				if (i > 0)
				{
					stringBuilder.Append(ResourceStrings2.GetString(-923333588));
				}
				stringBuilder.Append(keys[i]);
			}
			stringBuilder.Append(']');
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Compares keys position by position, so the same keys in another order are not equal. For
		/// example, [a, b] does not equal [b, a]. Reference equality is tried before Equals, and
		/// two empty views are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is KeysCollection other)
			{
				if (Count == 0 && other.Count == 0)
				{
					return true;
				}
				if (Count == other.Count)
				{
					for (int i = 0; i < Count; i++)
					{
						if (owner.orderedKeys[i] != other.owner.orderedKeys[i] && !owner.orderedKeys[i].Equals(other.owner.orderedKeys[i]))
						{
							return false;
						}
					}
					return true;
				}
			}
			return false;
		}
		public override int GetHashCode()
		{
			int hash = 0;
			for (int i = 0; i < owner.orderedKeys.Count; i++)
			{
				// This is a polynomial hash with multiplier 31, and unchecked lets it wrap on
				// overflow. For keys whose hashes are 2 and 5, the result is 2*31+5 = 67. An empty
				// key list hashes to 0, which is consistent with Equals.
				hash = unchecked((hash * 31) + owner.orderedKeys[i].GetHashCode());
			}
			return hash;
		}
		public bool IsSynchronized
		{
			get
			{
				return owner.IsSynchronized;
			}
		}
		public int Count
		{
			get
			{
				return owner.Count;
			}
		}
		public void CopyTo(Array array, int index)
		{
			owner.CopyKeysTo(array, index);
		}
		public object SyncRoot
		{
			get
			{
				return owner.SyncRoot;
			}
		}
		public IEnumerator GetEnumerator()
		{
			return new OrderedEnumerator(owner, OrderedEnumerator.EnumerationMode.Keys);
		}
	}
	/// <summary>
	/// Every Add, indexer set, Remove and Clear increments this, including overwrites of an
	/// existing key and removals of absent keys.
	/// </summary>
	private int version;
	private Hashtable table = new Hashtable();
	private ArrayList orderedKeys = new ArrayList();
	/// <summary>
	/// A negative capacity falls back to default-sized stores instead of letting Hashtable throw.
	/// Either branch replaces the instances created by the field initializers.
	/// </summary>
	public OrderedHashtable(int initialCapacity)
	{
		if (initialCapacity < 0)
		{
			table = new Hashtable();
			orderedKeys = new ArrayList();
		}
		else
		{
			table = new Hashtable(initialCapacity);
			orderedKeys = new ArrayList(initialCapacity);
		}
		version = 0;
	}
	public bool IsReadOnly
	{
		get
		{
			return table.IsReadOnly;
		}
	}
	public IDictionaryEnumerator GetEnumerator()
	{
		return new OrderedEnumerator(this, OrderedEnumerator.EnumerationMode.Entries);
	}
	public object this[object key]
	{
		get
		{
			return table[key];
		}
		set
		{
			// Presence is tested before the write. A new key is appended to the order, while an
			// overwritten key keeps its original position.
			bool num = !table.Contains(key);
			table[key] = value;
			if (num)
			{
				orderedKeys.Add(key);
			}
			// The version increments even on an overwrite, so any open enumerator fails on its
			// next step.
			version++;
		}
	}
	public void Remove(object key)
	{
		// Removing an absent key changes neither store. ArrayList.Remove scans linearly and drops
		// only the first Equals match.
		table.Remove(key);
		orderedKeys.Remove(key);
		version++;
	}
	public bool Contains(object key)
	{
		return table.Contains(key);
	}
	public void Clear()
	{
		table.Clear();
		orderedKeys.Clear();
		version++;
	}
	public ICollection Values
	{
		get
		{
			return new ValuesCollection(this);
		}
	}
	public void Add(object key, object value)
	{
		// Hashtable.Add throws on a duplicate or null key before orderedKeys is touched, so the
		// two stores stay in step.
		table.Add(key, value);
		orderedKeys.Add(key);
		version++;
	}
	public ICollection Keys
	{
		get
		{
			return new KeysCollection(this);
		}
	}
	public bool IsFixedSize
	{
		get
		{
			return table.IsFixedSize;
		}
	}
	public bool IsSynchronized
	{
		get
		{
			return table.IsSynchronized;
		}
	}
	public int Count
	{
		get
		{
			return table.Count;
		}
	}
	/// <summary>
	/// Writes one DictionaryEntry per key in insertion order, starting at index. Array.SetValue
	/// throws if the array is too short.
	/// </summary>
	public void CopyTo(Array array, int index)
	{
		int count = orderedKeys.Count;
		for (int i = 0; i < count; i++)
		{
			DictionaryEntry dictionaryEntry = new DictionaryEntry(orderedKeys[i], table[orderedKeys[i]]);
			array.SetValue(dictionaryEntry, index++);
		}
	}
	public object SyncRoot
	{
		get
		{
			return table.SyncRoot;
		}
	}
	IEnumerator IEnumerable.GetEnumerator()
	{
		return new OrderedEnumerator(this, OrderedEnumerator.EnumerationMode.Entries);
	}
	private void CopyKeysTo(Array array, int index)
	{
		int count = orderedKeys.Count;
		for (int i = 0; i < count; i++)
		{
			array.SetValue(orderedKeys[i], index++);
		}
	}
	/// <summary>
	/// Each value is looked up by key, so the values come out in the same order as CopyKeysTo.
	/// </summary>
	private void CopyValuesTo(Array array, int index)
	{
		int count = orderedKeys.Count;
		for (int i = 0; i < count; i++)
		{
			array.SetValue(table[orderedKeys[i]], index++);
		}
	}
}
