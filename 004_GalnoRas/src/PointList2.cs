/*
 * Growable list of Point values kept in an array whose used prefix is items[0..count). Removals
 * clear vacated slots, and growth doubles the array, starting at 4 when it is empty. Copies,
 * shifts and searches go through Array methods after ArgumentGuard bounds checks. Equality and
 * hashing compare elements in order, so two lists with the same points in the same order are equal
 * whatever their capacities.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class PointList2
{
	private Point[] items;

	private int count;

	/// <summary>
	/// Never assigned, so it stays the default Point (0,0) and serves to blank a vacated slot.
	/// </summary>
	private static Point emptyPoint;

	/// <summary>
	/// Shared zero-length array for empty lists, so nothing is allocated until the first add.
	/// </summary>
	private static readonly Point[] EmptyArray = new Point[0];

	public PointList2()
	{
		items = EmptyArray;
	}

	public PointList2(int capacity)
	{
		ArgumentGuard.CheckNonNegative(capacity, "capacity");
		items = new Point[capacity];
	}

	/// <summary>
	/// With copyData false the list adopts the caller's array, so writes through either side are
	/// seen by both until growth replaces it.
	/// </summary>
	public PointList2(Point[] array, bool copyData)
	{
		ArgumentGuard.CheckNotNull(array, "array");
		count = array.Length;
		if (copyData)
		{
			items = new Point[count];
			array.CopyTo(items, 0);
		}
		else
		{
			items = array;
		}
	}

	public PointList2(PointList2 list)
	{
		ArgumentGuard.CheckNotNull(list, "list");
		items = list.ToArray();
		count = list.count;
	}

	public static PointList2 Create()
	{
		return new PointList2(16);
	}

	public void Add(Point item)
	{
		EnsureCapacity(count + 1);
		items[count++] = item;
	}

	public void AddRange(Point[] range)
	{
		InsertRange(count, range);
	}

	public void AddRange(PointList2 list)
	{
		InsertRange(count, list);
	}

	private void CheckIndex(int index)
	{
		ArgumentGuard.CheckInRange(index, 0, count - 1, "index");
	}

	private void CheckInsertIndex(int index)
	{
		ArgumentGuard.CheckInRange(index, 0, count, "index");
	}

	/// <summary>
	/// An empty range at the end is allowed: with 5 items, index 5 and count 0 passes, index 3 and
	/// count 2 passes, index 3 and count 3 throws.
	/// </summary>
	private void CheckRange(int index, int count)
	{
		ArgumentGuard.CheckNonNegative(index, "index");
		ArgumentGuard.CheckNonNegative(count, "count");
		if (index + count > this.count)
		{
			throw new ArgumentException("The given index or/and count specify an invalid offset length.");
		}
	}

	public void Clear()
	{
		Array.Clear(items, 0, count);
		count = 0;
	}

	public bool Contains(Point item)
	{
		if (count != 0)
		{
			return IndexOf(item) >= 0;
		}
		return false;
	}

	public void CopyTo(Point[] range)
	{
		CopyTo(range, 0);
	}

	public void CopyTo(Point[] array, int arrayIndex)
	{
		Array.Copy(items, 0, array, arrayIndex, count);
	}

	public void CopyTo(int index, Point[] destination, int destinationIndex, int count)
	{
		CheckRange(index, count);
		Array.Copy(items, index, destination, destinationIndex, count);
	}

	/// <summary>
	/// Example: capacity 0 needing 1 becomes 4; capacity 4 needing 5 becomes 8; capacity 4 needing
	/// 24 doubles to 8, which is too small, so 24 is used.
	/// </summary>
	private void EnsureCapacity(int minCapacity)
	{
		if (items.Length >= minCapacity)
		{
			return;
		}
		int num = ((items.Length != 0) ? (items.Length * 2) : 4);
		if (num < minCapacity)
		{
			num = minCapacity;
		}
		SetCapacity(num);
	}

	public PointList2 GetRange(int index, int count)
	{
		CheckRange(index, count);
		PointList2 range = new PointList2(count);
		Array.Copy(items, index, range.items, 0, count);
		range.count = count;
		return range;
	}

	public int IndexOf(Point item)
	{
		return IndexOf(item, 0);
	}

	public int IndexOf(Point item, int index)
	{
		return IndexOf(item, index, count - index);
	}

	public int IndexOf(Point item, int index, int count)
	{
		CheckRange(index, count);
		return Array.IndexOf(items, item, index, count);
	}

	public void Insert(int index, Point item)
	{
		CheckInsertIndex(index);
		// The tail is shifted right by one to open the slot; inserting at count needs no shift.
		EnsureCapacity(count + 1);
		if (index < count)
		{
			Array.Copy(items, index, items, index + 1, count - index);
		}
		items[index] = item;
		count++;
	}

	public void InsertRange(int index, Point[] array)
	{
		ArgumentGuard.CheckNotNull(array, "array");
		InsertRangeCore(index, array, array.Length);
	}

	public void InsertRange(int index, PointList2 collection)
	{
		ArgumentGuard.CheckNotNull(collection, "list");
		InsertRangeCore(index, collection.items, collection.count);
	}

	/// <summary>
	/// When capacity suffices and the source is this list's own array, the tail is shifted first
	/// and the gap is refilled from two places. Example with capacity 8, [A,B,C], index 1: the
	/// shift gives [A,B,C,?,B,C], copying the prefix gives [A,A,C,?,B,C], and copying the shifted
	/// tail gives [A,A,B,C,B,C]. If EnsureCapacity allocates a new array, c still holds the old
	/// contents and the plain copy branch is taken.
	/// </summary>
	private void InsertRangeCore(int index, Point[] c, int count)
	{
		CheckInsertIndex(index);
		if (count != 0)
		{
			EnsureCapacity(this.count + count);
			if (index < this.count)
			{
				Array.Copy(items, index, items, index + count, this.count - index);
			}
			if (items == c)
			{
				Array.Copy(items, 0, items, index, index);
				Array.Copy(items, index + count, items, index * 2, this.count - index);
			}
			else
			{
				Array.Copy(c, 0, items, index, count);
			}
			this.count += count;
		}
	}

	public int LastIndexOf(Point item)
	{
		// An empty list returns -1 directly, since CheckIndex would otherwise throw.
		return count == 0 ? -1 : LastIndexOf(item, count - 1);
	}

	public int LastIndexOf(Point item, int index)
	{
		return LastIndexOf(item, index, index + 1);
	}

	public int LastIndexOf(Point item, int index, int count)
	{
		// The range is checked in mirrored form: with 5 items and index 3, index2 is 1, so count
		// may be at most 4, the elements 0 through 3.
		CheckIndex(index);
		int index2 = this.count - 1 - index;
		CheckRange(index2, count);
		return Array.LastIndexOf(items, item, index, count);
	}

	public bool Remove(Point item)
	{
		int num = IndexOf(item);
		if (num >= 0)
		{
			RemoveAt(num);
			return true;
		}
		return false;
	}

	public void RemoveAt(int index)
	{
		CheckIndex(index);
		// Decrementing first makes count the last used slot, which is blanked after the shift.
		count--;
		if (index < count)
		{
			Array.Copy(items, index + 1, items, index, count - index);
		}
		items[count] = emptyPoint;
	}

	public void RemoveRange(int index, int count)
	{
		CheckRange(index, count);
		if (count != 0)
		{
			this.count -= count;
			if (index < this.count)
			{
				Array.Copy(items, index + count, items, index, this.count - index);
			}
			// Clears the vacated tail so no stale points remain past count.
			Array.Clear(items, this.count, count);
		}
	}

	public void Reverse()
	{
		Reverse(0, count);
	}

	public void Reverse(int index, int count)
	{
		CheckRange(index, count);
		Array.Reverse(items, index, count);
	}

	public Point[] ToArray()
	{
		Point[] array = new Point[count];
		Array.Copy(items, 0, array, 0, count);
		return array;
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < count; i++)
		{
			if (i != 0)
			{
				stringBuilder.Append(' ');
			}
			stringBuilder.Append(items[i]);
		}
		return stringBuilder.ToString();
	}

	public void TrimExcess()
	{
		// Shrinks only below 90% of capacity: with capacity 10 the threshold is 9, so 8 items
		// trims to 8 while 9 items keeps 10.
		int num = (int)(items.Length * 0.9);
		if (count < num)
		{
			SetCapacity(count);
		}
	}

	public int GetCapacity()
	{
		return items.Length;
	}

	public void SetCapacity(int value)
	{
		// The early return skips the negative check; setting 0 on an empty list falls back to the
		// shared empty array.
		if (value == items.Length)
		{
			return;
		}
		ArgumentGuard.CheckNonNegative(value, "value");
		if (value < count)
		{
			throw new ArgumentOutOfRangeException("value", "The specified capacity is less than the current size.");
		}
		if (value > 0)
		{
			Point[] array = new Point[value];
			if (count > 0)
			{
				Array.Copy(items, 0, array, 0, count);
			}
			items = array;
			return;
		}
		items = EmptyArray;
	}

	public int GetCount()
	{
		return count;
	}

	/// <summary>
	/// Bounds are checked against count, not capacity, so slots past count are unreachable here.
	/// </summary>
	[IndexerName("Items")]
	public Point this[int index]
	{
		get
		{
			CheckIndex(index);
			return items[index];
		}
		set
		{
			CheckIndex(index);
			items[index] = value;
		}
	}

	internal bool ContentEquals(PointList2 other)
	{
		if (other == null)
		{
			return false;
		}
		if (this == other)
		{
			return true;
		}
		if (GetCount() != other.GetCount())
		{
			return false;
		}
		for (int i = 0; i < GetCount(); i++)
		{
			if (this[i] != other[i])
			{
				return false;
			}
		}
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (this == obj)
		{
			return true;
		}
		if (obj.GetType() != typeof(PointList2))
		{
			return false;
		}
		return ContentEquals((PointList2)obj);
	}

	public override int GetHashCode()
	{
		// Hashes contents to agree with Equals.
		int hash = 0;
		for (int i = 0; i < count; i++)
		{
			// Multiplying by 397 before each XOR makes the hash depend on order, so [p,q] and
			// [q,p] usually differ; overflow wraps when unchecked.
			hash = hash * 397 ^ items[i].GetHashCode();
		}
		return hash;
	}
}
