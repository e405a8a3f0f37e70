/*
 * Growable list of RectangleF values backed by an array, with size kept apart from the array's
 * capacity. Add and insert operations grow the array through EnsureCapacity, and removals shift
 * the tail down and clear freed slots. Every indexed access is checked against size rather than
 * capacity. Equality and hashing compare the stored elements in order.
 */
using System;
using System.Drawing;

internal sealed class RectangleList
{
    /// <summary>
    /// Shared zero-length array used whenever capacity is zero, so empty lists allocate nothing.
    /// </summary>
    readonly static RectangleF[] emptyItems = new RectangleF[0];
    static RectangleF defaultItem;

    RectangleF[] items = emptyItems;
    int size;
    public RectangleList()
    {
        items = emptyItems;
    }
    public RectangleList(int capacity)
    {
        ArgumentGuard.ThrowIfNegative(capacity, "capacity");

        items = new RectangleF[capacity];
    }
    public RectangleList(RectangleF[] array, bool deepCopy)
    {
        ArgumentGuard.ThrowIfNull(array, "array");

        size = array.Length;

        // Without a deep copy the list uses the caller's array directly, so writes through either
        // are visible to the other until the list grows into a new array.
        if (true == deepCopy)
        {
            items = new RectangleF[size];
            array.CopyTo(items, 0);
        }
        else
        {
            items = array;
        }
    }

    public RectangleList(RectangleList list)
    {
        ArgumentGuard.ThrowIfNull(list, "list");

        // ToArray returns exactly size elements, so the copy starts with capacity equal to the
        // source's size.
        items = list.ToArray();
        size = list.size;
    }
    public static RectangleList Create()
    {
        return new RectangleList(16);
    }

    public void Add(RectangleF item)
    {
        EnsureCapacity(size + 1);

        items[size] = item;

        size++;
    }
    public void AddRange(RectangleF[] array)
    {
        InsertRange(size, array);
    }
    public void AddRange(RectangleList list)
    {
        InsertRange(size, list);
    }

    void CheckIndex(int index)
    {
        ArgumentGuard.ThrowIfOutOfRange(index, 0, size - 1, "index");
    }
    void CheckInsertIndex(int index)
    {
        ArgumentGuard.ThrowIfOutOfRange(index, 0, size, "index");
    }
    void CheckRange(int index, int count)
    {
        ArgumentGuard.ThrowIfNegative(index, "index");
        ArgumentGuard.ThrowIfNegative(count, "count");

        // An empty range at the end is allowed: with size 5, index 5 and count 0 passes, while
        // index 4 and count 2 throws.
        if (index + count > size)
            throw new ArgumentException("The given index or/and count specify an invalid offset length.");
    }

    public void Clear()
    {
        // Only the used slots are cleared; capacity is kept for reuse.
        Array.Clear(items, 0, size);
        size = 0;
    }
    public bool Contains(RectangleF item)
    {
        if (0 == size)
            return false;

        return 0 <= IndexOf(item);
    }

    public void CopyTo(RectangleF[] array)
    {
        CopyTo(array, 0);
    }
    public void CopyTo(RectangleF[] array, int arrayIndex)
    {
        Array.Copy(items, 0, array, arrayIndex, size);
    }
    public void CopyTo(int index, RectangleF[] array, int arrayIndex, int count)
    {
        CheckRange(index, count);
        Array.Copy(items, index, array, arrayIndex, count);
    }

    void EnsureCapacity(int count)
    {
        if (items.Length >= count)
            return;

        // Growth starts at 4 and then doubles, but never below what is needed: capacity 4 needing
        // 5 becomes 8, while capacity 4 needing 20 from an InsertRange becomes 20.
        var capacity = items.Length == 0
                ? 4
                : items.Length * 2;

        if (capacity < count)
            capacity = count;

        SetCapacity(capacity);
    }

    public RectangleList GetRange(int index, int count)
    {
        CheckRange(index, count);

        RectangleList range = new RectangleList(count);

        Array.Copy(items, index, range.items, 0, count);

        range.size = count;

        return range;
    }
    public int IndexOf(RectangleF item)
    {
        return IndexOf(item, 0);
    }
    public int IndexOf(RectangleF item, int index)
    {
        return IndexOf(item, index, size - index);
    }

    public int IndexOf(RectangleF item, int index, int count)
    {
        CheckRange(index, count);

        return Array.IndexOf(items, item, index, count);
    }
    public void Insert(int index, RectangleF item)
    {
        CheckInsertIndex(index);
        EnsureCapacity(size + 1);

        if (index < size)
            Array.Copy(items, index, items, index + 1, size - index);

        items[index] = item;
        size++;
    }
    public void InsertRange(int index, RectangleF[] array)
    {
        ArgumentGuard.ThrowIfNull(array, "array");

        InsertItems(index, array, array.Length);
    }

