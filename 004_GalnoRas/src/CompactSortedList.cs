/*
 * Keeps integer keys in ascending order with a parallel array of values, so lookups use binary
 * search and positions can be read back in key order. Storage is allocated lazily, and a null
 * values array marks the unallocated state that most members check first. Keys start in a short
 * array and move, one way, to an int array as soon as a key outside -32768..32767 is stored. Every
 * insert goes through a binary search for the slot, then through an InsertAt overload that grows
 * capacity before shifting the tail right. Clear drops all storage, so the next write starts again
 * with short keys.
 */
using System;
using System.Diagnostics;

/// <summary>
/// Sorted list of values keyed by integers. Keys are kept as shorts until a key
/// does not fit, then all keys are widened to ints.
/// </summary>
[DebuggerStepThrough]
internal sealed class CompactSortedList
{
    /// <summary>
    /// Live key store while every key fits in a short; once values is allocated, exactly one of
    /// shortKeys and intKeys is non-null.
    /// </summary>
    private short[] shortKeys;
    private int[] intKeys;
    /// <summary>
    /// values[i] belongs to the key at index i of whichever key array is live, and both arrays are
    /// always allocated with the same length.
    /// </summary>
    private object[] values;
    /// <summary>
    /// Number of used slots; slots from count up to the capacity hold nothing.
    /// </summary>
    private int count;

    public CompactSortedList()
    {
        shortKeys = null;
        intKeys = null;
        values = null;
    }

    /// <summary>
    /// A capacity of zero gives zero-length arrays; the first insert then grows them to 16 slots
    /// through GrowShortKeys.
    /// </summary>
    public CompactSortedList(int initialCapacity)
    {
        if (initialCapacity < 0)
            throw new ArgumentOutOfRangeException("initialCapacity");
        shortKeys = new short[initialCapacity];
        intKeys = null;
        values = new object[initialCapacity];
    }

    protected int GetInitialCapacity()
    {
        return 16;
    }

    /// <summary>
    /// Creates 16 short-key slots on first use and does nothing once values exists, so a widened
    /// list is never reset to shorts here.
    /// </summary>
    private void EnsureAllocated()
    {
        if (values != null)
            return;
        shortKeys = new short[GetInitialCapacity()];
        intKeys = null;
        values = new object[GetInitialCapacity()];
    }

    /// <summary>
    /// Copies each short key into an int array of the same length; values are not moved, so every
    /// key still lines up with its value.
    /// </summary>
    private void WidenKeys()
    {
        EnsureAllocated();
        intKeys = new int[shortKeys.Length];
        for (int i = 0; i < shortKeys.Length; i++)
            intKeys[i] = shortKeys[i];
        shortKeys = null;
    }

    /// <summary>
    /// A duplicate key throws ArgumentException. Example: with short keys {-5, 100}, Add(40000, v)
    /// is out of the short range, so the keys are widened and 40000 is inserted at index 2.
    /// </summary>
    public void Add(int key, object value)
    {
        EnsureAllocated();
        if (intKeys != null)
        {
            AddIntKey(key, value);
            return;
        }
        // Only keys outside the short range trigger widening.
        if (key > 32767 || key < -32768)
        {
            WidenKeys();
            AddIntKey(key, value);
            return;
        }
        AddShortKey((short)key, value);
    }

    private void AddIntKey(int key, object value)
    {
        EnsureAllocated();
        // A non-negative result means the key already exists; otherwise ~index is the insertion
        // point that keeps keys ascending.
        int index = ArrayComparer.BinarySearch(intKeys, 0, count, key);
        if (index >= 0)
            throw new ArgumentException("duplicate");
        InsertAt(~index, key, value);
    }

    private void AddShortKey(short key, object value)
    {
        EnsureAllocated();
        int index = ArrayComparer.BinarySearch(shortKeys, 0, count, key);
        if (index >= 0)
            throw new ArgumentException("duplicate");
        InsertAt(~index, key, value);
    }

    public int GetCapacity()
    {
        if (values == null)
            return 0;
        if (intKeys == null)
            return shortKeys.Length;
        return intKeys.Length;
    }

    /// <summary>
    /// Resizes whichever key array is live, allocating the default storage first if none exists.
    /// </summary>
    public void SetCapacity(int capacity)
    {
        EnsureAllocated();
        if (intKeys != null)
        {
            SetIntKeysCapacity(capacity);
            return;
        }
        SetShortKeysCapacity(capacity);
    }

