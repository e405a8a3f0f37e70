/*
 * Maps int ranges to objects. values holds sorted boundaries, and object i covers values[i] up to,
 * but not including, values[i+1], so values holds one more entry than objects once Insert has
 * seeded the first boundary. FindIndex binary-searches these ranges; FindPrevious, FindInsertIndex
 * and GetIndexOrThrow build on it, while SeekFrom scans linearly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class SortedValueList
{
	private readonly IntList values = new IntList();

	private readonly IList objects = new List<object>();

	public int GetFirstValue()
	{
		// Throws from the list when no values exist, unlike GetLastValue, which returns 0.
		return values[0];
	}

	public int GetLastValue()
	{
		if (values.GetCount() > 0)
		{
			return values[values.GetCount() - 1];
		}
		return 0;
	}

	public void SetLastValue(int value)
	{
		IntList list = values;
		int index = values.GetCount() - 1;
		list[index] = value;
	}

	public int GetValueCount()
	{
		return values.GetCount();
	}

	public int GetObjectCount()
	{
		return objects.Count;
	}

	public int Insert(int firstValue, int value, object item)
	{
		// Only the first insert adds the starting boundary; later ones append just the end
		// boundary and item.
		if (values.GetCount() == 0)
		{
			values.Add(firstValue);
		}
		return Add(value, item);
	}

	public int Add(int value, object item)
	{
		values.Add(value);
		return objects.Add(item);
	}

	public void RemoveValue(int value)
	{
		values.Add(value);
	}

	public void RemoveAt(int index)
	{
		values.RemoveAt(index);
		objects.RemoveAt(index);
	}

	public void Clear()
	{
		values.Clear();
		objects.Clear();
	}

	public int FindPrevious(int value)
	{
		int index = FindIndex(value, false);
		if (index < 0)
		{
			if (values.GetCount() <= 1)
			{
				throw new InvalidOperationException(ResourceStrings2.GetString(-923708892));
			}
			// Any miss, below the first boundary or past the last, gives the last range, count
			// minus 2.
			index = values.GetCount() - 2;
		}
		return index;
	}

	public int FindInsertIndex(int value)
	{
		return FindIndex(value, true);
	}

	public int IndexOfValue(int value)
	{
		return values.BinarySearch(value);
	}

	public int GetIndexOrThrow(int value)
	{
		int index = FindInsertIndex(value);
		if (index < 0)
		{
			throw new InvalidOperationException(ResourceStrings2.GetString(-923708892));
		}
		return index;
	}

	public PageCursor SeekFrom(int value)
	{
		for (int i = 0; i < values.GetCount(); i++)
		{
			// Returns the first boundary at or above value; if none exists, the cursor holds
			// int.MaxValue for both index and value.
			if (values[i] >= value)
			{
				return new PageCursor(this, i, values[i]);
			}
		}
		return new PageCursor(this, int.MaxValue, int.MaxValue);
	}

	public int GetValue(int index)
	{
		return values[index];
	}

	public void SetValue(int index, int value)
	{
		values[index] = value;
	}

	public object GetObject(int index)
	{
		return objects[index];
	}

	public override string ToString()
	{
		return values.ToString();
	}

	private int FindIndex(int value, bool exact)
	{
		int low = 0;
		int last = values.GetCount() - 1;
		// Searches range starts only, up to count minus 2, because each probe also reads the next
		// boundary as the range end.
		last--;
		int high = last;
		while (low <= high)
		{
			int middle = low + high >> 1;
			int start = values[middle];
			int end = values[middle + 1];
			if (value < start)
			{
				high = middle - 1;
			}
			else
			{
				if (value < end)
				{
					if (value == start)
					{
						return middle;
					}
					// With values [0,10,20], a value of 15 returns range 1 when not exact, and ~1
					// (−2) when exact, because it isn't a range start.
					if (!exact)
					{
						return middle;
					}
					return ~low;
				}
				low = middle + 1;
			}
		}
		return ~low;
	}
}