    public void InsertRange(int index, RectangleList list)
    {
        ArgumentGuard.ThrowIfNull(list, "list");

        InsertItems(index, list.items, list.size);
    }
    void InsertItems(int index, RectangleF[] array, int count)
    {
        CheckInsertIndex(index);

        if (0 == count)
            return;

        EnsureCapacity(size + count);

        // The tail from index is moved up by count first, opening a gap for the new items.
        if (index < size)
            Array.Copy(items, index, items, index + count, size - index);

        // When the source is this list's own backing array, the tail has just moved, so the gap is
        // filled from two pieces: the items before index, then the moved tail. With A,B,C and
        // capacity 8, inserting the list into itself at 1 gives A,A,B,C,B,C.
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

    public int LastIndexOf(RectangleF item)
    {
        return size == 0 ? -1 : LastIndexOf(item, size - 1);
    }
    public int LastIndexOf(RectangleF item, int index)
    {
        // A count of index + 1 makes the backward search cover every slot from index down to 0.
        return LastIndexOf(item, index, index + 1);
    }

    public int LastIndexOf(RectangleF item, int index, int count)
    {
        CheckIndex(index);

        var start = size - (1 + index);

        CheckRange(start, count);

        return Array.LastIndexOf(items, item, index, count);
    }
    public bool Remove(RectangleF item)
    {
        var index = IndexOf(item);

        if (0 <= index)
        {
            RemoveAt(index);
            return true;
        }
        return false;
    }
    public void RemoveAt(int index)
    {
        CheckIndex(index);

        // The freed last slot is reset to the default rectangle so no stale value is left past
        // size.
        size--;

        if (index < size)
            Array.Copy(items, index + 1, items, index, size - index);

        items[size] = defaultItem;
    }
    public void RemoveRange(int index, int count)
    {
        CheckRange(index, count);

        if (0 == count)
            return;

        size -= count;

        if (index < size)
            Array.Copy(items, index + count, items, index, size - index);

        // The count slots freed at the end are cleared, matching RemoveAt.
        Array.Clear(items, size, count);
    }
    public void Reverse()
    {
        Reverse(0, size);
    }
    public void Reverse(int index, int count)
    {
        CheckRange(index, count);

        Array.Reverse(items, index, count);
    }

    public RectangleF[] ToArray()
    {
        var array = new RectangleF[size];

        Array.Copy(items, 0, array, 0, size);

        return array;
    }
    public override string ToString()
    {
        var builder = new System.Text.StringBuilder();

        for (int i = 0; i < size; ++i)
        {
            if (0 != i)
                builder.Append(' ');

            builder.Append(items[i]);
        }
        return builder.ToString();
    }
    public void TrimExcess()
    {
        // Shrinks only when less than 90% is used: with capacity 20 the threshold is 18, so size
        // 10 trims to 10 while size 19 keeps 20.
        var threshold = (int)(items.Length * 0.9);

        if (size < threshold)
            SetCapacity(size);
    }
    public int GetCapacity()
    {
        return items.Length;
    }
    public void SetCapacity(int value)
    {
        // An unchanged capacity returns before any validation, and zero falls back to the shared
        // empty array.
        if (value == items.Length)
            return;

        ArgumentGuard.ThrowIfNegative(value, "value");

        if (value < size)
            throw new ArgumentOutOfRangeException("value", "The specified capacity is less than the current size.");

        if (0 < value)
        {
            var newItems = new RectangleF[value];
            if (0 < size)
                Array.Copy(items, 0, newItems, 0, size);
            items = newItems;
        }
        else
        {
            items = emptyItems;
        }
    }

    public int GetCount()
    {
        return size;
    }

    public RectangleF this[int index]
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

    internal bool ContentEquals(RectangleList other)
    {
        if (null == other)
            return false;

        if (this == other)
            return true;

        if (GetCount() != other.GetCount())
            return false;

        for (int i = 0; i < GetCount(); ++i)
        {
            var left = this[i];
            var right = other[i];

            // RectangleF's equality operator compares location and size component by component.
            if (left != right)
                return false;
        }
        return true;
    }

    public override bool Equals(object obj)
    {
        if (null == obj)
            return false;

        if (this == obj)
            return true;

        // The exact type is required, and contents rather than reference decide equality.
        return obj.GetType() == typeof(RectangleList)
                && ContentEquals((RectangleList)obj);
    }
    public override int GetHashCode()
    {
        // Hashes contents to agree with Equals.
        int hash = 0;
        for (int i = 0; i < size; i++)
        {
            // Multiplying by 397 before each XOR makes the hash depend on element order, as
            // ContentEquals does.
            hash = hash * 397 ^ items[i].GetHashCode();
        }
        return hash;
    }
}
