using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


/// <summary>
/// Growable list of longs. items.Length is the capacity, and only the slots [0, size) hold
/// elements.
/// </summary>
internal sealed class LongList
{
    /// <summary>
    /// Removal and clearing reset freed slots to zero, so slots at or past size are never read as
    /// elements.
    /// </summary>
    private long[] items;
    private int size;

    /// <summary>
    /// A variable that stores an empty array.
    /// </summary>
    private static readonly long[] EmptyArray = new long[0];

    /// <summary>
    /// A static variable used to represent the default value to clear the list.
    /// </summary>
    private static long defaultValue = default(long);

    /// <summary>
    /// Initializes an empty instance of the <see cref="LongList"/> class.
    /// </summary>
    public LongList()
    {
        // Uses the shared zero-length array, so no buffer is allocated until the first growth,
        // which gives 4 slots.
        items = EmptyArray;
    }

    /// <summary>
    /// Initializes an instance of the <see cref="LongList"/> class with the specified capacity.
    /// </summary>
    /// <param name="capacity">It is an initial capacity of an underlying array. It can be increased later.</param>
    public LongList(int capacity)
    {
        ArgumentGuard.altt(capacity, "capacity");
        // The whole array is spare capacity; size stays 0.
        items = new long[capacity];
    }

    /// <summary>
    /// Initializes an instance of the <see cref="LongList"/> class with the specified array.
    /// </summary>
    /// <param name="array">An array which is to be used to create the instance class.</param>
    /// <param name="copyArray">Indicates whether to copy it to a new array. If false, then a reference of the specified array is used.</param>
    public LongList(long[] array, bool copyArray)
    {
        ArgumentGuard.alts((object)array, "array");

        size = array.Length;
        // When not copying, the list uses the caller's array as its buffer. Writes through either
        // one are seen by the other until growth moves the list to a new array.
        if (copyArray)
        {
            items = new long[size];
            array.CopyTo(items, 0);
        }
        else
        {
            items = array;
        }
    }

    /// <summary>
    /// Initializes an instance of the <see cref="LongList"/> class that contains elements copied from the specified <see cref="LongList"/>.
    /// </summary>
    /// <param name="list">A list from which the elements are copied to create a new instance.</param>
    public LongList(LongList list)
    {
        ArgumentGuard.alts((object)list, "list");

        // ToArray returns an array of exactly the source's size, so the new list starts with no
        // spare capacity.
        items = list.ToArray();
        size = list.size;
    }

    #region Factory methods

    /// <summary>
    /// Creates the <see cref="LongList"/>.
    /// </summary>
    /// <returns>The <see cref="LongList"/>.</returns>
    public static LongList Create()
    {
        // Presized to 16, so the first 16 adds need no reallocation.
        return new LongList(16);
    }

    #endregion

    #region Adding methods

    /// <summary>
    /// Adds the specified item to the list.
    /// </summary>
    /// <param name="item">A item to add.</param>
    public void Add(long item)
    {
        // Grow before writing. size is bumped only after the store, so it never counts an
        // unwritten slot.
        EnsureCapacity(size + 1);
        items[size++] = item;
    }

    /// <summary>
    /// Adds the specified array to the list.
    /// </summary>
    /// <param name="items">An array to add.</param>
    public void AddRange(long[] items)
    {
        // Appending is inserting at index size, which the insert index check allows.
        InsertRange(size, items);
    }

    /// <summary>
    /// Adds the specified list to the list.
    /// </summary>
    /// <param name="items">A list to add.</param>
    public void AddRange(LongList items)
    {
        InsertRange(size, items);
    }

    #endregion

    #region Search methods

    /// <summary>
    /// Determines the index of a specific item in the list.
    /// If it does not find the item, then returns -1.
    /// </summary>
    /// <param name="item">An item to locate in the list.</param>
    /// <returns>
    /// The index of the specified item or -1.
    /// </returns>
    public int IndexOfValue(long item)
    {
        return IndexOf(0, size, item);
    }

    /// <summary>
    /// Determines the index of a specific item in the list.
    /// If it does not find the item, then returns -1.
    /// </summary>
    /// <param name="index">A zero-based index of the first occurrence of <paramref name="item"/> within the range of elements in the list that starts at the specified index.</param>
    /// <param name="count">The number of elements that should be searched.</param>
    /// <param name="item">An item to locate in the list.</param>
    /// <returns>
    /// The index of the specified item or -1.
    /// </returns>
    public int IndexOf(int index, int count, long item)
    {
        CheckRange(index, count);
        return ArrayComparer.auwy(items, index, count, item);
    }

