/*
 * A growable list of chars kept in the array items, whose first size slots hold the content and
 * whose length is the capacity. EnsureCapacity grows the array by doubling, starting at 4, and
 * SetCapacity reallocates and copies the used part. Public methods that take positions check them
 * through CheckIndex, CheckInsertIndex or CheckRange before touching the array, measuring against
 * size rather than capacity. Removal methods reset freed slots to '\0'. Equals and GetHashCode
 * look only at the used chars, so two lists with different capacities but the same content compare
 * equal.
 */
using System;
using System.Text;

internal sealed class CharList
{
	/// <summary>
	/// Backing storage; its Length is the capacity and may exceed size. With the copyData false
	/// constructor it is the caller's own array.
	/// </summary>
	private char[] items;
	/// <summary>
	/// Number of chars in use, from 0 up to items.Length.
	/// </summary>
	private int size;
	/// <summary>
	/// Never assigned, so it stays '\0'; RemoveAt writes it into the slot it frees.
	/// </summary>
	private static char defaultValue;

	public CharList()
	{
		// Starts on the shared empty array; the first Append grows it to capacity 4 through
		// EnsureCapacity.
		this.items = EmptyArray;
	}

	public CharList(int capacity)
	{
		ArgumentGuard.altt(capacity, "capacity");
		this.items = new char[capacity];
	}

	public CharList(char[] array, bool copyData)
	{
		ArgumentGuard.alts(array, "array");
		this.size = array.Length;
		// Without copying, the list adopts the caller's array, so writes through either one show
		// in the other until a growth step reallocates.
		if (copyData)
		{
			this.items = new char[this.size];
			array.CopyTo(this.items, 0);
		}
		else
		{
			this.items = array;
		}
	}

	public CharList(CharList list)
	{
		ArgumentGuard.alts(list, "list");
		// ToArray copies only the used chars, so the new list's capacity equals its length.
		this.items = list.ToArray();
		this.size = list.size;
	}

	private static readonly char[] EmptyArray = new char[0];

	public static CharList Create()
	{
		return new CharList(16);
	}

	public void Append(char value)
	{
		int zero = 0;

		// Grow first, then write at index size and bump size. Example: size 3, capacity 4 writes
		// items[3] and size becomes 4; the next Append calls EnsureCapacity(5), which gives
		// capacity 8.
		this.EnsureCapacity((int)(this.size + 1));
		char[] array = this.items;
		CharList list = this;
		int count = this.size;
		zero = count;
		int num = zero + 1;
		array[zero] = value;
		list.size = num;
	}

	public void Append(char[] array)
	{
		// Appending is an insert at position size, which is always a valid insert position.
		this.Insert(
		       this.size, 
		       array);
	}

	public void Append(CharList array)
	{
		this.Insert(
		       this.size, 
		       array);
	}

	public int IndexOf(char value)
	{
		return this.IndexOf(
		       0, 
		       this.size, 
		       value);
	}

	public int IndexOf(int index, int count, char value)
	{
		this.CheckRange(
		       index, 
		       count);
		return ArrayComparer.auwy(
		       this.items, 
		       index, 
		       count, 
		       value);
	}

	/// <summary>
	/// Element positions run from 0 to size - 1, the bounds handed to the guard.
	/// </summary>
	private void CheckIndex(int index)
	{
		ArgumentGuard.alts(
		       index, 
		       0, 
		       this.size - 1, 
		       "index");
	}

	/// <summary>
	/// Insert positions may also equal size, which means "at the end".
	/// </summary>
	private void CheckInsertIndex(int index)
	{
		ArgumentGuard.alts(
		       index, 
		       0, 
		       this.size, 
		       "index");
	}

	private void CheckRange(int index, int count)
	{
		ArgumentGuard.altt(
		       index, 
		       "index");
		ArgumentGuard.altt(
		       count, 
		       "count");
		// A range may end exactly at size. Example with size 5: (2, 3) passes, (3, 3) throws.
		if ((index + count) > this.size)
		{
			throw new System.ArgumentException("The given index or/and count specify an invalid offset length.");
		}
	}

	public void Clear()
	{
		// Clears only the used part; the capacity is kept.
		System.Array.Clear(
		       this.items, 
		       0, 
		       this.size);
		this.size = 0;
	}

	public bool Contains(char value)
	{
		CharList list = this;
		int zero = 0;

		// An empty list returns false without searching.
		if (list.size == zero)
		{
			return false;
		}
		return this.FirstIndexOf(value) >= 0;
	}

	public void CopyTo(char[] array)
	{
		this.CopyTo(
		       array, 
		       0);
	}

	public void CopyTo(char[] array, int index)
	{
		// Copies all size chars; the destination needs room for them from index on.
		System.Array.Copy(
		       this.items, 
		       0, 
		       array, 
		       index, 
		       this.size);
	}

