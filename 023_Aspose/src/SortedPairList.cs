/*
 * Keeps int keys in ascending order in one array, with their values at matching indexes in a
 * second array, both valid only up to count. Lookups binary-search the sorted key range, and a
 * negative search result is complemented to give the insertion point. Insert shifts later entries
 * right at that point, growing the arrays first when they are full. RemoveAt shifts entries left
 * and clears the freed slot.
 */
using System;
using System.Diagnostics;
[DebuggerStepThrough]
internal sealed class SortedPairList
{
	private int[] keys;

	private object[] values;

	private int count;

	public SortedPairList()
	{
		keys = new int[16];
		values = new object[16];
	}

	public SortedPairList(int capacity)
	{
		if (capacity < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596700607));
		}
		keys = new int[capacity];
		values = new object[capacity];
	}

	public void Add(int key, object value)
	{
		// A hit means the key already exists, so Add refuses duplicates, while the indexer setter
		// overwrites instead.
		int num = ArraySearch.BinarySearch(keys, 0, count, key);
		if (num >= 0)
		{
			throw new ArgumentException(ResourceCache.Lookup(596700578));
		}
		Insert(~num, key, value);
	}

	public int Capacity()
	{
		return keys.Length;
	}

	public void Resize(int capacity)
	{
		if (capacity == keys.Length)
		{
			return;
		}
		if (capacity < count)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596700562));
		}
		// This branch is reached only with capacity 0 on an empty list, because any smaller
		// capacity fails the count check first. The list then gets 16 slots, so TrimExcess on an
		// empty list leaves 16 slots, not 0.
		if (capacity <= 0)
		{
			keys = new int[16];
			values = new object[16];
			return;
		}
		int[] array = new int[capacity];
		object[] array2 = new object[capacity];
		if (count > 0)
		{
			Array.Copy(keys, 0, array, 0, count);
			Array.Copy(values, 0, array2, 0, count);
		}
		keys = array;
		values = array2;
	}

	public int GetCount()
	{
		return count;
	}

	public void Clear()
	{
		count = 0;
		keys = new int[16];
		values = new object[16];
	}

	public SortedPairList Clone()
	{
		// The clone keeps the same capacity but starts empty, so no entries are carried over.
		SortedPairList obj = (SortedPairList)MemberwiseClone();
		obj.count = 0;
		obj.keys = new int[keys.Length];
		obj.values = new object[values.Length];
		return obj;
	}

	public bool ContainsKey(int key)
	{
		return IndexOfKey(key) >= 0;
	}

	public bool HasKey(int key)
	{
		return IndexOfKey(key) >= 0;
	}

	public bool ContainsValue(object value)
	{
		return IndexOfValue(value) >= 0;
	}

	private void EnsureCapacity(int min)
	{
		// Doubles the current size, or starts at 16 when the arrays have zero length, but never
		// goes below min. For example, a full list of 16 grows to 32.
		int num = ((keys.Length == 0) ? 16 : (keys.Length * 2));
		if (num < min)
		{
			num = min;
		}
		Resize(num);
	}

	public object GetValueAt(int index)
	{
		if (index < 0 || index >= count)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596700569));
		}
		return values[index];
	}

	public int GetKeyAt(int index)
	{
		if (index < 0 || index >= count)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596700556));
		}
		return keys[index];
	}

	public object this[int key]
	{
		get
		{
			int num = IndexOfKey(key);
			if (num < 0)
			{
				// A missing key yields null, which cannot be told apart from a stored null value.
				return null;
			}
			return values[num];
		}
		set
		{
			int num = ArraySearch.BinarySearch(keys, 0, count, key);
			if (num >= 0)
			{
				values[num] = value;
			}
			else
			{
				Insert(~num, key, value);
			}
		}
	}

	public int IndexOfKey(int key)
	{
		int num = ArraySearch.BinarySearch(keys, 0, count, key);
		if (num < 0)
		{
			return -1;
		}
		return num;
	}

	public int IndexOfValue(object value)
	{
		// The linear scan covers only the live entries up to count, so slots past count are never
		// matched.
		return Array.IndexOf(values, value, 0, count);
	}

	private void Insert(int index, int key, object value)
	{
		if (count == keys.Length)
		{
			EnsureCapacity(count + 1);
		}
		if (index < count)
		{
			Array.Copy(keys, index, keys, index + 1, count - index);
			Array.Copy(values, index, values, index + 1, count - index);
		}
		keys[index] = key;
		values[index] = value;
		count++;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= count)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596700659));
		}
		count--;
		if (index < count)
		{
			Array.Copy(keys, index + 1, keys, index, count - index);
			Array.Copy(values, index + 1, values, index, count - index);
		}
		// Clears the vacated last slot so that the array no longer holds the removed value.
		keys[count] = 0;
		values[count] = null;
	}

	public void Remove(int key)
	{
		int num = IndexOfKey(key);
		if (num >= 0)
		{
			RemoveAt(num);
		}
	}

	public void SetValueAt(int index, object value)
	{
		if (index < 0 || index >= count)
		{
			throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596700646));
		}
		values[index] = value;
	}

	public void TrimExcess()
	{
		Resize(count);
	}
}
