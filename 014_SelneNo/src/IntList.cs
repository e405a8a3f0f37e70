/*
 * Keeps a growable list of ints in a backing array, with size counting the live elements at its
 * front. Every index check uses size, not capacity. Add and Insert grow the array through
 * EnsureCapacity, which doubles it, and SetCapacity, which copies the live elements across. Clear
 * and the Remove methods write 0 into slots that fall out of use. Searching, sorting and reversing
 * delegate to System.Array or ArrayUtil over the live range only.
 */
using System;

internal sealed class IntList
{
    /// <summary>
    /// Backing store; slots from size to the end are unused and are reset to 0 by Clear and the
    /// Remove methods.
    /// </summary>
    private int[] items;
    /// <summary>
    /// Number of live elements, never more than items.Length.
    /// </summary>
    private int size;

    public IntList()
    {
        items = new int[16];
    }

    public IntList(int capacity)
    {
        // A capacity of 0 is accepted; the first Add then grows the array to 16 slots.
        if (capacity < 0)
            throw new ArgumentOutOfRangeException($"'{nameof(capacity)}' can not be less than zero.");
        items = new int[capacity];
    }

    public int GetCapacity()
    {
        return items.Length;
    }

    public void SetCapacity(int value)
    {
        // Asking for the current length does nothing.
        if (value != items.Length)
        {
            // The array can never shrink below the live element count.
            if (value < size)
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522890208));

            // A requested capacity of 0, possible only on an empty list, gives a fresh 16-slot
            // array instead of an empty one.
            if (value > 0)
            {
                int[] newItems = new int[value];
                if (size > 0)
                    System.Array.Copy(items, 0, newItems, 0, size);
                items = newItems;
                return;
            }

