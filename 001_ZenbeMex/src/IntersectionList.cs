/*
 * Growable list of float values kept in a backing array plus a count; slots from count up to the
 * array length are spare capacity. Capacity grows to four from empty and then doubles when an add
 * outgrows it. Every read, search and bulk operation checks its index and length against count,
 * not capacity, through CheckIndex, CheckInsertIndex and CheckRange. Equality and hashing go by
 * contents, so a list used as a dictionary key must not change while stored.
 */
using System;
using System.Text;

internal sealed class IntersectionList
{
	public IntersectionList()
	{
		this.items = EmptyItems;
	}

	public IntersectionList(int capacity)
	{
		ArgumentGuard.RequireNonNegative(capacity, StringTable2.Lookup(-2076872793));
		this.items = new float[capacity];
	}

	public IntersectionList(float[] values)
		: this(values, true)
	{
	}

	/// <summary>
	/// When copy is false the list adopts the caller's array, so writes through either side are
	/// visible to the other until a capacity change replaces it. Count is the whole array length.
	/// </summary>
	public IntersectionList(float[] values, bool copy)
	{
		ArgumentGuard.Require(values, StringTable2.Lookup(-2076872752));
		this.count = values.Length;
		if (copy)
		{
			this.items = new float[this.count];
			values.CopyTo(this.items, 0);
			return;
		}
		this.items = values;
	}

	public IntersectionList(IntersectionList other)
	{
		ArgumentGuard.Require(other, StringTable2.Lookup(-2076872756));
		// ToArray returns a trimmed copy, so the new list's capacity equals the other list's
		// count.
		this.items = other.ToArray();
		this.count = other.count;
	}

	private static readonly float[] EmptyItems = new float[0];

	public static IntersectionList Create()
	{
		return new IntersectionList(16);
	}

	public void Add(float value)
	{
		this.EnsureCapacity(this.count + 1);
		float[] array = this.items;
		int num = this.count;
		this.count = num + 1;
		array[num] = value;
	}

	public void AddArray(float[] values)
	{
		this.InsertArray(this.count, values);
	}

	public void AddAll(IntersectionList list)
	{
		this.InsertList(this.count, list);
	}

	public int IndexOf(float value)
	{
		return this.IndexOfInRange(0, this.count, value);
	}

	public int IndexOfInRange(int index, int length, float value)
	{
		this.CheckRange(index, length);
		return ArrayUtil2.IndexOf(this.items, index, length, value);
	}

	private void CheckIndex(int index)
	{
		ArgumentGuard.Require(index, 0, this.count - 1, StringTable2.Lookup(-2076872711));
	}

	private void CheckInsertIndex(int index)
	{
		ArgumentGuard.Require(index, 0, this.count, StringTable2.Lookup(-2076872711));
	}

	private void CheckRange(int index, int length)
	{
		ArgumentGuard.RequireNonNegative(index, StringTable2.Lookup(-2076872711));
		ArgumentGuard.RequireNonNegative(length, StringTable2.Lookup(-2076872715));
		// Example: with count 5, index 3 and length 2 pass because 3+2 is 5, while length 3 throws
		// because 6 exceeds 5.
		if (index + length > this.count)
		{
			throw new ArgumentException(StringTable2.Lookup(-2076872735));
		}
	}

	public void Clear()
	{
		// Only the used slots are zeroed; the capacity is kept for reuse.
		Array.Clear(this.items, 0, this.count);
		this.count = 0;
	}

	public bool Contains(float value)
	{
		return this.count != 0 && this.IndexOfValue(value) >= 0;
	}

	public void CopyTo(float[] array)
	{
		this.CopyToAt(array, 0);
	}

	public void CopyToAt(float[] array, int arrayIndex)
	{
		// Copies exactly count elements; Array.Copy throws if the destination lacks room from
		// arrayIndex onward.
		Array.Copy(this.items, 0, array, arrayIndex, this.count);
	}

