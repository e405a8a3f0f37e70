using System;
using System.Text;

/// <summary>
/// Integers vector
/// </summary>
internal sealed class IntList
{
    /// <summary>
    /// Slots from size up to items.Length are kept zero by Clear, RemoveAt and RemoveRange.
    /// </summary>
    private int[] items;

    private int size;

    /// <summary>
    /// Constructor
    /// </summary>
    public IntList()
    {
        // Default capacity is 16.
        items = new int[16];
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="capacity">capacity</param>
    public IntList(int capacity)
    {
        if (capacity < 0)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596699415));
        }

        // Capacity 0 is allowed; the first Add then grows the array to 16.
        items = new int[capacity];
    }

    /// <summary>
    /// Capacity
    /// </summary>
    public int GetCapacity()
    {
        return items.Length;
    }

    /// <summary>
    /// Capacity
    /// </summary>
    public void SetCapacity(int value)
    {
        if (value != items.Length)
        {
            // size is never negative, so any negative value throws here too.
            if (value < size)
            {
                throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596699418));
            }

            // A value of 0, reachable only when empty, resets the array to 16 slots rather than
            // none.
            if (value > 0)
            {
                int[] dest = new int[value];
                if (size > 0)
                {
                    Array.Copy(items, 0, dest, 0, size);
                }

                items = dest;
            }
            else
            {
                items = new int[16];
            }
        }
    }

    /// <summary>
    /// Count
    /// </summary>
    public int GetCount()
    {
        return size;
    }

    /// <summary>
    /// Vector is read only
    /// </summary>
    public bool IsReadOnly()
    {
        return false;
    }

    /// <summary>
    /// Vector has a fixed size
    /// </summary>
    public bool IsFixedSize()
    {
        return false;
    }

    /// <summary>
    /// Vector is synchronized
    /// </summary>
    public bool IsSynchronized()
    {
        return false;
    }

    /// <summary>
    /// Syncronization object
    /// </summary>
    public object GetSyncRoot()
    {
        // Returns the list itself; nothing in this class locks on it.
        return this;
    }

    /// <summary>
    /// Indexer
    /// </summary>
    public int this[int index]
    {
        get
        {
            if (index < 0 || index >= size)
            {
                throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596699393));
            }

            return items[index];
        }
        set
        {
            if (index < 0 || index >= size)
            {
                throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596699508));
            }

            items[index] = value;
        }
    }

    /// <summary>
    /// Add an element
    /// </summary>
    public int Add(int value)
    {
        // Grows only when full. The return value is the new element's index.
        if (size == items.Length)
        {
            EnsureCapacity(size + 1);
        }

        items[size] = value;
        return size++;
    }

    /// <summary>
    /// Searches the specified range of elements for a value
    /// </summary>
    public int BinarySearchRange(int index, int count, int value)
    {
        if (index < 0 || count < 0)
        {
            throw new ArgumentOutOfRangeException((index < 0) ? ResourceCache.Lookup(596699503) : ResourceCache.Lookup(596699515));
        }

        if (size - index < count)
        {
            throw new ArgumentException(ResourceCache.Lookup(596699475));
        }

        return ArraySearch.d(items, index, count, value);
    }

    /// <summary>
    /// Searches all elements for a value
    /// </summary>
    public int BinarySearch(int value)
    {
        return BinarySearchRange(0, GetCount(), value);
    }

    /// <summary>
    /// Clears items
    /// </summary>
    public void Clear()
    {
        // Only used slots are zeroed; capacity is kept.
        Array.Clear(items, 0, size);
        size = 0;
    }

    /// <summary>
    /// Returns a copy of this object
    /// </summary>
    public IntList Clone()
    {
        // The copy's capacity equals size, so a clone of an empty list has capacity 0.
        IntList copy = new IntList(size);
        copy.size = size;
        Array.Copy(items, 0, copy.items, 0, size);
        return copy;
    }

    /// <summary>
    /// Returns True if the list contains the specified element
    /// </summary>
    public bool Contains(int value)
    {
        for (int i = 0; i < size; i++)
        {
            if (value == items[i])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Ensures capacity is not less than specified value
    /// </summary>
    private void EnsureCapacity(int value)
    {
        if (items.Length < value)
        {
            // Doubles, starting at 16 for an empty array, but never below the request: 16 becomes
            // 32.
            int num = ((items.Length == 0) ? 16 : (items.Length * 2));
            if (num < value)
            {
                num = value;
            }

            SetCapacity(num);
        }
    }

    /// <summary>
    /// Returns index of a specified item
    /// </summary>
    public int IndexOf(int value)
    {
        // The search stops at size, so zeroed slots past the end never match a search for 0.
        return Array.IndexOf(items, value, 0, size);
    }

    /// <summary>
    /// Returns index of a specified item
    /// </summary>
    public int IndexOfFrom(int value, int startIndex)
    {
        // startIndex equal to size is allowed and yields -1. A negative startIndex is rejected by
        // Array.IndexOf with ArgumentOutOfRangeException.
        if (startIndex > size)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596699469));
        }

        return Array.IndexOf(items, value, startIndex, size - startIndex);
    }

    /// <summary>
    /// Returns index of a specified item
    /// </summary>
    public int IndexOfRange(int value, int startIndex, int count)
    {
        // Negative startIndex or count are left for Array.IndexOf to reject.
        if (startIndex + count > size)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596699312));
        }

        return Array.IndexOf(items, value, startIndex, count);
    }

    /// <summary>
    /// Inserts a new element at a specified position
    /// </summary>
    public void Insert(int index, int value)
    {
        if (index < 0 || index > size)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596699303));
        }

        if (size == items.Length)
        {
            EnsureCapacity(size + 1);
        }

        if (index < size)
        {
            // Shifts the tail right by one before the new value is written.
            Array.Copy(items, index, items, index + 1, size - index);
        }

        items[index] = value;
        size++;
    }

    /// <summary>
    /// Returns index of the last occurence of a specified item in the list.
    /// </summary>
    public int LastIndexOf(int value)
    {
        // Searches backward over the whole list. An empty list returns -1 in LastIndexOfRange
        // before any validation.
        return LastIndexOfRange(value, size - 1, size);
    }

    /// <summary>
    /// Returns index of the last occurence of a specified item in the list.
    /// </summary>
    public int LastIndexOfFrom(int value, int startIndex)
    {
        if (startIndex >= size)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596699306));
        }

        return LastIndexOfRange(value, startIndex, startIndex + 1);
    }

    /// <summary>
    /// Returns the index of the last occurence of a specified item in the list.
    /// </summary>
    public int LastIndexOfRange(int value, int startIndex, int count)
    {
        if (size == 0)
        {
            return -1;
        }

        if (startIndex < 0 || count < 0)
        {
            throw new ArgumentOutOfRangeException((startIndex < 0) ? ResourceCache.Lookup(596699281) : ResourceCache.Lookup(596699515));
        }

        // The backward range may not pass index 0; for example, startIndex 2 allows count up to 3.
        if (startIndex >= size || count > startIndex + 1)
        {
            throw new ArgumentOutOfRangeException((startIndex >= size) ? ResourceCache.Lookup(596699281) : ResourceCache.Lookup(596699515));
        }

        return Array.LastIndexOf(items, value, startIndex, count);
    }

    /// <summary>
    /// Removes the first occurence of a specified item from the list
    /// </summary>
    public void Remove(int value)
    {
        int index = IndexOf(value);
        if (index >= 0)
        {
            RemoveAt(index);
        }
    }

    /// <summary>
    /// Removes an element at the specified position
    /// </summary>
    public void RemoveAt(int index)
    {
        if (index < 0 || index >= size)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596699278));
        }

        size--;
        if (index < size)
        {
            Array.Copy(items, index + 1, items, index, size - index);
        }

        // Clears the vacated slot to keep the tail zero.
        items[size] = 0;
    }

    /// <summary>
    /// Removes a range of elements
    /// </summary>
    public void RemoveRange(int index, int count)
    {
        if (index < 0 || count < 0)
        {
            throw new ArgumentOutOfRangeException((index < 0) ? ResourceCache.Lookup(596699503) : ResourceCache.Lookup(596699515));
        }

        if (size - index < count)
        {
            throw new ArgumentException(ResourceCache.Lookup(596699475));
        }

        if (count > 0)
        {
            int num = size;
            size -= count;
            if (index < size)
            {
                Array.Copy(items, index + count, items, index, size - index);
            }

            // Zeroes every slot vacated by the removal.
            while (num > size)
            {
                items[--num] = 0;
            }
        }
    }

    /// <summary>
    /// Reverses the order of elements
    /// </summary>
    public void Reverse()
    {
        ReverseRange(0, GetCount());
    }

    /// <summary>
    /// Reverses the order of elements in the specified range
    /// </summary>
    public void ReverseRange(int index, int count)
    {
        if (index < 0 || count < 0)
        {
            throw new ArgumentOutOfRangeException((index < 0) ? ResourceCache.Lookup(596699503) : ResourceCache.Lookup(596699515));
        }

        if (size - index < count)
        {
            throw new ArgumentException(ResourceCache.Lookup(596699475));
        }

        Array.Reverse(items, index, count);
    }

    /// <summary>
    /// Sorts elements
    /// </summary>
    public void Sort()
    {
        SortRange(0, GetCount());
    }

    /// <summary>
    /// Sorts elements in the specified range
    /// </summary>
    public void SortRange(int index, int count)
    {
        if (index < 0 || count < 0)
        {
            throw new ArgumentOutOfRangeException((index < 0) ? ResourceCache.Lookup(596699503) : ResourceCache.Lookup(596699515));
        }

        if (size - index < count)
        {
            throw new ArgumentException(ResourceCache.Lookup(596699475));
        }

        Array.Sort(items, index, count);
    }

    /// <summary>
    /// Returns an array of integers containing copies of the elements of the list.
    /// </summary>
    public int[] ToArray()
    {
        int[] array = new int[size];
        Array.Copy(items, 0, array, 0, size);
        return array;
    }

    /// <summary>
    /// Capacity equal count
    /// </summary>
    public void TrimToSize()
    {
        // An empty list keeps 16 slots, as SetCapacity maps 0 to 16.
        SetCapacity(size);
    }

    /// <summary>
    /// For debugging
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        // Items are joined by single spaces, for example 1 2 3. An empty list gives an empty
        // string.
        for (int i = 0; i < GetCount(); i++)
        {
            stringBuilder.Append(this[i]);
            if (i < GetCount() - 1)
            {
                stringBuilder.Append(' ');
            }
        }

        return stringBuilder.ToString();
    }
}
