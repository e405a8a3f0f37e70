using System;

/// <summary>
/// Float list.
/// </summary>
internal sealed class FloatList
{
    private float[] array; // the list's elements
    private int size; // the actual size of the list
    /// <summary>
    /// Default float, which is 0. It overwrites a vacated slot after removal.
    /// </summary>
    private static float zeroValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatList"/> class that is empty.
    /// </summary>
    public FloatList()
    {
        array = emptyArray;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatList"/> class that is empty and has the
    /// specified initial array size.
    /// </summary>
    /// <param name="capacity">
    /// The specified initial size of the list.
    /// </param>
    public FloatList(int capacity)
    {
        ArgumentGuard.ThrowIfNegative(capacity, "capacity");
        array = new float[capacity];
    }

    private static readonly float[] emptyArray = new float[0];

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatList"/> class containing elements copied from
    /// the specified array.
    /// </summary>
    /// <param name="array">
    /// An array whose elements are copied to the new list.
    /// </param>
    /// <param name="cloneArray">
    /// True if the new list should use a cloned edition of the
    /// specified array, otherwise false.
    /// </param>
    public FloatList(float[] array, bool cloneArray)
    {
        ArgumentGuard.ThrowIfNull(array, "array");
        size = array.Length;
        if (cloneArray)
        {
            this.array = new float[size];
            array.CopyTo(this.array, 0);
        }
        else
        {
            this.array = array;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FloatList"/> class as a copy of the specified list.
    /// </summary>
    /// <param name="list">
    /// The list to be cloned.
    /// </param>
    public FloatList(FloatList list)
    {
        ArgumentGuard.ThrowIfNull(list, "list");
        // ToArray returns an exact-length array, so the copy's capacity equals its count.
        this.array = list.ToArray();
        size = list.size;
    }

    /// <summary>
    /// Creates a list with the default initial capacity, which is 16 entries.
    /// </summary>
    /// <returns>
    /// The created list.
    /// </returns>
    public static FloatList CreateDefault()
    {
        return new FloatList(16);
    }

    /// <summary>
    /// Adds the specified item to the end of this list.
    /// </summary>
    /// <param name="item">
    /// The item to be added.
    /// </param>
    public void Add(float item)
    {
        EnsureCapacity(size + 1);
        array[size++] = item;
    }

    /// <summary>
    /// Adds the specified array to the end of the list.
    /// </summary>
    /// <param name="array">
    /// The specified array to be added.
    /// </param>
    public void AddRange(float[] array)
    {
        InsertRange(size, array);
    }

    /// <summary>
    /// Adds the specified list to the end of the list.
    /// </summary>
    /// <param name="list">
    /// The specified list to be added.
    /// </param>
    public void AddRange(FloatList list)
    {
        InsertRange(size, list);
    }

    /// <summary>
    /// Searches the whole list for the specified item.
    /// </summary>
    /// <param name="item">
    /// The item to locate.
    /// </param>
    /// <returns>
    /// The search result for the item.
    /// </returns>
    public int IndexOf(float item)
    {
        return SearchInRange(0, size, item);
    }

    /// <summary>
    /// Searches the given range of elements in this list for the specified item.
    /// </summary>
    /// <param name="startIndex">
    /// The start index of the range to be searched.
    /// </param>
    /// <param name="count">
    /// The number of the range's elements to be searched.
    /// </param>
    /// <param name="item">
    /// The item to locate.
    /// </param>
    /// <returns>
    /// The search result for the item.
    /// </returns>
    public int SearchInRange(int startIndex, int count, float item)
    {
        CheckRangeArgs(startIndex, count);
        return ArrayComparer.BinarySearch(array, startIndex, count, item);
    }

    private void CheckIndexArg(int index)
    {
        // Valid element indices run from 0 to size - 1. On an empty list every index throws.
        ArgumentGuard.ThrowIfArgumentOutOfRange(index, 0, size - 1, "index");
    }

    private void CheckInsertIndexArg(int index)
    {
        // An insert may also target size itself, which appends.
        ArgumentGuard.ThrowIfArgumentOutOfRange(index, 0, size, "index");
    }

    /// <summary>
    /// Range checks are against size, not capacity. For example, with size 5, index 3 and count 2
    /// pass, while index 3 and count 3 throw.
    /// </summary>
    private void CheckRangeArgs(int index, int count)
    {
        ArgumentGuard.ThrowIfNegative(index, "index");
        ArgumentGuard.ThrowIfNegative(count, "count");
        if (index + count > size)
        {
            throw new ArgumentException("The given index or/and count specify an invalid offset length.");
        }
    }

    /// <summary>
    /// Clears the contents of the list.
    /// </summary>
    public void Clear()
    {
        // Only the used part is zeroed; the capacity is kept.
        Array.Clear(array, 0, size);
        size = 0;
    }

    /// <summary>
    /// Indicates whether the specified element occurs within this list.
    /// </summary>
    /// <param name="item">
    /// The item to be tested.
    /// </param>
    /// <returns>
    /// True if item occurs within this list, false otherwise.
    /// </returns>
    public bool Contains(float item)
    {
        if (size == 0)
        {
            return false;
        }
        return FindIndex(item) >= 0;
    }

    /// <summary>
    /// Copies the entire list to a compatible one-dimensional array,
    /// starting at the beginning of the target array.
    /// </summary>
    /// <param name="array">
    /// The one-dimensional array that is the destination of the
    /// elements copied from the list.
    /// </param>
    public void CopyTo(float[] array)
    {
        CopyTo(array, 0);
    }

    /// <summary>
    /// Copies the entire list to a compatible one-dimensional array, starting at the
    /// specified index of the target array.
    /// </summary>
    /// <param name="array">
    /// The one-dimensional array that is the destination of the elements copied
    /// from the list.
    /// </param>
    /// <param name="arrayIndex">
    /// The zero-based index in array at which copying begins.
    /// </param>
    public void CopyTo(float[] array, int arrayIndex)
    {
        // Array.Copy throws if the target is too short from arrayIndex for size elements.
        Array.Copy(this.array, 0, array, arrayIndex, size);
    }

    /// <summary>
    /// Copies a range of elements from this list to a compatible one-dimensional
    /// array, starting at the specified index of the target array.
    /// </summary>
    /// <param name="startIndex">
    /// The zero-based index in this list at which copying begins.
    /// </param>
    /// <param name="array">
    /// The one-dimensional array that is the destination of the elements copied
    /// from the list.
    /// </param>
    /// <param name="arrayIndex">
    /// The zero-based index in array at which copying begins.
    /// </param>
    /// <param name="count">
    /// The number of elements to copy from the current list.
    /// </param>
    public void CopyRangeTo(int startIndex, float[] array, int arrayIndex, int count)
    {
        CheckRangeArgs(startIndex, count);
        Array.Copy(this.array, startIndex, array, arrayIndex, count);
    }

    /// <summary>
    /// Doubles the capacity, starting from 4 on an empty array. If doubling is still too small, the
    /// exact size needed is used. For example, capacity 4 with 10 more items needs 14; doubling
    /// gives 8, so 14 is used.
    /// </summary>
    private void EnsureCapacity(int newSize)
    {
        if (array.Length >= newSize)
        {
            return;
        }
        int size = array.Length == 0 ? 4 : array.Length * 2;
        if (size < newSize)
        {
            size = newSize;
        }
        SetCapacity(size);
    }

    /// <summary>
    /// Returns a new list that contains a range of elements from this list,
    /// starting from the specified index.
    /// </summary>
    /// <param name="startIndex">
    /// The zero-based index at which a range of elements is extracted.
    /// </param>
    /// <param name="count">
    /// The number of elements to extract from the list.
    /// </param>
    /// <returns>
    /// Returns a new list that contains a range of elements from this list,
    /// starting from the specified index.
    /// </returns>
    public FloatList GetRange(int startIndex, int count)
    {
        CheckRangeArgs(startIndex, count);
        // The new list gets a capacity of exactly count.
        var res = new FloatList(count);
        Array.Copy(array, startIndex, res.array, 0, count);
        res.size = count;
        return res;
    }

    /// <summary>
    /// Searches for the specified item and returns the index of its first occurrence.
    /// </summary>
    /// <param name="item">
    /// The item to locate in the list.
    /// </param>
    /// <returns>
    /// The zero-based index of the first occurrence of the item, if found; otherwise, -1.
    /// </returns>
    public int FindIndex(float item)
    {
        return IndexOfFrom(item, 0);
    }

    /// <summary>
    /// Searches for the specified item in the list and returns the index of the
    /// first occurrence within the range of elements in the list that
    /// extends from the specified index.
    /// </summary>
    /// <param name="item">
    /// The item to locate in the list.
    /// </param>
    /// <param name="startIndex">
    /// The start index of the range of elements in the list.
    /// </param>
    /// <returns>
    /// The zero-based index of the first occurrence of the specified item in the
    /// range of elements in the list that extends from index to the
    /// last element, if found; otherwise, -1.
    /// </returns>
    public int IndexOfFrom(float item, int startIndex)
    {
        return IndexOfRange(item, startIndex, size - startIndex);
    }

    /// <summary>
    /// Searches for the specified item in the list and returns the index of the
    /// first occurrence within the range of elements in the list that starts at
    /// the specified index and contains the specified number of elements.
    /// </summary>
    /// <param name="item">
    /// The item to locate in the list.
    /// </param>
    /// <param name="startIndex">
    /// The start index of the range in the list.
    /// </param>
    /// <param name="count">
    /// The number of elements to search in the list.
    /// </param>
    /// <returns>
    /// The zero-based index of the first occurrence of the specified item in the
    /// range of elements in the list that starts at index and
    /// contains the specified number of elements, if found; otherwise, -1.
    /// </returns>
    public int IndexOfRange(float item, int startIndex, int count)
    {
        CheckRangeArgs(startIndex, count);
        return Array.IndexOf(array, item, startIndex, count);
    }

    /// <summary>
    /// Inserts the specified item into this list at the specified index.
    /// </summary>
    /// <param name="index">
    /// The zero-based index at which item should be inserted.
    /// </param>
    /// <param name="item">
    /// The item to insert into this list.
    /// </param>
    public void Insert(int index, float item)
    {
        CheckInsertIndexArg(index);
        // Capacity is grown before shifting, because the shift writes into slot size.
        EnsureCapacity(size + 1);
        if (index < size)
        {
            Array.Copy(array, index, array, index + 1, size - index);
        }
        array[index] = item;
        size++;
    }

    /// <summary>
    /// Inserts the elements of the specified array into this list at the given index.
    /// </summary>
    /// <param name="index">
    /// The zero-based index at which the elements should be inserted.
    /// </param>
    /// <param name="array">
    /// An array of float to be inserted into this list.
    /// </param>
    public void InsertRange(int index, float[] array)
    {
        ArgumentGuard.ThrowIfNull(array, "array");
        InsertRange(index, array, array.Length);
    }

    /// <summary>
    /// Inserts the elements of the specified list into this list at the given index.
    /// </summary>
    /// <param name="index">
    /// The zero-based index at which the elements should be inserted.
    /// </param>
    /// <param name="list">
    /// A list of elements to be inserted into this list.
    /// </param>
    public void InsertRange(int index, FloatList list)
    {
        ArgumentGuard.ThrowIfNull(list, "list");
        InsertRange(index, list.array, list.size);
    }

    /// <summary>
    /// When the source is this list's own array and no reallocation took place, the shift has
    /// already moved part of the source. The two copies rebuild it from the two halves. For
    /// example, inserting a list of 3 into itself at index 1 shifts elements 1 and 2 up by 3.
    /// Element 0 then goes to slot 1, and the shifted elements go to slots 2 and 3. If
    /// EnsureCapacity allocated a new array, the old one is unchanged and a plain copy is enough.
    /// </summary>
    private void InsertRange(int index, float[] array, int count)
    {
        CheckInsertIndexArg(index);
        // Returns before the capacity check, so an empty insert never reallocates.
        if (count == 0)
        {
            return;
        }
        EnsureCapacity(size + count);
        if (index < size)
        {
            Array.Copy(this.array, index, this.array, index + count, size - index);
        }
        if (this.array == array)
        {
            Array.Copy(this.array, 0, this.array, index, index);
            Array.Copy(this.array, index + count, this.array, index * 2, size - index);
        }
        else
        {
            Array.Copy(array, 0, this.array, index, count);
        }
        size += count;
    }

    /// <summary>
    /// Searches for the specified item and returns the index of the last occurrence
    /// within the entire list.
    /// </summary>
    /// <param name="item">
    /// The item to locate in the list.
    /// </param>
    /// <returns>
    /// The zero-based index of the last occurrence of the specified item within
    /// the entire list, if found; otherwise, -1.
    /// </returns>
    public int LastIndexOf(float item)
    {
        // Needed because size - 1 would be -1 here and fail the index check.
        if (size == 0)
        {
            return -1;
        }
        return LastIndexOfFrom(item, size - 1);
    }

    /// <summary>
    /// Searches for the specified item and returns the index of the last occurrence
    /// within the range of elements in the list that extends from the first element
    /// to the specified index.
    /// </summary>
    /// <param name="item">
    /// The item to locate in the list.
    /// </param>
    /// <param name="startIndex">
    /// The zero-based starting index of the backward search.
    /// </param>
    /// <returns>
    /// The zero-based index of the last occurrence of the specified item within
    /// the range of elements in the list that extends from the first
    /// element to index, if found; otherwise, -1.
    /// </returns>
    public int LastIndexOfFrom(float item, int startIndex)
    {
        // Searches from startIndex back to element 0, which is startIndex + 1 elements.
        return LastIndexOfRange(item, startIndex, startIndex + 1);
    }

    /// <summary>
    /// Searches for the specified item and returns the index of the last occurrence
    /// within the range of elements in the list that contains the specified number
    /// of elements and ends at the specified index.
    /// </summary>
    /// <param name="item">
    /// The item to locate in the list.
    /// </param>
    /// <param name="startIndex">
    /// The zero-based starting index of the backward search.
    /// </param>
    /// <param name="count">
    /// The number of elements in the section to search.
    /// </param>
    /// <returns>
    /// The zero-based index of the last occurrence of the specified item within the
    /// range of elements in the list that contains count number of
    /// elements and ends at index, if found; otherwise, -1.
    /// </returns>
    public int LastIndexOfRange(float item, int startIndex, int count)
    {
        CheckIndexArg(startIndex);
        // Turns the backward range into a forward one for the check. index + count <= size holds
        // exactly when count <= startIndex + 1, so the search cannot run past element 0. For
        // example, with size 10 and startIndex 3, index is 6 and count may be at most 4.
        var index = size - 1 - startIndex;
        CheckRangeArgs(index, count);
        return Array.LastIndexOf(array, item, startIndex, count);
    }

    /// <summary>
    /// Removes the first occurrence of the specified item from the list.
    /// </summary>
    /// <param name="item">
    /// The item to detect and remove from the list.
    /// </param>
    /// <returns>
    /// True if the item was successfully found and removed, false otherwise.
    /// </returns>
    public bool Remove(float item)
    {
        var index = FindIndex(item);
        if (index >= 0)
        {
            RemoveAt(index);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes the element at the specified index of the list.
    /// </summary>
    /// <param name="index">
    /// The zero-based index of the element to remove.
    /// </param>
    public void RemoveAt(int index)
    {
        CheckIndexArg(index);
        // Elements after index move down one slot, then the freed last slot is cleared.
        size--;
        if (index < size)
        {
            Array.Copy(array, index + 1, array, index, size - index);
        }
        array[size] = zeroValue;
    }

    /// <summary>
    /// Removes a range of elements from the list.
    /// </summary>
    /// <param name="startIndex">
    /// The zero-based starting index of the range of elements to remove.
    /// </param>
    /// <param name="count">
    /// The number of elements to remove.
    /// </param>
    public void RemoveRange(int startIndex, int count)
    {
        CheckRangeArgs(startIndex, count);
        if (count == 0)
        {
            return;
        }
        size -= count;
        if (startIndex < size)
        {
            Array.Copy(array, startIndex + count, array, startIndex, size - startIndex);
        }
        // Zeroes the count slots freed at the end after the tail moves down.
        Array.Clear(array, size, count);
    }

    /// <summary>
    /// Reverses the sequence of the elements in the entire list.
    /// </summary>
    public void Reverse()
    {
        ReverseRange(0, size);
    }

    /// <summary>
    /// Reverses the sequence of the elements in the specified range.
    /// </summary>
    /// <param name="startIndex">
    /// The start index of the range of elements in the list to reverse.
    /// </param>
    /// <param name="count">
    /// The number of elements in the range to reverse.
    /// </param>
    public void ReverseRange(int startIndex, int count)
    {
        CheckRangeArgs(startIndex, count);
        Array.Reverse(array, startIndex, count);
    }

    /// <summary>
    /// Sorts the elements in the entire list.
    /// </summary>
    public void Sort()
    {
        SortRange(0, size);
    }

    /// <summary>
    /// Sorts the elements in a range of elements in list.
    /// </summary>
    /// <param name="startIndex">
    /// The start index of the range of elements in the list to sort.
    /// </param>
    /// <param name="count">
    /// The number of elements in the range to sort.
    /// </param>
    public void SortRange(int startIndex, int count)
    {
        CheckRangeArgs(startIndex, count);
        Array.Sort(array, startIndex, count);
    }

    /// <summary>
    /// Copies the elements of the list to a new one-dimensional float array.
    /// </summary>
    /// <returns>The new array.</returns>
    public float[] ToArray()
    {
        var result = new float[size];
        Array.Copy(array, 0, result, 0, size);
        return result;
    }

    /// <summary>
    /// Returns the string that represents the list in whitespace separated manner.
    /// </summary>
    /// <returns>The string representation of the list.</returns>
    public override string ToString()
    {
        var sb = new System.Text.StringBuilder();
        for (int i = 0; i < size; i++)
        {
            if (i != 0)
            {
                sb.Append(' ');
            }
            // Append(float) formats with the current culture, so the decimal separator depends on
            // the thread culture.
            sb.Append(array[i]);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Trims the array of the list to the current size of the list.
    /// </summary>
    public void TrimToSize()
    {
        // Trims only when less than 90% of the array is used, to avoid reallocating for small
        // gains. For example, with capacity 16 the barrier is 14; size 13 trims to 13, while size
        // 14 keeps 16.
        const double defBarrier = 0.9;
        int barrierSize = (int)(array.Length * defBarrier);
        if (size < barrierSize)
        {
            SetCapacity(size);
        }
    }

    /// <summary>
    /// Gets the underlying array's size.
    /// </summary>
    /// <remarks>
    /// Is always bigger or equals to the current size.
    /// </remarks>
    public int GetCapacity()
    {
        return array.Length;
    }

    /// <summary>
    /// Sets the underlying array's size.
    /// </summary>
    /// <param name="value">
    /// The new capacity.
    /// </param>
    public void SetCapacity(int value)
    {
        // An unchanged capacity returns before the argument checks.
        if (value == array.Length)
        {
            return;
        }
        ArgumentGuard.ThrowIfNegative(value, "value");
        if (value < size)
        {
            throw new ArgumentOutOfRangeException("value", "The specified capacity is less than the current size.");
        }
        // A capacity of zero shares the static empty array instead of allocating one.
        if (value > 0)
        {
            var arr = new float[value];
            if (size > 0)
            {
                Array.Copy(array, 0, arr, 0, size);
            }
            array = arr;
        }
        else
        {
            array = emptyArray;
        }
    }

    /// <summary>
    /// Gets the actual size of the list.
    /// </summary>
    public int GetCount()
    {
        return size;
    }

    /// <summary>
    /// Gets or sets the element at the specified index.
    /// </summary>
    /// <param name="index">
    /// The zero-based index of the element to get or set.
    /// </param>
    public float this[int index]
    {
        get
        {
            CheckIndexArg(index);
            return array[index];
        }
        set
        {
            CheckIndexArg(index);
            array[index] = value;
        }
    }

    internal bool SequenceEquals(FloatList list)
    {
        if (list == null)
        {
            return false;
        }
        if (this == list)
        {
            return true;
        }
        if (GetCount() != list.GetCount())
        {
            return false;
        }
        // Floats are compared with !=, so a list holding NaN equals another list only when both
        // are the same instance.
        for (int i = 0; i < GetCount(); i++)
        {
            if (this[i] != list[i])
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Determine whether the specified obj's value is the same as this list.
    /// </summary>
    /// <param name="obj">
    /// The object to compare with the list.
    /// </param>
    /// <returns>
    /// True if the obj is a FloatList object and has the same value as this list,
    /// false otherwise.
    /// </returns>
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
        // Only the exact FloatList type can be equal; other objects return false.
        if (obj.GetType() != typeof(FloatList))
        {
            return false;
        }
        return SequenceEquals((FloatList)obj);
    }

    /// <summary>
    /// Gets the hash code of this instance.
    /// </summary>
    /// <returns>
    /// A 32-bit signed integer that is the hash code for this
    /// instance.
    /// </returns>
    public override int GetHashCode()
    {
        int hash = 17;
        for (int i = 0; i < size; i++)
        {
            float v = array[i];
            hash = unchecked(hash * 31 + (v == 0f ? 0 : v.GetHashCode()));
        }
        return hash;
    }
}
