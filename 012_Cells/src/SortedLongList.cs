/*
 * Keeps longs in ascending order in a growable array, inserting by binary search and doubling
 * capacity when full. Duplicates are rejected: when the value is already present, InsertSorted
 * returns a negative number and leaves the list unchanged.
 */
using System;

internal sealed class SortedLongList
{
	private long[] items;

	private int count;

	public SortedLongList()
	{
		items = new long[8];
	}

	public SortedLongList(int A_0)
	{
		items = new long[A_0];
	}

	public int GetCount()
	{
		return count;
	}

	public long this[int A_0]
	{
		get
		{
			return items[A_0];
		}
	}

	internal void Clear()
	{
		count = 0;
		items = new long[8];
	}

	internal void ResetCapacity(int A_0)
	{
		count = 0;
		items = new long[A_0];
	}

	internal void Truncate()
	{
		count = 0;
	}

	public int Add(long A_0)
	{
		return InsertSorted(A_0, 0, count);
	}

	public int InsertSorted(long A_0, int A_1, int A_2)
	{
		// A length of 0 inserts at the start index without searching, a start at or past count
		// appends, and a negative length searches to the end. Example: [2,5,9] with 7 gives
		// BinarySearch -3, so num is 2; with 5 it finds index 1, so num is -2.
		int num = ((A_2 == 0) ? A_1 : ((A_1 < count) ? (-Array.BinarySearch(items, A_1, (A_2 >= 0) ? A_2 : (count - A_1), A_0) - 1) : count));
		if (num < 0)
		{
			return num;
		}
		if (num == count)
		{
			if (items.Length == count)
			{
				long[] array = new long[count << 1];
				Array.Copy(items, 0, array, 0, count);
				items = array;
			}
		}
		else if (items.Length == count)
		{
			long[] array2 = new long[count << 1];
			if (num > 0)
			{
				Array.Copy(items, 0, array2, 0, num);
			}
			Array.Copy(items, num, array2, num + 1, count - num);
			items = array2;
		}
		else
		{
			// Shifts the tail right by one to open the slot at num.
			Array.Copy(items, num, items, num + 1, count - num);
		}
		items[num] = A_0;
		count++;
		return num;
	}

	public int IndexOf(long A_0)
	{
		if (count < 1)
		{
			return -1;
		}
		return Array.BinarySearch(items, 0, count, A_0);
	}

	public int IndexOfRange(long A_0, int A_1, int A_2)
	{
		if (count < 1)
		{
			return -1;
		}
		if (A_1 >= count)
		{
			return -count - 1;
		}
		if (A_2 == 0)
		{
			return -A_1 - 1;
		}
		// Returns BinarySearch's result: the index when found, otherwise the bitwise complement of
		// the insertion point.
		return Array.BinarySearch(items, A_1, (A_2 >= 0) ? A_2 : (count - A_1), A_0);
	}

	public long[] ToArray(bool A_0)
	{
		// Passing true returns the internal array itself when it is exactly full, so the caller
		// shares storage with the list.
		if (A_0 && count == items.Length)
		{
			return items;
		}
		long[] array = new long[count];
		Array.Copy(items, 0, array, 0, count);
		return array;
	}
}