    #endregion

    #region Checking methods

    private void CheckIndex(int index)
    {
        ArgumentGuard.alts(index, 0, size - 1, "index");
    }

    private void CheckInsertIndex(int index)
    {
        ArgumentGuard.alts(index, 0, size, "index");
    }

    private void CheckRange(int index, int count)
    {
        // Validate.
        ArgumentGuard.altt(index, "index");
        ArgumentGuard.altt(count, "count");
        // The range must end within the live elements. For example, with size 5, (3, 2) passes but
        // (3, 3) is rejected.
        if (index + count > size)
        {
            throw new ArgumentException("The given index or/and count specify an invalid offset length.");
        }
    }

    #endregion

    #region Clearing methods

    /// <summary>
    /// Clears the <see cref="LongList"/>.
    /// </summary>
    public void Clear()
    {
        // Zeroes only the live slots and keeps the buffer, so the capacity is unchanged.
        Array.Clear(items, 0, size);
        size = 0;
    }

    #endregion

    #region Containing methods

    /// <summary>
    /// Determines whether the <see cref="LongList"/> contains the specified value.
    /// </summary>
    /// <param name="value">A value to find.</param>
    /// <returns>
    /// <c>true</c> if the specified value was found; otherwise <c>false</c>.
    /// </returns>
    public bool Contains(long value)
    {
        // On an empty list the search is skipped; it would return -1 anyway.
        return (size != 0) && (IndexOf(value) >= 0);
    }

    #endregion

    #region Copying methods

    /// <summary>
    /// Copies this <see cref="LongList"/> to new array.
    /// </summary>
    /// <param name="array">The new array.</param>
    public void CopyTo(long[] array)
    {
        CopyTo(array, 0);
    }

    /// <summary>
    /// Copies this <see cref="LongList"/> to new array in specified index.
    /// </summary>
    /// <param name="array">The new array.</param>
    /// <param name="arrayIndex">An index of new array.</param>
    public void CopyTo(long[] array, int arrayIndex)
    {
        // Copies exactly size elements. The destination needs that many slots from arrayIndex, or
        // Array.Copy throws.
        Array.Copy(items, 0, array, arrayIndex, size);
    }

    /// <summary>
    /// Copies the specified range of the list to new array.
    /// </summary>
    /// <param name="index">The zero-based index in the list at which copying begins.</param>
    /// <param name="array">The new array.</param>
    /// <param name="arrayIndex">The new array index.</param>
    /// <param name="count">The zero-based number of elements in the list to copy.</param>
    public void CopyTo(int index, long[] array, int arrayIndex, int count)
    {
        CheckRange(index, count);
        Array.Copy(items, index, array, arrayIndex, count);
    }

    #endregion

    #region Growing methods

    private void EnsureCapacity(int capacity)
    {
        if (items.Length >= capacity)
        {
            return;
        }
        // Doubling policy. A capacity of 0 becomes 4, and 4 becomes 8.
        int num = items.Length == 0 ? 4 : items.Length * 2;
        // A single large insert can need more than double. For example, capacity 4, size 4, adding
        // 20 needs 24, and doubling gives only 8. If doubling overflows to a negative value, this
        // check also falls back to the requested size.
        if (num < capacity)
        {
            num = capacity;
        }
        this.SetCapacity(num);
    }

    #endregion

    #region Getting general information methods

    /// <summary>
    /// Gets the range of the elements in the list.
    /// </summary>
    /// <param name="index">The zero-based index in the list at which copying begins.</param>
    /// <param name="count">The zero-based number of elements in the list to copy.</param>
    /// <returns>The new instance.</returns>
    public LongList GetRange(int index, int count)
    {
        CheckRange(index, count);
        // The new list is sized exactly to count, and the copied values are then made live by
        // setting size.
        LongList newList = new LongList(count);
        Array.Copy(items, index, newList.items, 0, count);
        newList.size = count;
        return newList;
    }

    #endregion

    #region IndexOf methods

    /// <summary>
    /// Searches for the specified item and returns the zero-based index of the first occurrence within the entire list.
    /// </summary>
    /// <param name="item">An item to search.</param>
    /// <returns>
    /// The zero-based index of the first occurrence of <paramref name="item"/> within the entire list.
    /// </returns>
    public int IndexOf(long item)
    {
        return IndexOf(item, 0);
    }

