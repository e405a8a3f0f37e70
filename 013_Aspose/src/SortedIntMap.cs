using System;
using System.Diagnostics;

/// <summary>
/// Keeps integer keys in sorted order, each with an associated value.
/// </summary>
[DebuggerStepThrough]
internal sealed class SortedIntMap
{
    private int[] keys;
    private object[] values;
    private int count;

    public SortedIntMap()
    {
        keys = new int[16];
        values = new object[16];
    }

    public SortedIntMap(int capacity)
    {
        if (capacity < 0)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(2013322076));
        }

        keys = new int[capacity];
        values = new object[capacity];
    }

    /// <summary>
    /// Adds a key and its value.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    public void Add(int key, object value)
    {
        // Keys stay sorted within the first count slots, so binary search gives either the match
        // or the complement of the insertion point.
        int index = ArraySearch.BinarySearch(keys, 0, this.count, key);

        // Add rejects duplicate keys, while the indexer overwrites the existing value.
        if (index >= 0)
        {
            throw new ArgumentException("Trying to insert duplicate item.");
        }

        this.Insert(~index, key, value);
    }

    /// <summary>
    /// Gets the capacity.
    /// </summary>
    public int Capacity()
    {
        return keys.Length;
    }

    /// <summary>
    /// Sets the capacity.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetCapacity(int value)
    {
        // Setting the current length does nothing; a size below the count throws.
        if (value != keys.Length)
        {
            if (value < count)
            {
                throw new ArgumentOutOfRangeException("You cannot put lower value than total total number of items.");
            }

            // A size of zero never leaves empty arrays; it resets to 16 slots, dropping any stored
            // items.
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
    }

    /// <summary>
    /// Gets the number of items.
    /// </summary>
    public int Count()
    {
        return this.count;
    }

    /// <summary>
    /// Removes all items.
    /// </summary>
    public void Clear()
    {
        this.count = 0;
        keys = new int[16];
        values = new object[16];
    }

    /// <summary>
    /// Creates an empty map with the same capacity.
    /// </summary>
    public SortedIntMap Clone()
    {
        // Only the count and arrays are replaced, so the result is empty but has the same
        // capacity.
        SortedIntMap result = (SortedIntMap)this.MemberwiseClone();

        result.count = 0;
        result.keys = new int[keys.Length];
        result.values = new object[values.Length];
        return result;
    }

    /// <summary>
    /// The contains.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    public bool ContainsKey(int key)
    {
        return this.IndexOfKey(key) >= 0;
    }

    /// <summary>
    /// Gets a value indicating whether has key.
    /// </summary>
    public bool HasKey(int key)
    {
        return IndexOfKey(key) >= 0;
    }

    /// <summary>
    /// Gets a value indicating whether the value is stored.
    /// </summary>
    public bool ContainsValue(object value)
    {
        return IndexOfValue(value) >= 0;
    }

    private void EnsureCapacity(int min)
    {
        // Growth doubles the capacity, starting at 16 when it is zero, but never goes below the
        // requested minimum.
        int newCapacity = keys.Length == 0 ? 16 : keys.Length * 2;
        if (newCapacity < min)
        {
            newCapacity = min;
        }

        SetCapacity(newCapacity);
    }

    /// <summary>
    /// Gets the value at the specified position.
    /// </summary>
    public object GetValueAt(int index)
    {
        if (index < 0 || index >= this.count)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(2013322022));
        }

        return values[index];
    }

    /// <summary>
    /// Gets the key at the specified position.
    /// </summary>
    public int GetKeyAt(int index)
    {
        if (index < 0 || index >= this.count)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(2013322029));
        }

        return keys[index];
    }

    /// <summary>
    /// Gets or sets the value stored for a key.
    /// </summary>
    /// <value>Null if the key does not exist.</value>
    public object this[int key]
    {
        get
        {
            int num = IndexOfKey(key);

            if (num < 0)
            {
                // A missing key and a key mapped to null both read as null; use ContainsKey to
                // tell them apart.
                return null;
            }

            return values[num];
        }
        set
        {
            int num = ArraySearch.BinarySearch(keys, 0, this.count, key);

            if (num >= 0)
            {
                values[num] = value;
                return;
            }

            // An unknown key is inserted at its sorted position, keeping the order.
            this.Insert(~num, key, value);
        }
    }

    /// <summary>
    /// Gets the index of the key.
    /// </summary>
    /// <value>A System.Int32 indicating the index of the key.</value>
    public int IndexOfKey(int key)
    {
        int num = ArraySearch.BinarySearch(keys, 0, this.count, key);

        if (num < 0)
        {
            return -1;
        }
        else
        {
            return num;
        }
    }

    /// <summary>
    /// The index of.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>The System.Int32.</returns>
    public int IndexOfValue(object value)
    {
        // The search is linear and limited to the used slots, so empty trailing slots never match.
        return Array.IndexOf<object>(this.values, value, 0, this.count);
    }

    /// <summary>
    /// The insert.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    private void Insert(int index, int key, object value)
    {
        if (this.count == keys.Length)
        {
            EnsureCapacity(this.count + 1);
        }

        if (index < count)
        {
            // Later entries shift one slot right to open the gap; the arrays are moved in step so
            // keys and values stay paired.
            Array.Copy(keys, index, keys, index + 1, count - index);
            Array.Copy(values, index, values, index + 1, count - index);
        }

        keys[index] = key;
        values[index] = value;
        count++;
    }

    /// <summary>
    /// The remove at.
    /// </summary>
    /// <param name="index">The index.</param>
    public void RemoveAt(int index)
    {
        if (index < 0 || index >= this.count)
        {
            throw new ArgumentOutOfRangeException("index");
        }

        this.count--;
        if (index < this.count)
        {
            Array.Copy(keys, index + 1, keys, index, this.count - index);
            Array.Copy(values, index + 1, values, index, this.count - index);
        }

        // The freed last slot is cleared so it holds no stale value reference.
        keys[this.count] = 0;
        values[this.count] = null;
    }

    /// <summary>
    /// Removes the item with the specified key.
    /// </summary>
    public void Remove(int key)
    {
        int num = IndexOfKey(key);

        if (num >= 0)
        {
            RemoveAt(num);
        }
    }

    /// <summary>
    /// Sets the value at the specified position.
    /// </summary>
    public void SetValueAt(int index, object value)
    {
        if (index < 0 || index >= this.count)
        {
            throw new ArgumentOutOfRangeException(StringTable.Get(2013321991));
        }

        values[index] = value;
    }

    /// <summary>
    /// Shrinks the capacity to the number of items.
    /// </summary>
    public void TrimToSize()
    {
        SetCapacity(this.count);
    }
}