	public void CopyTo(int index, char[] array, int arrayIndex, int count)
	{
		this.CheckRange(
		       index, 
		       count);
		System.Array.Copy(
		       this.items, 
		       index, 
		       array, 
		       arrayIndex, 
		       count);
	}

	private void EnsureCapacity(int capacity)
	{
		if (this.items.Length < capacity)
		{
			// Empty grows to 4, otherwise the capacity doubles; if that is still short, the
			// requested size is used. Example: capacity 4 and need 11 gives 8, which is below 11,
			// so 11.
			int num = this.items.Length == 0 ? 4 : this.items.Length * 2;
			if (num < capacity)
			{
				num = capacity;
			}
			this.SetCapacity(
			       num);
		}
	}

	public CharList GetRange(int index, int count)
	{
		this.CheckRange(
		       index, 
		       count);
		// The new list gets exactly count slots, all filled.
		CharList list = new CharList(count);
		System.Array.Copy(
		       this.items, 
		       index, 
		       list.items, 
		       0, 
		       count);
		list.size = count;
		return list;
	}

	public int FirstIndexOf(char value)
	{
		return this.IndexOfFrom(
		       value, 
		       0);
	}

	public int IndexOfFrom(char value, int startIndex)
	{
		// Searches from startIndex to the end of the used part.
		return this.IndexOfIn(
		       value, 
		       startIndex, 
		       this.size - startIndex);
	}

	public int IndexOfIn(char value, int startIndex, int count)
	{
		this.CheckRange(
		       startIndex, 
		       count);
		return System.Array.IndexOf<char>(
		       this.items, 
		       value, 
		       startIndex, 
		       count);
	}

	public void Insert(int index, char value)
	{
		this.CheckInsertIndex(
		       index);
		this.EnsureCapacity(
		       (int)(this.size + 1));
		// Shift the tail right by one to open a slot. Example: "abc" with Insert(1, 'x') moves
		// "bc" to slots 2–3, giving "axbc".
		if (index < this.size)
		{
			System.Array.Copy(
			       this.items, 
			       index, 
			       this.items, 
			       (int)(index + 1), 
			       (int)(this.size - index));
		}
		this.items[index] = value;
		this.size++;
	}

	public void Insert(int index, char[] array)
	{
		ArgumentGuard.alts(array, "array");
		this.InsertCore(
		       index, 
		       array, 
		       array.Length);
	}

	public void Insert(int index, CharList array)
	{
		ArgumentGuard.alts(array, "list");
		this.InsertCore(
		       index, 
		       array.items, 
		       array.size);
	}

	private void InsertCore(int index, char[] array, int arrayLength)
	{
		this.CheckInsertIndex(
		       index);
		// An empty source changes nothing, though the index is still checked first.
		if (arrayLength == 0)
		{
			return;
		}
		this.EnsureCapacity(
		       (int)(this.size + arrayLength));
		// Open a gap of arrayLength slots at index by moving the tail right.
		if (index < this.size)
		{
			System.Array.Copy(
			       this.items, 
			       index, 
			       this.items, 
			       (int)(index + arrayLength), 
			       (int)(this.size - index));
		}
		// Taken when the source is this list's own backing array, as in list.Append(list). The
		// tail has already moved, so the copy reads the front part and the moved tail from the
		// list itself.
		if (this.items == array)
		{
			System.Array.Copy(
			       this.items, 
			       0, 
			       this.items, 
			       index, 
			       index);
			System.Array.Copy(
			       this.items, 
			       (int)(index + arrayLength), 
			       this.items, 
			       (int)(index * 2), 
			       (int)(this.size - index));
		}
		else
		{
			System.Array.Copy(
			       array, 
			       0, 
			       this.items, 
			       index, 
			       arrayLength);
		}
		// size is updated last, so the shifts above work with the old size.
		this.size += arrayLength;
	}

	public int LastIndexOf(char value)
	{
		// Searches backward from the last element; an empty list gives -1 without a search.
		return this.size == 0 ? -1 : this.LastIndexOfFrom(
		       value, 
		       this.size - 1);
	}

	public int LastIndexOfFrom(char value, int startIndex)
	{
		// A count of startIndex + 1 covers positions 0 through startIndex.
		return this.LastIndexOfIn(
		       value, 
		       startIndex, 
		       startIndex + 1);
	}

	public int LastIndexOfIn(char value, int startIndex, int count)
	{
		this.CheckIndex(
		       startIndex);
		int index = this.size - 1 - startIndex;
		this.CheckRange(
		       index, 
		       count);
		return System.Array.LastIndexOf<char>(
		       this.items, 
		       value, 
		       startIndex, 
		       count);
	}

	public bool Remove(char value)
	{
		// Removes only the first occurrence.
		int index = this.FirstIndexOf(
		       value);
		if (index >= 0)
		{
			this.RemoveAt(
			       index);
			return true;
		}
		return false;
	}

