/*
 * Keeps int keys in ascending order in one array, with each value at the same index in a parallel
 * array; only the first count slots are live. Lookups binary-search the keys. Insertions shift
 * later entries right, removals shift them left and clear the freed slot, and capacity grows by
 * doubling.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

[DebuggerStepThrough]
internal sealed class SortedIntObjectList
{
    /// <summary>
    /// Keys are ascending and unique in slots 0..count-1; slots past count are unused.
    /// </summary>
    private int[] keys;
    private object[] values;
    private int count;


    public SortedIntObjectList()
    {
        this.keys = new int[16];
        this.values = new object[16];
    }

    /// <summary>
    /// A capacity of 0 is allowed; the first insert then grows the arrays to 16.
    /// </summary>
    public SortedIntObjectList(int capacity)
    {
        if (capacity < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109583952));
        }

        this.keys = new int[capacity];
        this.values = new object[capacity];
    }

    /// <summary>
    /// Rejects a key that already exists. A negative search result is taken as the bitwise
    /// complement of the insertion point.
    /// </summary>
    public void Add(int index, object value)
    {
        int num = ArrayHelper3.BinarySearch(keys, 0, count, index);
        if (num >= 0)
        {
            throw new ArgumentException(StringTable.DecodeString(2109583967));
        }

        this.Insert(~num, index, value);
    }

    public int GetCapacity()
    {
        return this.keys.Length;
    }

    /// <summary>
    /// Shrinking below count throws, and live entries are copied into the new arrays. A value of 0,
    /// which is allowed only when the list is empty, resets both arrays to 16 slots instead of
    /// emptying them.
    /// </summary>
    public void SetCapacity(int value)
    {
        if (value != this.keys.Length)
        {
            if (value < this.count)
            {
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109583951));
            }

            if (value > 0)
            {
                var destinationArray = new int[value];
                var destinationArray2 = new object[value];
                if (this.count > 0)
                {
                    Array.Copy(keys, 0, destinationArray, 0, count);
                    Array.Copy(values, 0, destinationArray2, 0, count);
                }

                this.keys = destinationArray;
                this.values = destinationArray2;
            }
            else
            {
                this.keys = new int[16];
                this.values = new object[16];
            }
        }
    }

    public int GetCount()
    {
        return this.count;
    }

    public void Clear()
    {
        count = 0;
        keys = new int[16];
        values = new object[16];
    }

    public SortedIntObjectList Clone()
    {
        var clone = (SortedIntObjectList)MemberwiseClone();
        clone.count = 0;
        clone.keys = new int[this.keys.Length];
        clone.values = new object[this.values.Length];
        
        return clone;
    }

    public bool ContainsKey(int index)
    {
        return this.IndexOfKey(index) >= 0;
    }

    public bool HasKey(int index)
    {
        return this.IndexOfKey(index) >= 0;
    }

    public bool ContainsValue(object value)
    {
        return this.IndexOfValue(value) >= 0;
    }

    /// <summary>
    /// Doubles the capacity, e.g. 16 to 32, unless the requested size is larger.
    /// </summary>
    private void EnsureCapacity(int num)
    {
        int num2 = this.keys.Length == 0 ? 16 : (this.keys.Length * 2);
        if (num2 < num)
        {
            num2 = num;
        }

        this.SetCapacity(num2);
    }

    public object GetValueAt(int index)
    {
        if (index < 0 || index >= count)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109583994));
        }

        return this.values[index];
    }

    public int GetKeyAt(int index)
    {
        if (index < 0 || index >= count)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109583969));
        }

        return this.keys[index];
    }

    /// <summary>
    /// The int argument is a key, not a position. The getter returns null for a missing key; the
    /// setter overwrites an existing key or inserts a new one in order.
    /// </summary>
    [IndexerName("Item")]
    public object this[int index]
    {
        get
        {
            int num = this.IndexOfKey(index);
            if (num < 0)
            {
                return null;
            }

            return this.values[num];
        }

        set
        {
            int num = ArrayHelper3.BinarySearch(keys, 0, count, index);
            if (num >= 0)
            {
                this.values[num] = value;
                return;
            }

            this.Insert(~num, index, value);
        }
    }

    public int IndexOfKey(int index)
    {
        int num = ArrayHelper3.BinarySearch(keys, 0, count, index);
        if (num < 0)
        {
            return -1;
        }

        return num;
    }

    /// <summary>
    /// Searches only the live values, linearly, with Array.IndexOf's equality.
    /// </summary>
    public int IndexOfValue(object value)
    {
        return Array.IndexOf(values, value, 0, count);
    }

    /// <summary>
    /// Example: with keys [2,5,9], inserting 7 at index 2 moves 9 to index 3 and gives [2,5,7,9].
    /// </summary>
    private void Insert(int index, int key, object value)
    {
        if (this.count == this.keys.Length)
        {
            this.EnsureCapacity(this.count + 1);
        }

        if (index < this.count)
        {
            Array.Copy(keys, index, keys, index + 1, count - index);
            Array.Copy(values, index, values, index + 1, count - index);
        }

        this.keys[index] = key;
        this.values[index] = value;
        this.count++;
    }

    /// <summary>
    /// The vacated last slot is reset, so the values array no longer holds a reference to the
    /// removed object.
    /// </summary>
    public void RemoveAt(int index)
    {
        if (index < 0 || index >= this.count)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109583980));
        }

        count--;
        if (index < count)
        {
            Array.Copy(keys, index + 1, keys, index, count - index);
            Array.Copy(values, index + 1, values, index, count - index);
        }

        keys[count] = 0;
        values[count] = null;
    }

    /// <summary>
    /// Missing keys are ignored without error.
    /// </summary>
    public void Remove(int index)
    {
        int num = this.IndexOfKey(index);
        if (num >= 0)
        {
            this.RemoveAt(num);
        }
    }

    public void SetValueAt(int index, object value)
    {
        if (index < 0 || index >= this.count)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109583771));
        }

        this.values[index] = value;
    }

    /// <summary>
    /// For an empty list this calls SetCapacity(0), which leaves 16 slots rather than none.
    /// </summary>
    public void TrimToSize()
    {
        this.SetCapacity(count);
    }
}