	public void CopyRangeTo(int index, float[] array, int arrayIndex, int length)
	{
		this.CheckRange(index, length);
		Array.Copy(this.items, index, array, arrayIndex, length);
	}

	private void EnsureCapacity(int min)
	{
		if (this.items.Length >= min)
		{
			return;
		}
		// An empty array grows to 4, otherwise capacity doubles, but never below the requested
		// minimum. For example, capacity 4 holding 4 values with 20 more appended needs 24;
		// doubling gives only 8, so 24 is used.
		int num = ((this.items.Length == 0) ? 4 : (this.items.Length * 2));
		if (num < min)
		{
			num = min;
		}
		this.SetCapacity(num);
	}

	public IntersectionList GetRange(int index, int length)
	{
		this.CheckRange(index, length);
		IntersectionList range = new IntersectionList(length);
		Array.Copy(this.items, index, range.items, 0, length);
		range.count = length;
		return range;
	}

	public int IndexOfValue(float value)
	{
		return this.IndexOfFrom(value, 0);
	}

	public int IndexOfFrom(float value, int index)
	{
		// An index past count makes the length negative, which CheckRange rejects.
		return this.IndexOfRange(value, index, this.count - index);
	}

	public int IndexOfRange(float value, int index, int length)
	{
		this.CheckRange(index, length);
		return Array.IndexOf<float>(this.items, value, index, length);
	}

	public void Insert(int index, float value)
	{
		this.CheckInsertIndex(index);
		this.EnsureCapacity(this.count + 1);
		if (index < this.count)
		{
			// Moves the tail one slot right to open the gap; inserting at index count needs no
			// move.
			Array.Copy(this.items, index, this.items, index + 1, this.count - index);
		}
		this.items[index] = value;
		this.count++;
	}

	public void InsertArray(int index, float[] values)
	{
		ArgumentGuard.Require(values, StringTable2.Lookup(-2076872752));
		this.InsertCore(index, values, values.Length);
	}

	public void InsertList(int index, IntersectionList list)
	{
		ArgumentGuard.Require(list, StringTable2.Lookup(-2076872756));
		this.InsertCore(index, list.items, list.count);
	}

	private void InsertCore(int index, float[] values, int length)
	{
		this.CheckInsertIndex(index);
		if (length == 0)
		{
			return;
		}
		this.EnsureCapacity(this.count + length);
		if (index < this.count)
		{
			Array.Copy(this.items, index, this.items, index + length, this.count - index);
		}
		// Covers a list inserted into itself without reallocation: the tail was already shifted,
		// so the front part and the moved tail are copied into the gap. For [a,b,c] with capacity
		// 6 inserted at 1, the shift gives [a,b,c,_,b,c], then [a,a,c,_,b,c], then [a,a,b,c,b,c].
		// If EnsureCapacity reallocated, values still points at the old array and the else branch
		// copies from it.
		if (this.items == values)
		{
			Array.Copy(this.items, 0, this.items, index, index);
			Array.Copy(this.items, index + length, this.items, index * 2, this.count - index);
		}
		else
		{
			Array.Copy(values, 0, this.items, index, length);
		}
		this.count += length;
	}

	public int LastIndexOf(float value)
	{
		// An empty list returns -1 directly instead of searching from index -1.
		return this.count == 0 ? -1 : this.LastIndexOfFrom(value, this.count - 1);
	}

	public int LastIndexOfFrom(float value, int index)
	{
		return this.LastIndexOfRange(value, index, index + 1);
	}

	public int LastIndexOfRange(float value, int index, int length)
	{
		this.CheckIndex(index);
		int num = this.count - 1 - index;
		this.CheckRange(num, length);
		return Array.LastIndexOf<float>(this.items, value, index, length);
	}

	public bool Remove(float value)
	{
		int num = this.IndexOfValue(value);
		if (num >= 0)
		{
			this.RemoveAt(num);
			return true;
		}
		return false;
	}

