/*
 * Maps int keys to values in two parallel arrays kept in ascending key order. Lookups
 * binary-search the first count slots, and inserts or removals shift the tail. Values are stored
 * as object and cast back to T0 on read. Add rejects an existing key, Append accepts only a key
 * above the last one, and the indexer overwrites or inserts. Capacity grows by doubling from 16
 * when an insert finds the arrays full.
 */
using System;

[global::System.Diagnostics.DebuggerStepThrough]
internal sealed class SortedValueList<T0>
{
	/// <summary>
	/// Slot i of keys and slot i of values belong to the same entry, and only the first count slots
	/// are in use.
	/// </summary>
	private int[] keys;
	private object[] values;
	private int count;
	/// <summary>
	/// Never assigned, so it holds default(T0). It fills cleared slots and is what the indexer
	/// returns for a missing key.
	/// </summary>
	private readonly T0 defaultValue;
	public SortedValueList()
	{
		keys = new int[16];
		values = new object[16];
	}

	public SortedValueList(int initialCapacity)
	{
		// Zero is allowed; the first insert then grows the arrays to 16.
		if (initialCapacity < 0) {
			throw new global::System.ArgumentOutOfRangeException("initialCapacity");
		}
		keys = new int[initialCapacity];
		values = new object[initialCapacity];
	}

	public SortedValueList(SortedValueList<T0> other)
	{
		// Copies the whole arrays, including unused slots past count, so the copy has the same
		// capacity as the original.
		keys = new int[other.Capacity()];
		values = new object[other.Capacity()];
		count = other.Count();
		global::System.Array.Copy(other.keys, keys, keys.Length);
		global::System.Array.Copy(other.values, values, values.Length);
	}

	public void Add(int key, T0 value)
	{
		int num = ArrayComparer.BinarySearch(keys, 0, count, key);
		if (num >= 0) {
			throw new System.ArgumentException("duplicate");
		}
		// A negative search result is complemented to get the insertion index, so -3 becomes 2.
		Insert(~num, key, value);
	}

	public void Append(int key, T0 value)
	{
		// No search is done. The key must be strictly greater than the current last key, so an
		// equal key is rejected.
		if (count > 0 && key <= keys[count - 1]) {
			throw new System.InvalidOperationException("Key value should be greater than max key value in list.");
		}
		Insert(count, key, value);
	}

	public void Clear()
	{
		// Replaces the arrays instead of clearing them, so capacity returns to 16.
		count = 0;
		keys = new int[16];
		values = new object[16];
	}

	public bool ContainsKey(int key)
	{
		return IndexOfKey(key) >= 0;
	}

	public bool HasKey(int key)
	{
		return IndexOfKey(key) >= 0;
	}

	public T0 GetOrDefault(int key, T0 fallback)
	{
		int num = IndexOfKey(key);
		if (num >= 0) {
			return (T0)values[num];
		}
		return fallback;
	}

	public bool ContainsValue(T0 value)
	{
		return IndexOfValue(value) >= 0;
	}

	public T0 ValueAt(int index)
	{
		if (index < 0 || index >= count) {
			throw new System.ArgumentOutOfRangeException("index");
		}
		return (T0)values[index];
	}

	public int KeyAt(int index)
	{
		if (index < 0 || index >= count) {
			throw new System.ArgumentOutOfRangeException("index");
		}
		return keys[index];
	}

	public int IndexOfKey(int key)
	{
		int num = ArrayComparer.BinarySearch(keys, 0, count, key);
		if (num < 0) {
			return -1;
		}
		return num;
	}

	public int IndexOfValue(T0 value)
	{
		// Searches only the used slots, comparing by equality.
		return System.Array.IndexOf(values, value, 0, count);
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= count) {
			throw new System.ArgumentOutOfRangeException("index");
		}
		// Shifts the later entries down one slot, then clears the freed last slot so it holds no
		// reference to the removed value.
		count--;
		if (index < count) {
			global::System.Array.Copy(keys, index + 1, keys, index, count - index);
			global::System.Array.Copy(values, index + 1, values, index, count - index);
		}
		keys[count] = 0;
		values[count] = defaultValue;
	}

	public void Remove(int key)
	{
		int num = IndexOfKey(key);
		if (num >= 0) {
			RemoveAt(num);
		}
	}

	/// <summary>
	/// Changes a key in place and replaces its value, but only when newKey still lies strictly
	/// between its neighbours. With keys 10, 20, 30, updating 20 to 25 works, while updating it to
	/// 30 throws.
	/// </summary>
	public void UpdateEntry(int key, int newKey, T0 value)
	{
		int num = IndexOfKey(key);
		if (num == -1) {
			throw new global::System.ArgumentOutOfRangeException("key");
		}
		if (num > 0 && keys[num - 1] >= newKey) {
			throw new global::System.ArgumentOutOfRangeException("newKey");
		}
		if (num < count - 1 && keys[num + 1] <= newKey) {
			throw new global::System.ArgumentOutOfRangeException("newKey");
		}
		keys[num] = newKey;
		values[num] = value;
	}

	public override int GetHashCode()
	{
		int num = 0;
		for (int i = 0; i < Count(); i++) {
			// Mixes each key and each non-null value using the multiplier 397; null values add
			// nothing.
			num = num * 397 ^ keys[i].GetHashCode();
			if (values[i] != null) {
				num = num * 397 ^ values[i].GetHashCode();
			}
		}
		return num;
	}

	public int Capacity()
	{
		return keys.Length;
	}

	public void SetCapacity(int value)
	{
		if (value != keys.Length) {
			// A value smaller than count throws. A value of zero, possible only when count is
			// zero, allocates 16 slots instead.
			if (value < count) {
				throw new global::System.ArgumentOutOfRangeException("value");
			}
			if (value > 0) {
				int[] array = new int[value];
				object[] array2 = new object[value];
				if (count > 0) {
					global::System.Array.Copy(keys, 0, array, 0, count);
					global::System.Array.Copy(values, 0, array2, 0, count);
				}
				keys = array;
				values = array2;
			}
			else {
				keys = new int[16];
				values = new object[16];
			}
		}
	}

	public int Count()
	{
		return count;
	}

	public T0 this[int key] {
		get {
			return GetOrDefault(key, defaultValue);
		}
		set {
			int num = ArrayComparer.BinarySearch(keys, 0, count, key);
			if (num >= 0) {
				values[num] = value;
			}
			else {
				Insert(~num, key, value);
			}
		}
	}

	private void EnsureCapacity(int min)
	{
		// Doubles the current length, starting from 16 for empty arrays, but never goes below min:
		// when a 16-slot list is full, the next insert grows it to 32.
		int num = ((keys.Length == 0) ? 16 : (keys.Length * 2));
		if (num < min) {
			num = min;
		}
		SetCapacity(num);
	}

	private void Insert(int index, int key, T0 value)
	{
		if (count == keys.Length) {
			EnsureCapacity(count + 1);
		}
		// Inserting before the end shifts the tail right by one slot to open the gap.
		if (index < count) {
			global::System.Array.Copy(keys, index, keys, index + 1, count - index);
			global::System.Array.Copy(values, index, values, index + 1, count - index);
		}
		keys[index] = key;
		values[index] = value;
		count++;
	}
}