    private void SetIntKeysCapacity(int capacity)
    {
        if (capacity == intKeys.Length)
            return;
        // Shrinking below count would discard entries, so it is rejected.
        if (capacity < count)
            throw new ArgumentOutOfRangeException("value");
        // Zero capacity, which is only reachable when count is 0, reallocates the default 16 slots
        // instead of making empty arrays.
        if (capacity > 0)
        {
            int[] newKeys = new int[capacity];
            object[] newValues = new object[capacity];
            if (count > 0)
            {
                Array.Copy(intKeys, 0, newKeys, 0, count);
                Array.Copy(values, 0, newValues, 0, count);
            }
            intKeys = newKeys;
            values = newValues;
            return;
        }
        intKeys = new int[GetInitialCapacity()];
        values = new object[GetInitialCapacity()];
    }

    private void SetShortKeysCapacity(int capacity)
    {
        if (capacity == shortKeys.Length)
            return;
        if (capacity < count)
            throw new ArgumentOutOfRangeException("value");
        if (capacity > 0)
        {
            short[] newKeys = new short[capacity];
            object[] newValues = new object[capacity];
            if (count > 0)
            {
                Array.Copy(shortKeys, 0, newKeys, 0, count);
                Array.Copy(values, 0, newValues, 0, count);
            }
            shortKeys = newKeys;
            values = newValues;
            return;
        }
        shortKeys = new short[GetInitialCapacity()];
        values = new object[GetInitialCapacity()];
    }

    public int Count()
    {
        if (values == null)
            return 0;
        return count;
    }

    /// <summary>
    /// Frees all storage; the next write reallocates 16 short-key slots, so a widened list returns
    /// to short keys.
    /// </summary>
    public void Clear()
    {
        count = 0;
        intKeys = null;
        shortKeys = null;
        values = null;
    }

    /// <summary>
    /// Gives a list with the same key width and capacity but no entries. MemberwiseClone shares the
    /// array references, which are then replaced with fresh empty arrays, and count is reset. An
    /// unallocated list is cloned as it is.
    /// </summary>
    protected CompactSortedList CloneStructure()
    {
        if (values == null)
            return (CompactSortedList)MemberwiseClone();
        EnsureAllocated();
        CompactSortedList clone = (CompactSortedList)MemberwiseClone();
        clone.count = 0;
        if (intKeys != null)
            clone.intKeys = new int[intKeys.Length];
        else
            clone.shortKeys = new short[shortKeys.Length];
        clone.values = new object[values.Length];
        return clone;
    }

    public bool ContainsKey(int key)
    {
        if (values == null)
            return false;
        return IndexOfKey(key) >= 0;
    }

    public bool HasKey(int key)
    {
        if (values == null)
            return false;
        return IndexOfKey(key) >= 0;
    }

    /// <summary>
    /// Returns true at the first key found; an empty keys array gives false.
    /// </summary>
    public bool ContainsAnyKey(int[] keys)
    {
        if (values == null)
            return false;
        for (int i = 0; i < keys.Length; i++)
        {
            if (HasKey(keys[i]))
                return true;
        }
        return false;
    }

    public bool ContainsValue(object value)
    {
        if (values == null)
            return false;
        return IndexOfValue(value) >= 0;
    }

    private void GrowIntKeys(int minimum)
    {
        // Doubles the capacity, or starts at 16 from zero, but never goes below minimum; a full
        // 16-slot list grows to 32.
        int capacity = intKeys.Length == 0 ? 16 : intKeys.Length * 2;
        if (capacity < minimum)
            capacity = minimum;
        SetIntKeysCapacity(capacity);
    }

    private void GrowShortKeys(int minimum)
    {
        int capacity = shortKeys.Length == 0 ? 16 : shortKeys.Length * 2;
        if (capacity < minimum)
            capacity = minimum;
        SetShortKeysCapacity(capacity);
    }

    public object GetValueAt(int index)
    {
        if (values == null || index < 0 || index >= count)
            throw new ArgumentOutOfRangeException("index");
        return values[index];
    }

    public int GetKeyAt(int index)
    {
        if (values == null || index < 0 || index >= count)
            throw new ArgumentOutOfRangeException("index");
        if (intKeys == null)
            return shortKeys[index];
        return intKeys[index];
    }

