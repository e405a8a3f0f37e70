/*
 * A growable array list of ShapeDescriptor values. items is the backing array and size is the
 * count in use; slots from size up to items.Length are spare and are reset to the default value on
 * removal or clearing. Every public index or range is checked against size before Array methods
 * touch the backing array. Growth goes through EnsureCapacity, which doubles the array, and
 * SetCapacity, which reallocates it.
 */
using System;
using System.Text;

internal sealed class ItemList3
{
    /// <summary>
    /// A shared zero-length array for empty lists, so nothing is allocated until the first add.
    /// </summary>
    private static readonly ShapeDescriptor[] EmptyItems = new ShapeDescriptor[] { };
    private static ShapeDescriptor DefaultItem = default(ShapeDescriptor);

    private ShapeDescriptor[] items;
    private int size;

    public ItemList3()
    {
        this.items = ItemList3.EmptyItems;
    }

    public ItemList3(int capacity)
    {
        ArgumentGuard.byjm(capacity, StringTable.cgza(1247038791));
        this.items = new ShapeDescriptor[capacity];
    }

    public ItemList3(ShapeDescriptor[] values) : this(values, true)
    {
    }

    public ItemList3(ShapeDescriptor[] values, bool clone)
    {
        ArgumentGuard.byjl(values, StringTable.cgza(1247038768));
        this.size = values.Length;
        // With clone false the list uses the caller's array directly, so writes through either one
        // are visible to the other until the list grows.
        if (clone)
        {
            this.items = new ShapeDescriptor[this.size];
            values.CopyTo(this.items, 0);
        }
        else
        {
            this.items = values;
        }
    }

    public ItemList3(ItemList3 other)
    {
        ArgumentGuard.byjl(other, StringTable.cgza(1247038764));
        // ToArray copies only the used part, so the new list's capacity equals the other list's
        // count.
        this.items = other.ToArray();
        this.size = other.size;
    }

    public static ItemList3 Create()
    {
        ItemList3 result = new ItemList3(16);
        return result;
    }

    public void Add(ShapeDescriptor item)
    {
        this.EnsureCapacity(this.size + 1);
        this.items[this.size++] = item;
    }

    public void AddRange(ShapeDescriptor[] items)
    {
        this.InsertRange(this.size, items);
    }

    public void AddRange(ItemList3 items)
    {
        this.InsertRange(this.size, items);
    }

    private void CheckIndex(int index)
    {
        ArgumentGuard.byjl(index, 0, this.size - 1, StringTable.cgza(1247038745));
    }

    private void CheckInsertIndex(int index)
    {
        ArgumentGuard.byjl(index, 0, this.size, StringTable.cgza(1247038745));
    }

    private void CheckRange(int index, int rangeLength)
    {
        ArgumentGuard.byjm(index, StringTable.cgza(1247038745));
        ArgumentGuard.byjm(rangeLength, StringTable.cgza(1247038741));
        // Both values are first guarded by ArgumentGuard.byjm. A range may end exactly at size: on
        // a list of size 5, index 3 with length 2 passes, but length 3 throws.
        if (index + rangeLength > this.size)
        {
            throw new ArgumentException(StringTable.cgza(1247038721));
        }
    }

    public void Clear()
    {
        // Only the used slots are cleared; the capacity is kept.
        Array.Clear(this.items, 0, this.size);
        this.size = 0;
    }

    public bool Contains(ShapeDescriptor value)
    {
        if (this.size == 0)
        {
            return false;
        }
        return this.IndexOf(value) >= 0;
    }

    public void CopyTo(ShapeDescriptor[] array)
    {
        this.CopyTo(array, 0);
    }

    public void CopyTo(ShapeDescriptor[] array, int index)
    {
        Array.Copy(this.items, 0, array, index, this.size);
    }

    public void CopyRangeTo(int index, ShapeDescriptor[] array, int arrayIndex, int count)
    {
        this.CheckRange(index, count);
        Array.Copy(this.items, index, array, arrayIndex, count);
    }

    private void EnsureCapacity(int newCapacity)
    {
        if (this.items.Length >= newCapacity)
        {
            return;
        }
        // Capacity doubles, starting at 4 for an empty array, but never falls below what was
        // asked. A full capacity-4 list grows to 8 for one more item, while a request for 10 goes
        // straight to 10.
        int newCapacity2 = (this.items.Length == 0 ? 4 : (this.items.Length * 2));
        if (newCapacity2 < newCapacity)
        {
            newCapacity2 = newCapacity;
        }
        this.SetCapacity(newCapacity2);
    }

    public ItemList3 GetRange(int index, int rangeLength)
    {
        this.CheckRange(index, rangeLength);
        ItemList3 result = new ItemList3(rangeLength);
        Array.Copy(this.items, index, result.items, 0, rangeLength);
        result.size = rangeLength;
        return result;
    }

    public int IndexOf(ShapeDescriptor value)
    {
        return this.IndexOf(value, 0);
    }

    public int IndexOf(ShapeDescriptor value, int startIndex)
    {
        return this.IndexOf(value, startIndex, this.size - startIndex);
    }

    public int IndexOf(ShapeDescriptor value, int startIndex, int count)
    {
        this.CheckRange(startIndex, count);
        return Array.IndexOf(this.items, value, startIndex, count);
    }

    public void Insert(int index, ShapeDescriptor value)
    {
        this.CheckInsertIndex(index);
        this.EnsureCapacity(this.size + 1);
        if (index < this.size)
        {
            Array.Copy(this.items, index, this.items, index + 1, this.size - index);
        }
        this.items[index] = value;
        this.size++;
    }