    /// <summary>
    /// Searches for the specified item and returns the zero-based index of the first occurrence within the range of elements in the list
    /// that extends from the specified index to the last element.
    /// </summary>
    /// <param name="item">An item to search.</param>
    /// <param name="index">The zero-based starting index of the search.</param>
    /// <returns>
    /// The zero-based index of the first occurrence of <paramref name="item"/> within the range of elements in the list
    /// that extends from <paramref name="index"/> to the last element.
    /// </returns>
    public int IndexOf(long item, int index)
    {
        // Searches from index to the end. For example, size 5 and index 2 searches slots 2 to 4.
        return IndexOf(item, index, size - index);
    }

    /// <summary>
    /// Searches for the specified item and returns the zero-based index of the first occurrence
    /// within the range of elements in the list that starts at the specified index
    /// and contains the specified number of elements.
    /// </summary>
    /// <param name="item">An item to search.</param>
    /// <param name="index">A zero-based index of the first occurrence of <paramref name="item"/> within the range of elements in the list that starts at the specified index.</param>
    /// <param name="count">The number of elements that should be searched.</param>
    /// <returns>
    /// The zero-based index of the first occurrence of <paramref name="item"/> within the range of elements in the list
    /// that starts at <paramref name="index"/> and contains <paramref name="count"/> number of elements.
    /// </returns>
    public int IndexOf(long item, int index, int count)
    {
        CheckRange(index, count);
        return Array.IndexOf(items, item, index, count);
    }

    /// <summary>
    /// Inserts an item to the list at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which <paramref name="item"/> should be inserted.</param>
    /// <param name="item">An item to insert.</param>
    public void Insert(int index, long item)
    {
        CheckInsertIndex(index);
        EnsureCapacity(size + 1);
        // When index equals size this is an append, and there is nothing to shift.
        if (index < size)
        {
            // Shift the tail right by one so slot index is free. Capacity was already ensured, so
            // the copy stays in bounds.
            Array.Copy(items, index, items, index + 1, size - index);
        }
        items[index] = item;
        size++;
    }

    /// <summary>
    /// Inserts a specified array to the list at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which <paramref name="array"/> should be inserted.</param>
    /// <param name="array">An array to add.</param>
    public void InsertRange(int index, long[] array)
    {
        ArgumentGuard.alts((object)array, "array");

        InsertRangeCore(index, array, array.Length);
    }

    /// <summary>
    /// Inserts a specified list to the list at the specified index.
    /// </summary>
    /// <param name="index">The zero-based index at which <paramref name="list"/> should be inserted.</param>
    /// <param name="list">A list to add.</param>
    public void InsertRange(int index, LongList list)
    {
        ArgumentGuard.alts((object)list, "list");

        InsertRangeCore(index, list.items, list.size);
    }

    private void InsertRangeCore(int index, long[] array, int count)
    {
        CheckInsertIndex(index);
        // Nothing to insert, but the index is still validated above.
        if (count == 0)
        {
            return;
        }
        // Ensure capacity before shifting. If the buffer is reallocated, items no longer equals
        // array, and the source is read unmoved from the old buffer.
        EnsureCapacity(size + count);
        if (index < size)
        {
            Array.Copy(items, index, items, index + count, size - index);
        }
        // The source is this list's own buffer, so the shift above has moved part of it. Its first
        // part is still at [0, index), and its tail now starts at index + count. Both are copied
        // into the gap, prefix first.
        if (items == array)
        {
            Array.Copy(items, 0, items, index, index);
            Array.Copy(items, index + count, items, index * 2, size - index);
        }
        else
        {
            Array.Copy(array, 0, items, index, count);
        }
        size += count;
    }

    #endregion

    #region LastIndexOf methods

    /// <summary>
    /// Searches for the specified item and returns the zero-based index of 
    /// the last occurrence within the entire list of elements.
    /// </summary>
    /// <param name="item">An item to search.</param>
    /// <returns>The zero-based index of the last occurrence of <paramref name="item"/> 
    /// found within the entire list. If <paramref name="item"/> is not found, the return value is <c>-1</c>.</returns>
    public int LastIndexOf(long item)
    {
        if (size == 0)
        {
            return -1;
        }
        // Without this, an empty list would pass index -1 to the index check instead of answering
        // -1.
        return LastIndexOf(item, size - 1);
    }