    /// <summary>
    /// Get returns null both for a missing key and for a key stored with null. Set replaces the
    /// value of an existing key or inserts a new one, widening keys as Add does, and never throws
    /// on a duplicate.
    /// </summary>
    public object this[int key]
    {
        get
        {
            if (values == null)
                return null;
            int index = IndexOfKey(key);
            if (index < 0)
                return null;
            return values[index];
        }
        set
        {
            EnsureAllocated();
            if (intKeys != null)
            {
                SetIntKeyValue(key, value);
                return;
            }
            if (key > 32767 || key < -32768)
            {
                WidenKeys();
                SetIntKeyValue(key, value);
                return;
            }
            SetShortKeyValue((short)key, value);
        }
    }

    private void SetIntKeyValue(int key, object value)
    {
        EnsureAllocated();
        int index = ArrayComparer.BinarySearch(intKeys, 0, count, key);
        if (index >= 0)
        {
            values[index] = value;
            return;
        }
        InsertAt(~index, key, value);
    }

    private void SetShortKeyValue(short key, object value)
    {
        EnsureAllocated();
        int index = ArrayComparer.BinarySearch(shortKeys, 0, count, key);
        if (index >= 0)
        {
            values[index] = value;
            return;
        }
        InsertAt(~index, key, value);
    }

    public int IndexOfKey(int key)
    {
        if (values == null)
            return -1;
        int index;
        // In short mode an out-of-range key cannot be present. The guard also stops the cast from
        // wrapping: (short)65536 is 0 and would otherwise match key 0.
        if (intKeys != null)
            index = ArrayComparer.BinarySearch(intKeys, 0, count, key);
        else
            index = key > 32767 || key < -32768
                ? -1 : ArrayComparer.BinarySearch(shortKeys, 0, count, (short)key);
        if (index < 0)
            return -1;
        return index;
    }

    public int IndexOfValue(object value)
    {
        if (values == null)
            return -1;
        // Linear search over used slots only, using default object equality.
        return Array.IndexOf<object>(values, value, 0, count);
    }

    private void InsertAt(int index, int key, object value)
    {
        EnsureAllocated();
        // Grows before shifting so that the shift has room for one more entry.
        if (count == intKeys.Length)
            GrowIntKeys(count + 1);
        // Moves the tail right by one to open the slot; inserting at count needs no shift.
        if (index < count)
        {
            Array.Copy(intKeys, index, intKeys, index + 1, count - index);
            Array.Copy(values, index, values, index + 1, count - index);
        }
        intKeys[index] = key;
        values[index] = value;
        count++;
    }

    private void InsertAt(int index, short key, object value)
    {
        EnsureAllocated();
        if (count == shortKeys.Length)
            GrowShortKeys(count + 1);
        if (index < count)
        {
            Array.Copy(shortKeys, index, shortKeys, index + 1, count - index);
            Array.Copy(values, index, values, index + 1, count - index);
        }
        shortKeys[index] = key;
        values[index] = value;
        count++;
    }

    public void RemoveAt(int index)
    {
        if (values == null || index < 0 || index >= count)
            throw new ArgumentOutOfRangeException("index");
        count--;
        if (index < count)
        {
            if (intKeys != null)
                Array.Copy(intKeys, index + 1, intKeys, index, count - index);
            else
                Array.Copy(shortKeys, index + 1, shortKeys, index, count - index);
            Array.Copy(values, index + 1, values, index, count - index);
        }
        // Zeroes the freed last slot so the array drops its reference to the removed value.
        if (intKeys != null)
            intKeys[count] = 0;
        else
            shortKeys[count] = 0;
        values[count] = null;
    }

    public void Remove(int key)
    {
        // A missing key is ignored.
        int index = IndexOfKey(key);
        if (index >= 0)
            RemoveAt(index);
    }

    /// <summary>
    /// Replaces a value in place without touching keys, so order is kept.
    /// </summary>
    public void SetValueAt(int index, object value)
    {
        EnsureAllocated();
        if (index < 0 || index >= count)
            throw new ArgumentOutOfRangeException("index");
        values[index] = value;
    }

    public void TrimToSize()
    {
        // With count 0, this reallocates 16 slots unless the capacity is already 0.
        SetCapacity(count);
    }
}
