/*
 * Maps int keys to objects in two parallel arrays kept sorted by key, so lookups binary-search the
 * first count slots while inserts and removes shift the tail. Add, the indexer setter and Insert
 * grow the arrays through EnsureCapacity and SetCapacity; RemoveAt shrinks the live range and
 * clears the freed slot.
 */
using System;
using System.Diagnostics;

[DebuggerStepThrough]
internal sealed class FontOptions
{
    /// <summary>
    /// keys[0..count) stays strictly ascending with no duplicates, and values[i] belongs to
    /// keys[i]; slots from count onward are unused.
    /// </summary>
    private int[] keys;
    private object[] values;
    private int count;

    public FontOptions()
    {
        keys = new int[16];
        values = new object[16];
    }

    public FontOptions(int capacity)
    {
        if (capacity < 0)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312487320));
        }

        keys = new int[capacity];
        values = new object[capacity];
    }

    public void Add(int key, object value)
    {
        // A negative result is the bitwise complement of the insertion point, which Insert takes
        // directly; a hit means the key already exists, and Add refuses duplicates.
        int index = ArrayHelper.BinarySearch(keys, 0, count, key);
        if (index >= 0)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312487343));
        }

        Insert(~index, key, value);
    }

    public int Capacity()
    {
        return keys.Length;
    }

    public void SetCapacity(int value)
    {
        if (value == keys.Length)
        {
            return;
        }

        if (value < count)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312487359));
        }

        // A value of 0, which is only possible when the map is empty, skips this branch and resets
        // to 16 slots rather than 0, so TrimExcess on an empty map leaves 16.
        if (value > 0)
        {
            int[] newKeys = new int[value];
            object[] newValues = new object[value];
            if (count > 0)
            {
                Array.Copy(keys, 0, newKeys, 0, count);
                Array.Copy(values, 0, newValues, 0, count);
            }

            keys = newKeys;
            values = newValues;
            return;
        }

        keys = new int[16];
        values = new object[16];
    }

    public int Count()
    {
        return count;
    }

    public void Clear()
    {
        count = 0;
        keys = new int[16];
        values = new object[16];
    }

    /// <summary>
    /// The copy keeps the capacity but gets fresh empty arrays and a count of 0, so it holds none
    /// of the entries.
    /// </summary>
    public FontOptions Clone()
    {
        FontOptions clone = (FontOptions)MemberwiseClone();
        clone.count = 0;
        clone.keys = new int[keys.Length];
        clone.values = new object[values.Length];
        return clone;
    }

    public bool ContainsKey(int key)
    {
        return IndexOfKey(key) >= 0;
    }

    public bool HasKey(int key)
    {
        return IndexOfKey(key) >= 0;
    }

    public bool ContainsValue(object value)
    {
        return IndexOfValue(value) >= 0;
    }

    private void EnsureCapacity(int min)
    {
        // Doubles the capacity, or starts at 16 from an empty array, but never goes below min: a
        // full 16-slot map grows to 32.
        int newCapacity = keys.Length == 0 ? 16 : keys.Length * 2;
        if (newCapacity < min)
        {
            newCapacity = min;
        }

        SetCapacity(newCapacity);
    }

    public object GetValueAt(int index)
    {
        if (index < 0 || index >= count)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312487346));
        }

        return values[index];
    }

    public int GetKeyAt(int index)
    {
        if (index < 0 || index >= count)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312487241));
        }

        return keys[index];
    }

    public object this[int key]
    {
        get
        {
            // A missing key yields null, the same as a key stored with a null value; ContainsKey
            // distinguishes the two.
            int index = IndexOfKey(key);
            if (index < 0)
            {
                return null;
            }

            return values[index];
        }
        set
        {
            // Unlike Add, an existing key is overwritten here instead of throwing.
            int index = ArrayHelper.BinarySearch(keys, 0, count, key);
            if (index >= 0)
            {
                values[index] = value;
                return;
            }

            Insert(~index, key, value);
        }
    }

    public int IndexOfKey(int key)
    {
        int index = ArrayHelper.BinarySearch(keys, 0, count, key);
        if (index < 0)
        {
            return -1;
        }

        return index;
    }

    public int IndexOfValue(object value)
    {
        // Linear scan over the live slots only, comparing with Equals; the first match wins.
        return Array.IndexOf(values, value, 0, count);
    }

    private void Insert(int index, int key, object value)
    {
        if (count == keys.Length)
        {
            EnsureCapacity(count + 1);
        }

        // Shifts the entries at and after index one slot to the right to open a gap; appending at
        // the end needs no shift.
        if (index < count)
        {
            Array.Copy(keys, index, keys, index + 1, count - index);
            Array.Copy(values, index, values, index + 1, count - index);
        }

        keys[index] = key;
        values[index] = value;
        count++;
    }

    public void RemoveAt(int index)
    {
        if (index < 0 || index >= count)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312487260));
        }

        count--;
        if (index < count)
        {
            Array.Copy(keys, index + 1, keys, index, count - index);
            Array.Copy(values, index + 1, values, index, count - index);
        }

        // Clearing the vacated last slot drops its reference so the removed value can be
        // collected.
        keys[count] = 0;
        values[count] = null;
    }

    public void Remove(int key)
    {
        int index = IndexOfKey(key);
        if (index >= 0)
        {
            RemoveAt(index);
        }
    }

    public void SetValueAt(int index, object value)
    {
        if (index < 0 || index >= count)
        {
            throw new ArgumentOutOfRangeException(StringDecoder.DecodeString(312487251));
        }

        values[index] = value;
    }

    public void TrimExcess()
    {
        SetCapacity(count);
    }
}