	public void RemoveAt(int index)
	{
		this.CheckIndex(
		       index);
		// Decrementing first makes size the position of the slot that frees up. Example: "abcd"
		// with RemoveAt(1) sets size 3, moves "cd" to slots 1–2 and clears items[3], giving "acd".
		this.size--;
		if (index < this.size)
		{
			System.Array.Copy(
			       this.items, 
			       (int)(index + 1), 
			       this.items, 
			       index, 
			       (int)(this.size - index));
		}
		this.items[this.size] = defaultValue;
	}

	public void RemoveRange(int index, int count)
	{
		this.CheckRange(
		       index, 
		       count);
		// A zero count returns without changing anything.
		if (count == 0)
		{
			return;
		}
		this.size -= count;
		if (index < this.size)
		{
			System.Array.Copy(
			       this.items, 
			       (int)(index + count), 
			       this.items, 
			       index, 
			       (int)(this.size - index));
		}
		// Clears the count slots vacated at the end.
		System.Array.Clear(
		       this.items, 
		       this.size, 
		       count);
	}

	public void Reverse()
	{
		this.Reverse(
		       0, 
		       this.size);
	}

	public void Reverse(int index, int count)
	{
		this.CheckRange(
		       index, 
		       count);
		System.Array.Reverse(
		       this.items, 
		       index, 
		       count);
	}

	public void Sort()
	{
		this.Sort(
		       0, 
		       this.size);
	}

	public void Sort(int index, int count)
	{
		this.CheckRange(
		       index, 
		       count);
		System.Array.Sort<char>(
		       this.items, 
		       index, 
		       count);
	}

	public char[] ToArray()
	{
		char[] result = new char[this.size];
		System.Array.Copy(
		       this.items, 
		       0, 
		       result, 
		       0, 
		       this.size);
		return result;
	}

	public override string ToString()
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for (int i = 0; i < this.size; i++)
		{
			// Chars are separated by single spaces: "abc" gives "a b c".
			if (i != 0)
			{
				sb.Append(
			       ' ');
			}
			sb.Append(
			       this.items[i]);
		}
		return sb.ToString();
	}

	public void TrimExcess()
	{
		// Shrinks only when under 90% full. Example: capacity 20 gives a threshold of 18; size 17
		// reallocates to 17, while size 18 keeps 20.
		int num = (int)(this.items.Length * 0.9);
		if (this.size < num)
		{
			this.SetCapacity(
			       this.size);
		}
	}

	public int Capacity()
	{
		CharList list = this;
		int num;

		num = list.items.Length;
		return num;
	}

	public void SetCapacity(int value)
	{
		// Same capacity: returns early, before any validation.
		if (value == this.items.Length)
		{
			return;
		}
		ArgumentGuard.altt(
		       value, 
		       "value");
		// The capacity may not fall below the number of chars in use.
		if (value < this.size)
		{
			throw new System.ArgumentOutOfRangeException(
			       "value", 
			       "The specified capacity is less than the current size.");
		}
		// Zero reuses the shared empty array instead of allocating.
		if (value > 0)
		{
			char[] array = new char[value];
			if (this.size > 0)
			{
				System.Array.Copy(
			       this.items, 
			       0, 
			       array, 
			       0, 
			       this.size);
			}
			this.items = array;
		}
		else
		{
			this.items = EmptyArray;
		}
	}

	/// <summary>
	/// Returns the number of chars, not the capacity.
	/// </summary>
	public int Length()
	{
		CharList list = this;
		int num;

		num = list.size;
		return num;
	}

	/// <summary>
	/// Bounds are checked against size, so slots beyond the content are not reachable even though
	/// they exist.
	/// </summary>
	public char this[int index]
	{
		get
		{
			this.CheckIndex(
			       index);
			return this.items[index];
		}
		set
		{
			this.CheckIndex(
			       index);
			this.items[index] = value;
		}
	}

	internal bool ContentEquals(CharList other)
	{
		if (other == null)
		{
			return false;
		}
		if (this == other)
		{
			return true;
		}
		if (this.Length() != other.Length())
		{
			return false;
		}
		for (int i = 0; i < this.Length(); i++)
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
		// Requires the exact CharList type before comparing contents.
		if (obj.GetType() != typeof(CharList))
		{
			return false;
		}
		return this.ContentEquals((CharList)obj);
	}

	public override int GetHashCode()
	{
		int result;

		result = 1;
		for (int i = 0; i < this.size; i++)
		{
			// A 31-based polynomial over the used chars that wraps on overflow. Example: "ab" goes
			// 1 → 31 + 97 = 128 → 31 × 128 + 98 = 4066. Changing the content changes the hash.
			result = unchecked((31 * result) + this.items[i]);
		}
		return result;
	}
}