            items = new int[16];
        }
    }

    public int GetCount()
    {
        return size;
    }

    public bool IsFixedSize()
    {
        return false;
    }

    public bool IsReadOnly()
    {
        return false;
    }

    public bool IsSynchronized()
    {
        return false;
    }

    public object SyncRoot()
    {
        return this;
    }

    [System.Runtime.CompilerServices.IndexerName("Item")]
    public int this[int index]
    {
        get
        {
            // Indexes are checked against size, so slots between size and capacity cannot be read
            // or written.
            if (index < 0 || index >= size)
                throw new ArgumentOutOfRangeException($"'{nameof(index)}' can not be less than zero or greater than size.");
            return items[index];
        }
        set
        {
            if (index < 0 || index >= size)
                throw new ArgumentOutOfRangeException($"'{nameof(index)}' can not be less than zero or greater than size.");
            items[index] = value;
        }
    }

    public int Add(int value)
    {
        // Growth happens only when the array is full.
        if (size == items.Length)
            EnsureCapacity(size + 1);
        items[size] = value;
        // Post-increment returns the index the value was stored at.
        return size++;
    }

    public int BinarySearch(int index, int count, int value)
    {
        if (index < 0 || count < 0)
            throw new ArgumentOutOfRangeException(index < 0 ? nameof(index) : nameof(count));

        // The range must end within size; with size 10, index 8 and count 3 only 2 elements
        // remain, so this throws.
        if (size - index < count)
            throw new ArgumentException("index and count do not denote a valid range of elements");

        // A binary search only gives a meaningful answer when the range is sorted.
        return ArrayUtil.BinarySearch(items, index, count, value);
    }

    public int BinarySearch(int value)
    {
        return BinarySearch(0, GetCount(), value);
    }

    public void Clear()
    {
        // Only live slots are zeroed; capacity is kept.
        System.Array.Clear(items, 0, size);
        size = 0;
    }

    public IntList Clone()
    {
        // The clone's capacity equals size, so a clone of an empty list starts with capacity 0.
        IntList clone = new IntList(size);
        clone.size = size;
        System.Array.Copy(items, 0, clone.items, 0, size);
        return clone;
    }

    public bool Contains(int item)
    {
        for (int i = 0; i < size; i++)
            if (item == items[i])
                return true;

        return false;
    }

    private void EnsureCapacity(int minCapacity)
    {
        if (items.Length < minCapacity)
        {
            // Capacity doubles, so 16 becomes 32, and an empty array jumps straight to 16.
            int newCapacity = items.Length == 0 ? 16 : items.Length * 2;
            // If doubling still falls short of the requested minimum, the minimum is used.
            if (newCapacity < minCapacity)
                newCapacity = minCapacity;
            SetCapacity(newCapacity);
        }
    }

    public int IndexOf(int item)
    {
        // The search stops at size so zero padding past the end is never matched.
        return System.Array.IndexOf(items, item, 0, size);
    }

    public int IndexOf(int item, int index)
    {
        // index may equal size, which searches zero elements and returns -1.
        if (index > size)
            throw new ArgumentOutOfRangeException($"'{nameof(index)}' can not be greater than size.");
        return System.Array.IndexOf(items, item, index, size - index);
    }

    public int IndexOf(int item, int index, int count)
    {
        if (index + count > size)
            throw new ArgumentOutOfRangeException("unexpected end of index");
        return System.Array.IndexOf(items, item, index, count);
    }

    public void Insert(int index, int value)
    {
        if (index < 0 || index > size)
            throw new ArgumentOutOfRangeException($"'{nameof(index)}' can not be less than zero or greater than size.");

        if (size == items.Length) EnsureCapacity(size + 1);
        // Shifts the tail right by one to open the slot; index == size appends without shifting.
        if (index < size)
        {
            System.Array.Copy(items, index, items, index + 1, size - index);
        }

        items[index] = value;
        size++;
    }

    public int LastIndexOf(int item)
    {
        // With size 0 this passes index -1, which the size check in the three-argument overload
        // turns into -1.
        return LastIndexOf(item, size - 1, size);
    }

    public int LastIndexOf(int item, int index)
    {
        if (index >= size) throw new ArgumentOutOfRangeException("'index' can not be greater or equal than capacity");
        // Searches backwards from index down to element 0, covering index + 1 elements.
        return LastIndexOf(item, index, index + 1);
    }

    public int LastIndexOf(int item, int index, int count)
    {
        if (size == 0)
            return -1;

        if (index < 0 || count < 0)
            throw new ArgumentOutOfRangeException(index < 0 ? "index" : "count");

        // count may not exceed index + 1, or the backward search would run past element 0.
        if (index >= size || count > index + 1)
            throw new ArgumentOutOfRangeException(index >= size ? "index" : "count");

        return System.Array.LastIndexOf(items, item, index, count);
    }

    public void Remove(int item)
    {
        // Only the first occurrence is removed; a missing value is ignored.
        int index = IndexOf(item);

        if (index >= 0)
            RemoveAt(index);
    }

    public void RemoveAt(int index)
    {
        if (index < 0 || index >= size)
            throw new ArgumentOutOfRangeException($"'{nameof(index)}' can not be less than zero or greater than size.");

        size--;
        if (index < size)
        {
            // Shifts later elements left over the removed one before the vacated last slot is
            // zeroed.
            System.Array.Copy(items, index + 1, items, index, size - index);
        }
        items[size] = 0;
    }

    public void RemoveRange(int index, int count)
    {
        if (index < 0 || count < 0)
            throw new ArgumentOutOfRangeException(index < 0 ? "index" : "count");

        if (size - index < count)
            throw new ArgumentException("index and count do not denote a valid range of elements");

        if (count > 0)
        {
            // With size 10, index 2 and count 3, size becomes 7, elements 5..9 move to 2..6, and
            // slots 7..9 are zeroed.
            int startIndex = size;
            size -= count;
            if (index < size)
            {
                System.Array.Copy(items, index + count, items, index, size - index);
            }
            while (startIndex > size)
                items[--startIndex] = 0;
        }
    }
    public void Reverse()
    {
        Reverse(0, GetCount());
    }
    public void Reverse(int index, int count)
    {
        if (index < 0 || count < 0)
            throw new ArgumentOutOfRangeException(index < 0 ? nameof(index) : nameof(count));

        if (size - index < count)
            throw new ArgumentException("index and count do not denote a valid range of elements");

        System.Array.Reverse(items, index, count);
    }

    public void Sort()
    {
        Sort(0, GetCount());
    }

    public void Sort(int index, int count)
    {
        if (index < 0 || count < 0)
            throw new ArgumentOutOfRangeException(index < 0 ? nameof(index) : nameof(count));
        if (size - index < count)
            throw new ArgumentException("index and count do not denote a valid range of elements");
        // Sorts the range in ascending numeric order.
        System.Array.Sort(items, index, count);
    }

    public int[] ToArray()
    {
        // Returns a new array holding the live elements only, with no padding.
        int[] array = new int[size];
        System.Array.Copy(items, 0, array, 0, size);
        return array;
    }

    public void TrimToSize()
    {
        // On an empty list this leaves a 16-slot array, because SetCapacity treats 0 specially.
        SetCapacity(size);
    }

    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < GetCount(); i++)
        {
            sb.Append(this[i]);
            // Values are separated by single spaces with none after the last; [1, 2, 3] becomes "1
            // 2 3".
            if (i < GetCount() - 1)
                sb.Append(' ');
        }
        return sb.ToString();
    }
}