	public void RemoveAt(int index)
	{
		this.CheckIndex(index);
		this.count--;
		if (index < this.count)
		{
			Array.Copy(this.items, index + 1, this.items, index, this.count - index);
		}
		// The slot freed past the new count is overwritten with emptyValue.
		this.items[this.count] = emptyValue;
	}

	public void RemoveRange(int index, int length)
	{
		this.CheckRange(index, length);
		if (length == 0)
		{
			return;
		}
		this.count -= length;
		if (index < this.count)
		{
			Array.Copy(this.items, index + length, this.items, index, this.count - index);
		}
		// Zeroes the length slots left at the end after the tail moved left.
		Array.Clear(this.items, this.count, length);
	}

	public void Reverse()
	{
		this.ReverseRange(0, this.count);
	}

	public void ReverseRange(int index, int length)
	{
		this.CheckRange(index, length);
		Array.Reverse(this.items, index, length);
	}

	public void Sort()
	{
		this.SortRange(0, this.count);
	}

	public void SortRange(int index, int length)
	{
		this.CheckRange(index, length);
		Array.Sort<float>(this.items, index, length);
	}

	public float[] ToArray()
	{
		float[] array = new float[this.count];
		Array.Copy(this.items, 0, array, 0, this.count);
		return array;
	}

	public override string ToString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < this.count; i++)
		{
			if (i != 0)
			{
				stringBuilder.Append(' ');
			}
			// StringBuilder.Append(float) formats with the current culture. Values are separated
			// by single spaces, and an empty list gives an empty string.
			stringBuilder.Append(this.items[i]);
		}
		return stringBuilder.ToString();
	}

	public void TrimExcess()
	{
		// Shrinks only when less than 90% of capacity is in use. Capacity 16 gives threshold 14,
		// so count 10 trims to 10 while count 15 keeps 16.
		int num = (int)((double)this.items.Length * 0.9);
		if (this.count < num)
		{
			this.SetCapacity(this.count);
		}
	}

	public int GetCapacity()
	{
		return this.items.Length;
	}

	public void SetCapacity(int capacity)
	{
		if (capacity == this.items.Length)
		{
			return;
		}
		ArgumentGuard.RequireNonNegative(capacity, StringTable2.Lookup(-2076847359));
		// A capacity below count would drop elements and is refused. Capacity 0 switches to the
		// shared empty array.
		if (capacity < this.count)
		{
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076876737), StringTable2.Lookup(-2076873135));
		}
		if (capacity > 0)
		{
			float[] array = new float[capacity];
			if (this.count > 0)
			{
				Array.Copy(this.items, 0, array, 0, this.count);
			}
			this.items = array;
			return;
		}
		this.items = IntersectionList.EmptyItems;
	}

	public int GetCount()
	{
		return this.count;
	}

	public float this[int index]
	{
		get
		{
			this.CheckIndex(index);
			return this.items[index];
		}
		set
		{
			this.CheckIndex(index);
			this.items[index] = value;
		}
	}

	internal bool ContentEquals(IntersectionList other)
	{
		if (other == null)
		{
			return false;
		}
		if (this == other)
		{
			return true;
		}
		if (this.GetCount() != other.GetCount())
		{
			return false;
		}
		for (int i = 0; i < this.GetCount(); i++)
		{
			// Uses float != here, so NaN at the same position compares unequal unless both
			// references are the same list.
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
		if (obj.GetType() != typeof(IntersectionList))
		{
			return false;
		}
		return this.ContentEquals((IntersectionList)obj);
	}

	public override int GetHashCode()
	{
		int num = 0;
		for (int i = 0; i < this.count; i++)
		{
			// Mixes each element in order, so the result depends on element order and changes
			// whenever the contents change.
			num = num * 397 ^ this.items[i].GetHashCode();
		}
		return num;
	}

	private float[] items;

	private int count;

	private static float emptyValue;
}
