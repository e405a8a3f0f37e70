/*
 * Maps integer ranges to values: keys are boundaries, and value i belongs to the range from key i
 * up to key i+1. AddEntry adds a leading boundary on the first insert, so the index then keeps one
 * more key than values. RemoveAt drops a key and a value at the same index.
 */
using System;
using System.Collections;

internal sealed class SortedIntIndex
{
	private readonly IndexList keys = new IndexList();
	private readonly IList values = new System.Collections.Generic.List<object>();

	public SortedIntIndex()
	{

	}

	public int FirstKey()
	{
		return this.keys[0];
	}


	public int LastKey()
	{
		if (keys.Count() > 0)
		{
			return this.keys[this.keys.Count() - 1];
		}
		return 0;
	}


	public void SetLastKey(int key)
	{
		this.keys[this.keys.Count() - 1] = key;
	}


	public int KeyCount()
	{
		return this.keys.Count();
	}


	public int ValueCount()
	{
		return this.values.Count;
	}


	public int AddEntry(int firstKey, int key, object value)
	{
		if (this.keys.Count() == 0)
		{
			this.keys.Add(firstKey);
		}

		return this.AddValue(key, value);
	}


	public int AddValue(int key, object value)
	{
		this.keys.Add(key);
		return this.values.Add(value);
	}

	public void RemoveKey(int key)
	{
		this.keys.RemoveAt(this.keys.IndexOf(key));
	}


	public void RemoveAt(int index)
	{
		this.keys.RemoveAt(index);
		this.values.RemoveAt(index);
	}


	public void Clear()
	{
		this.keys.Clear();
		this.values.Clear();
	}


	/// <summary>
	/// A key outside every range falls back to the last range, index count minus 2. With fewer than
	/// two keys this throws instead.
	/// </summary>
	public int FindFloorIndex(int key)
	{
		var index = Search(key, false);
		if (index < 0)
		{
			if (keys.Count() > 1)
			{
				index = keys.Count() - 2;
			}
			else
			{
				throw new InvalidOperationException(StringDecoder.DecodeString(312486829));
			}
		}

		return index;
	}


	public int FindCeilingIndex(int key)
	{
		int index = Search(key, true);

		return index;
	}


	public int IndexOfKey(int key)
	{
		return this.keys.IndexOf(key);
	}


	/// <summary>
	/// Succeeds only when key equals the start of some range; the exact search gives a negative
	/// index for any other key, including the last boundary.
	/// </summary>
	public int GetInsertionIndex(int key)
	{
		var index = this.FindCeilingIndex(key);

		if (index < 0)
		{
			throw new System.InvalidOperationException(StringDecoder.DecodeString(312486829));
		}

		return index;
	}


	/// <summary>
	/// Linear scan for the first key at or above key. When none exists, the cursor gets
	/// int.MaxValue as both index and key.
	/// </summary>
	public SequenceCursor Seek(int key)
	{
		for (int index = 0; index < this.keys.Count(); index++)
		{
			int current = this.keys[index];
			if (current >= key) {
				return new SequenceCursor(this, index, current);
			}
		}
		return new SequenceCursor(this, int.MaxValue, int.MaxValue);
	}


	public int KeyAt(int index)
	{
		return this.keys[index];
	}


	public void SetKeyAt(int index, int key)
	{
		this.keys[index] = key;
	}

	public object ValueAt(int index)
	{
		return this.values[index];
	}


	public override string ToString()
	{
		return this.keys.ToString();
	}


	/// <summary>
	/// Binary search over ranges bounded by keys[middle] and keys[middle+1], so high starts at the
	/// last range start. With keys 0,10,20: key 15 gives 1 when not exact and ~1 = -2 when exact;
	/// key 10 gives 1 either way; key 25 gives ~2 = -3.
	/// </summary>
	private int Search(int key, bool exact)
	{
		int low = 0;
		int high = keys.Count() - 1;

		high--;
		while (low <= high)
		{
			var middle = (low + high) >> 1;

			int start = keys[middle];
			int end = keys[middle + 1];
			if (key < start)
			{
				high = middle - 1;
			}
			else if (key >= end)
			{
				low = middle + 1;
			}
			else
			{
				if (key == start)
				{
					return middle;
				}

				if (!exact)
				{
					return middle;
				}

				return ~low;
			}
		}

		return ~low;
	}
}