    /// <summary>
    /// Searches for the specified item and returns the zero-based index of the last occurrence
    /// within the range of elements in the list that extends from the first element to the specified index.
    /// </summary>
    /// <param name="item">An item to search.</param>
    /// <param name="index">The zero-based starting index of the search.</param>
    /// <returns>
    /// The zero-based index of the last occurrence of item within the range of elements in the list that extends from
    /// the first element to index. If item is not found, the return value is -1.
    /// </returns>
    public int LastIndexOf(long item, int index)
    {
        // Searches backwards from index to slot 0, which is index + 1 elements.
        return LastIndexOf(item, index, index + 1);
    }

    /// <summary>
    /// Searches for the specified item and returns the zero-based index of the last occurrence
    /// within the range of elements in the list that contains the specified number of elements
    /// and ends at the specified index.
    /// </summary>
    /// <param name="item">An item to search.</param>
    /// <param name="index">The zero-based starting index of the backward search.</param>
    /// <param name="count">The number of elements in the section to search.</param>
    /// <returns>
    /// The zero-based index of the last occurrence of item within the range of elements in the list that contains
    /// count number of elements and ends at index. If item is not found, the return value is -1.
    /// </returns>
    public int LastIndexOf(long item, int index, int count)
    {
        CheckIndex(index);
        // Array.LastIndexOf walks backwards from index, so count must not exceed index + 1.
        // Mapping to the forward offset size - 1 - index lets CheckRange enforce that. For
        // example, with size 5 and index 3, the offset is 1, so count may be at most 4.
        int num = size - 1 - index;
        CheckRange(num, count);
        return Array.LastIndexOf(items, item, index, count);
    }

    #endregion

    #region Removing methods

    /// <summary>
    /// Removes the first occurrence of a specific item from the <see cref="LongList"/>.
    /// </summary>
    /// <param name="item">An item to remove.</param>
    /// <returns>
    /// <c>true</c> if <paramref name="item"/> was successfully removed; otherwise, <c>false</c>. This method also returns <c>false</c> if <paramref name="item"/> is not found.
    /// </returns>
    public bool Remove(long item)
    {
        int index = IndexOf(item);
        if (index < 0)
        {
            return false;
        }
        RemoveAt(index);
        return true;
    }

    /// <summary>
    /// Removes the item at the specified index.
    /// </summary>
    /// <param name="index">An index of the item to remove.</param>
    public void RemoveAt(int index)
    {
        CheckIndex(index);
        // Decrement first so size is the index of the last live slot. The tail after index then
        // shifts left by one.
        size--;
        if (index < size)
        {
            Array.Copy(items, index + 1, items, index, size - index);
        }
        // Zero the vacated last slot to keep the rule that slots past size hold zero.
        items[size] = defaultValue;
    }

    /// <summary>
    /// Removes the range of items in the list from the specified index.
    /// </summary>
    /// <param name="index">A start index.</param>
    /// <param name="count">The number of items to remove.</param>
    public void RemoveRange(int index, int count)
    {
        CheckRange(index, count);
        if (count == 0)
        {
            return;
        }
        // Shrink, close the gap, then zero the count slots vacated at the end.
        size -= count;
        if (index < size)
        {
            Array.Copy(items, index + count, items, index, size - index);
        }
        Array.Clear(items, size, count);
    }

    #endregion

    #region Reversing methods

    /// <summary>
    /// Reverses the order of all items in the list.
    /// </summary>
    public void Reverse()
    {
        Reverse(0, size);
    }

    /// <summary>
    /// Reverses the order of the items in the specified range in the list.
    /// </summary>
    /// <param name="index">The zero-based starting index of the range to reverse.</param>
    /// <param name="count">The number of items to reverse.</param>
    public void Reverse(int index, int count)
    {
        CheckRange(index, count);
        Array.Reverse(items, index, count);
    }

    #endregion

    #region Sorting methods

    /// <summary>
    /// Sorts all items in the list.
    /// </summary>
    public void Sort()
    {
        Sort(0, size);
    }

    /// <summary>
    /// Sorts the items in the specified range in the list.
    /// </summary>
    /// <param name="index">The zero-based starting index of the range to sort.</param>
    /// <param name="count">The number of items to sort.</param>
    public void Sort(int index, int count)
    {
        CheckRange(index, count);
        // Ascending order within the range only; elements outside it are not moved.
        Array.Sort(items, index, count);
    }

    #endregion

    #region ToArray methods