    public void InsertRange(int index, ShapeDescriptor[] items)
    {
        ArgumentGuard.byjl(items, StringTable.cgza(1247038768));
        this.InsertItems(index, items, items.Length);
    }

    public void InsertRange(int index, ItemList3 items)
    {
        ArgumentGuard.byjl(items, StringTable.cgza(1247038764));
        this.InsertItems(index, items.items, items.size);
    }

    private void InsertItems(int index, ShapeDescriptor[] items, int itemsLength)
    {
        this.CheckInsertIndex(index);
        if (itemsLength == 0)
        {
            return;
        }
        this.EnsureCapacity(this.size + itemsLength);
        if (index < this.size)
        {
            Array.Copy(this.items, index, this.items, index + itemsLength, this.size - index);
        }
        // This branch handles inserting the list into itself. After the shift, the original items
        // sit before index and after index + itemsLength, and both parts are copied into the gap.
        // For example, inserting [a,b,c] into itself at 1 produces [a,b,c,?,b,c], then
        // [a,a,c,?,b,c], and finally [a,a,b,c,b,c].
        if (this.items == items)
        {
            Array.Copy(this.items, 0, this.items, index, index);
            Array.Copy(this.items, index + itemsLength, this.items, index * 2, this.size - index);
        }
        else
        {
            Array.Copy(items, 0, this.items, index, itemsLength);
        }
        this.size += itemsLength;
    }

    public int LastIndexOf(ShapeDescriptor value)
    {
        return this.size == 0 ? -1 : this.LastIndexOf(value, this.size - 1);
    }

    public int LastIndexOf(ShapeDescriptor value, int startIndex)
    {
        // Searches backwards from startIndex through startIndex + 1 items, that is, down to index
        // 0.
        return this.LastIndexOf(value, startIndex, startIndex + 1);
    }

    public int LastIndexOf(ShapeDescriptor value, int startIndex, int count)
    {
        this.CheckIndex(startIndex);
        int num = this.size - 1 - startIndex;
        this.CheckRange(num, count);
        return Array.LastIndexOf(this.items, value, startIndex, count);
    }

    public bool Remove(ShapeDescriptor value)
    {
        int index = this.IndexOf(value);
        if (index >= 0)
        {
            this.RemoveAt(index);
            return true;
        }
        return false;
    }

    public void RemoveAt(int index)
    {
        this.CheckIndex(index);
        // After the shift, the old last slot is reset to DefaultItem so the spare slot holds no
        // stale value.
        this.size--;
        if (index < this.size)
        {
            Array.Copy(this.items, index + 1, this.items, index, this.size - index);
        }
        this.items[this.size] = ItemList3.DefaultItem;
    }

    public void RemoveRange(int index, int rangeLength)
    {
        this.CheckRange(index, rangeLength);
        if (rangeLength == 0)
        {
            return;
        }
        this.size -= rangeLength;
        if (index < this.size)
        {
            Array.Copy(this.items, index + rangeLength, this.items, index, this.size - index);
        }
        // The freed tail of rangeLength slots is cleared after the shift.
        Array.Clear(this.items, this.size, rangeLength);
    }

    public void Reverse()
    {
        this.Reverse(0, this.size);
    }

    public void Reverse(int index, int rangeLength)
    {
        this.CheckRange(index, rangeLength);
        Array.Reverse(this.items, index, rangeLength);
    }

    public ShapeDescriptor[] ToArray()
    {
        ShapeDescriptor[] result = new ShapeDescriptor[this.size];
        Array.Copy(this.items, 0, result, 0, this.size);
        return result;
    }

    public override string ToString()
    {
        StringBuilder result = new StringBuilder();
        for (int index = 0; index < this.size; index++)
        {
            if (index != 0)
            {
                result.Append(' ');
            }
            result.Append(this.items[index]);
        }
        return result.ToString();
    }

    public void TrimExcess()
    {
        // Shrinks only when less than 90% of capacity is used. With capacity 100 the threshold is
        // 90, so 89 items shrink the array to 89 while 90 items leave it alone.
        int num = (int)((double)this.items.Length * 0.9);
        if (this.size < num)
        {
            this.SetCapacity(this.size);
        }
    }

    public int GetCapacity()
    {
        return this.items.Length;
    }

    public void SetCapacity(int value)
    {
        if (value == this.items.Length)
        {
            return;
        }
        ArgumentGuard.byjm(value, StringTable.cgza(1247080929));
        if (value < this.size)
        {
            throw new ArgumentOutOfRangeException(StringTable.cgza(1246947708), StringTable.cgza(1247038641));
        }
        // A capacity of 0 returns to the shared empty array. A value below size throws before
        // anything is copied.
        if (value > 0)
        {
            ShapeDescriptor[] array = new ShapeDescriptor[value];
            if (this.size > 0)
            {
                Array.Copy(this.items, 0, array, 0, this.size);
            }
            this.items = array;
        }
        else
        {
            this.items = ItemList3.EmptyItems;
        }
    }

    public int Count()
    {
        return this.size;
    }

    public ShapeDescriptor this[int index]
    {
        get
        {
            // Indexes are checked against size, not capacity, so spare slots can never be read or
            // written.
            this.CheckIndex(index);
            return this.items[index];
        }
        set
        {
            this.CheckIndex(index);
            this.items[index] = value;
        }
    }
}
