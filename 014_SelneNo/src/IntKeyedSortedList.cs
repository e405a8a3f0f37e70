/*
 * Maps int keys to object values in two parallel arrays that are kept sorted by key, so lookups
 * use a binary search over the first count slots. Inserts shift later entries right and removals
 * shift them left, which keeps each key aligned by index with its value. A full list doubles its
 * capacity, and the index-based accessors read entries in ascending key order.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;

[DebuggerStepThrough]
internal sealed class IntKeyedSortedList
{
	/// <summary>
	/// Sorted ascending in slots 0 to count-1, and values[i] belongs to keys[i]; slots past count
	/// hold no live entries.
	/// </summary>
	private int[] keys;

	private object[] values;

	private int count = 0;

	public IntKeyedSortedList()
	{
		this.keys = new int[16];
		this.values = new object[16];
	}

	public IntKeyedSortedList(int initialCapacity)
	{
		if (initialCapacity < 0)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522889175));
		}
		this.keys = new int[initialCapacity];
		this.values = new object[initialCapacity];
	}

	public void AddEntry(int key, object value)
	{
		// A missing key yields the complement of its insertion point; for example, with keys
		// [3,7], adding 5 gives ~1, so it goes in at index 1. A duplicate key throws.
		int num = ArrayUtil.BinarySearch(this.keys, 0, this.count, key);
		if (num >= 0)
		{
			throw new System.ArgumentException(StringTable.GetString(1522889176));
		}
		this.Insert(~num, key, value);
	}

	public int GetCapacity()
	{
		return this.keys.Length;
	}

	public void SetCapacity(int value)
	{
		if (value != this.keys.Length)
		{
			// Shrinking below count would drop entries, so it throws instead.
			if (value < this.count)
			{
				throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522889160));
			}
			if (value > 0)
			{
				int[] array = new int[value];
				object[] array2 = new object[value];
				if (this.count > 0)
				{
					System.Array.Copy(this.keys, 0, array, 0, this.count);
					System.Array.Copy(this.values, 0, array2, 0, this.count);
				}
				this.keys = array;
				this.values = array2;
				return;
			}
			// A value of zero or less can only get here when count is 0, and it gives fresh
			// 16-slot arrays rather than empty ones.
			this.keys = new int[16];
			this.values = new object[16];
		}
	}

	public int GetCount()
	{
		return this.count;
	}

	public void Reset()
	{
		this.count = 0;
		this.keys = new int[16];
		this.values = new object[16];
	}

	public IntKeyedSortedList CloneEmpty()
	{
		// MemberwiseClone copies every field, then the arrays are replaced so the clone shares no
		// storage; it keeps the capacity but none of the entries.
		IntKeyedSortedList sortedIntList = (IntKeyedSortedList)base.MemberwiseClone();
		sortedIntList.count = 0;
		sortedIntList.keys = new int[this.keys.Length];
		sortedIntList.values = new object[this.values.Length];
		return sortedIntList;
	}

	public bool ContainsKey(int key)
	{
		return this.IndexOfKey(key) >= 0;
	}

	public bool HasKey(int key)
	{
		return this.IndexOfKey(key) >= 0;
	}

	public bool ContainsValue(object value)
	{
		return this.IndexOfValue(value) >= 0;
	}

	private void EnsureCapacity(int num)
	{
		// Doubles the capacity, starting at 16 for empty arrays; for example, 16 full slots grow
		// to 32, unless num asks for more.
		int value = (this.keys.Length == 0) ? 16 : (this.keys.Length * 2);
		if (value < num)
		{
			value = num;
		}
		this.SetCapacity(value);
	}

	public object GetValueAt(int index)
	{
		if (index < 0 || index >= this.count)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522889149));
		}
		return this.values[index];
	}

	public int GetKeyAt(int index)
	{
		if (index < 0 || index >= this.count)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522889126));
		}
		return this.keys[index];
	}

	public object this[int key]
	{
		get
		{
			// A missing key returns null, which looks the same as a stored null value.
			int num = this.IndexOfKey(key);
			if (num < 0)
			{
				return null;
			}
			return this.values[num];
		}
		set
		{
			// An existing key is overwritten in place and a new key is inserted at its sorted
			// position; unlike AddEntry, duplicates do not throw.
			int num = ArrayUtil.BinarySearch(this.keys, 0, this.count, key);
			if (num >= 0)
			{
				this.values[num] = value;
				return;
			}
			this.Insert(~num, key, value);
		}
	}

	public int IndexOfKey(int key)
	{
		int num = ArrayUtil.BinarySearch(this.keys, 0, this.count, key);
		if (num < 0)
		{
			return -1;
		}
		return num;
	}

	public int IndexOfValue(object value)
	{
		// The search covers only the live slots, so stale entries past count are never matched.
		return System.Array.IndexOf<object>(this.values, value, 0, this.count);
	}

	private void Insert(int index, int key, object value)
	{
		if (this.count == this.keys.Length)
		{
			this.EnsureCapacity(this.count + 1);
		}
		// Moves the entries from index onward one slot right to open a gap; when index equals
		// count, this is a plain append.
		if (index < this.count)
		{
			System.Array.Copy(this.keys, index, this.keys, index + 1, this.count - index);
			System.Array.Copy(this.values, index, this.values, index + 1, this.count - index);
		}
		this.keys[index] = key;
		this.values[index] = value;
		this.count++;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= this.count)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522889131));
		}
		this.count--;
		if (index < this.count)
		{
			System.Array.Copy(this.keys, index + 1, this.keys, index, this.count - index);
			System.Array.Copy(this.values, index + 1, this.values, index, this.count - index);
		}
		// Clears the vacated last slot so the removed value is no longer referenced.
		this.keys[this.count] = 0;
		this.values[this.count] = null;
	}

	public void RemoveKey(int key)
	{
		int num = this.IndexOfKey(key);
		if (num >= 0)
		{
			this.RemoveAt(num);
		}
	}

	public void SetValueAt(int index, object value)
	{
		if (index < 0 || index >= this.count)
		{
			throw new System.ArgumentOutOfRangeException(StringTable.GetString(1522889116));
		}
		this.values[index] = value;
	}

	public void TrimToSize()
	{
		// With no entries this asks for capacity 0, which gives 16-slot arrays unless they are
		// already empty.
		this.SetCapacity(this.count);
	}
}