    /// <summary>
    /// Creates a new array of the same size as the number of elements in this list and copies them into it.
    /// </summary>
    /// <returns>A new array.</returns>
    public long[] ToArray()
    {
        // Always a new array of exactly size elements, never the buffer itself, even when the list
        // is full.
        long[] array = new long[size];
        Array.Copy(items, 0, array, 0, size);
        return array;
    }

    #endregion

    #region ToString methods

    /// <summary>
    /// Returns a <see cref="string"/> that represents this <see cref="LongList"/>.
    /// </summary>
    /// <returns>A <see cref="string"/> that represents this list.</returns>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < size; i++)
        {
            if (i > 0)
            {
                // Space-separated. For example, 1, 2, 3 gives "1 2 3", and an empty list gives "".
                sb.Append(' ');
            }
            sb.Append(items[i]);
        }
        return sb.ToString();
    }

    #endregion

    #region Minimization methods

    /// <summary>
    /// Sets capacity to the actual number of items if it is less than 90% current capacity.
    /// </summary>
    public void TrimExcess()
    {
        // Trims only when size is below 90% of capacity, truncated. For example, capacity 16 gives
        // 14: size 14 keeps 16 slots, and size 10 trims to 10.
        int num = (int)(items.Length * 0.9);
        if (size < num)
        {
            this.SetCapacity(size);
        }
    }

    #endregion

    #region Getting size methods

    /// <summary>
    /// Gets the number of elements that the list can contain.
    /// </summary>
    /// <value>The number of elements that the list can contain.</value>
    public int GetCapacity()
    {
        return items.Length;
    }

    /// <summary>
    /// Sets the number of elements that the list can contain.
    /// </summary>
    /// <param name="value">Capacity of the list.</param>
    public void SetCapacity(int value)
    {
        // Equal capacity returns before validation, so no new array is made.
        if (value == items.Length)
        {
            return;
        }
        ArgumentGuard.altt(value, "value");

        // Shrinking below size would drop live elements, so it is refused.
        if (value < size)
        {
            throw new ArgumentOutOfRangeException("value", "The specified capacity is less than the current size.");
        }

        // Only live elements are copied; the rest of the new buffer is zero.
        if (value > 0)
        {
            long[] array = new long[value];
            if (size > 0)
            {
                Array.Copy(items, 0, array, 0, size);
            }
            items = array;
        }
        else
        {
            // A capacity of 0 goes back to the shared empty array instead of allocating a new
            // zero-length one.
            items = EmptyArray;
        }
    }

    /// <summary>
    /// Gets the number of elements contained in the list.
    /// </summary>
    /// <value>
    /// The number of elements contained in the list.
    /// </value>
    public int GetCount()
    {
        return size;
    }

    #endregion

    #region Getting items methods

    /// <summary>
    /// Gets or sets an item with the specified index.
    /// </summary>
    /// <param name="index">An index of item which needs to be got or set.</param>
    /// <returns>An item.</returns>
    public long this[int index]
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

    #endregion

    #region Equality category

    internal bool ContentEquals(LongList obj)
    {
        if (obj == null)
            return false;
        if (object.ReferenceEquals(this, obj))
            return true;
        // Equal counts mean the indexer checks below stay in range for both lists.
        if (GetCount() != obj.GetCount())
            return false;
        for (int i = 0; i < GetCount(); i++)
        {
            if (this[i] != obj[i])
                return false;
        }
        return true;
    }

    #endregion

    #region Methods overriding category

    /// <summary>
    /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="object"/>.
    /// </summary>
    /// <param name="obj">The <see cref="object"/> to compare with the current <see cref="object"/>.</param>
    /// <returns><c>true</c> if two values are equal; otherwise, <c>false</c>.</returns>
    /// <seealso cref="LongList.ContentEquals"/>
    public override bool Equals(object obj)
    {
        if (obj == null)
            return false;
        if (object.ReferenceEquals(this, obj))
            return true;
        // Requires exactly LongList, so other types never compare equal, even if they hold the
        // same values.
        if (obj.GetType() != typeof(LongList))
            return false;
        return ContentEquals((LongList)obj);
    }

    /// <summary>Serves as the default hash function.</summary>
    /// <returns>A hash code for the current <see cref="object"/>.</returns>
    public override int GetHashCode()
    {
        // Hashes contents to agree with Equals.
        int hash = 0;
        for (int i = 0; i < size; i++)
        {
            hash = hash * 397 ^ items[i].GetHashCode();
        }
        return hash;
    }

    #endregion
}
