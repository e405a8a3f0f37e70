/*
 * Sorted map from int keys to objects, stored as a keys array and a values array whose entries
 * share an index, with count marking the live prefix. Storage is allocated lazily: a null values
 * array means nothing is allocated, and reads answer empty. Keys start out in a short array and
 * move to an int array the first time a key outside the short range is written; they never move
 * back until Clear. Put rejects duplicate keys, while the indexer setter overwrites them. Both
 * reach InsertAt, which keeps keys ordered by taking the complement of a negative ArrayUtil2.ctkr
 * result as the insertion point.
 */
using System;

[System.Diagnostics.DebuggerStepThrough]
internal class IntObjectMap
{
    /// <summary>
    /// When storage is allocated, exactly one of shortKeys and intKeys is non-null, and that one
    /// sets the key width for every key-side operation.
    /// </summary>
    private short[] shortKeys;
    private int[] intKeys;
    private object[] values;
    /// <summary>
    /// Number of live entries; slots from count to the end of the arrays hold default keys and null
    /// values.
    /// </summary>
    private int count;

    public IntObjectMap()
    {
        shortKeys = null;
        intKeys = null;
        values = null;
    }

    /// <summary>
    /// A capacity of zero is allowed and gives zero-length arrays; the first insert then grows them
    /// to 16 slots.
    /// </summary>
    public IntObjectMap(int capacity)
    {
        if (capacity < 0) {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076875814));
        }
        shortKeys = new short[capacity];
        intKeys = null;
        values = new object[capacity];
    }

    /// <summary>
    /// Used both for lazy allocation and when a resize is asked for zero slots, so an override
    /// changes both paths.
    /// </summary>
    protected virtual int GetInitialCapacity()
    {
        return 16;
    }

    /// <summary>
    /// Fresh storage is always short-keyed, which is why Put and the indexer check the key range
    /// after this call.
    /// </summary>
    private void EnsureAllocated()
    {
        if (values != null) {
            return;
        }
        shortKeys = new short[GetInitialCapacity()];
        intKeys = null;
        values = new object[GetInitialCapacity()];
    }

    /// <summary>
    /// Each short is widened into an int array of the same length, so count and the values array
    /// stay valid.
    /// </summary>
    private void PromoteToIntKeys()
    {
        EnsureAllocated();
        intKeys = new int[shortKeys.Length];
        for (int i = 0; i < shortKeys.Length; i++) {
            intKeys[i] = shortKeys[i];
        }
        shortKeys = null;
    }

    public virtual void Put(int key, object value)
    {
        EnsureAllocated();
        if (intKeys != null) {
            PutIntKey(key, value);
            return;
        }
        // Only keys outside the short range trigger promotion, and once promoted the map never goes
        // back to short keys.
        if (key > 32767 || key < -32768) {
            PromoteToIntKeys();
            PutIntKey(key, value);
            return;
        }
        PutShortKey((short)key, value);
    }

    private void PutIntKey(int key, object value)
    {
        EnsureAllocated();
        // A non-negative search result means the key already exists, so Put throws. Otherwise
        // ~index is the insertion point. Example: keys [3, 7] and key 5 give ~1, and the insert at
        // 1 yields [3, 5, 7].
        int index = ArrayUtil2.ctkr(intKeys, 0, count, key);
        if (index >= 0) {
            throw new ArgumentException(StringTable2.Lookup(-2076876767));
        }
        InsertAt(~index, key, value);
    }

    private void PutShortKey(short key, object value)
    {
        EnsureAllocated();
        int index = ArrayUtil2.ctkr(shortKeys, 0, count, key);
        if (index >= 0) {
            throw new ArgumentException(StringTable2.Lookup(-2076876767));
        }
        InsertAt(~index, key, value);
    }

    public int Capacity()
    {
        // An unallocated map reports zero capacity, although the first write allocates
        // GetInitialCapacity slots.
        if (values == null) {
            return 0;
        }
        if (intKeys == null) {
            return shortKeys.Length;
        }
        return intKeys.Length;
    }

    public void SetCapacity(int capacity)
    {
        // On an unallocated map this allocates the initial arrays first and then resizes them to
        // the requested capacity.
        EnsureAllocated();
        if (intKeys != null) {
            ResizeIntKeys(capacity);
            return;
        }
        ResizeShortKeys(capacity);
    }

    private void ResizeIntKeys(int capacity)
    {
        if (capacity != intKeys.Length) {
            // Shrinking below the live count would drop entries, so it throws instead.
            if (capacity < count) {
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076875817));
            }
            if (capacity > 0) {
                int[] newKeys = new int[capacity];
                object[] newValues = new object[capacity];
                if (count > 0) {
                    Array.Copy(intKeys, 0, newKeys, 0, count);
                    Array.Copy(values, 0, newValues, 0, count);
                }
                intKeys = newKeys;
                values = newValues;
                return;
            }
            // A requested capacity of zero with no live entries resets to GetInitialCapacity slots
            // rather than to empty arrays.
            intKeys = new int[GetInitialCapacity()];
            values = new object[GetInitialCapacity()];
        }
    }

    private void ResizeShortKeys(int capacity)
    {
        if (capacity != shortKeys.Length) {
            if (capacity < count) {
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076875828));
            }
            if (capacity > 0) {
                short[] newKeys = new short[capacity];
                object[] newValues = new object[capacity];
                if (count > 0) {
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
    }

    /// <summary>
    /// Reports 0 before allocation even though count is not reset until Clear.
    /// </summary>
    public virtual int Count()
    {
        if (values != null) {
            return count;
        }
        return 0;
    }

    public virtual void Clear()
    {
        // Dropping all arrays returns the map to the unallocated, short-keyed state.
        count = 0;
        intKeys = null;
        shortKeys = null;
        values = null;
    }

    /// <summary>
    /// MemberwiseClone would share this map's arrays. The clone therefore gets fresh, empty arrays
    /// of the same length and key width, and count is reset to 0. An unallocated map clones as an
    /// unallocated map.
    /// </summary>
    protected IntObjectMap CloneEmpty()
    {
        if (values == null) {
            return (IntObjectMap)MemberwiseClone();
        }
        EnsureAllocated();
        IntObjectMap clone = (IntObjectMap)MemberwiseClone();
        clone.count = 0;
        if (intKeys != null) {
            clone.intKeys = new int[intKeys.Length];
        } else {
            clone.shortKeys = new short[shortKeys.Length];
        }
        clone.values = new object[values.Length];
        return clone;
    }

    public virtual bool ContainsKey(int key)
    {
        if (values == null) {
            return false;
        }
        return IndexOfKey(key) >= 0;
    }

    /// <summary>
    /// Same test as ContainsKey.
    /// </summary>
    public virtual bool HasKey(int key)
    {
        if (values == null) {
            return false;
        }
        return IndexOfKey(key) >= 0;
    }

    public virtual bool ContainsAnyKey(int[] keys)
    {
        if (values == null) {
            return false;
        }
        // Stops at the first key found; an empty array gives false.
        for (int i = 0; i < keys.Length; i++) {
            if (HasKey(keys[i])) {
                return true;
            }
        }
        return false;
    }

    public bool ContainsValue(object value)
    {
        if (values == null) {
            return false;
        }
        // Array.IndexOf over the live range compares values with Equals, so this is a linear scan.
        return IndexOfValue(value) >= 0;
    }

    private void GrowIntKeys(int minimum)
    {
        // Doubles the array, starts from 16 when it is empty, and never goes below minimum.
        // Example: 16 slots with count 16 grow to 32.
        int capacity = intKeys.Length == 0 ? 16 : intKeys.Length * 2;
        if (capacity < minimum) {
            capacity = minimum;
        }
        ResizeIntKeys(capacity);
    }

    private void GrowShortKeys(int minimum)
    {
        int capacity = shortKeys.Length == 0 ? 16 : shortKeys.Length * 2;
        if (capacity < minimum) {
            capacity = minimum;
        }
        ResizeShortKeys(capacity);
    }

    /// <summary>
    /// The index is a position in key order, not a key.
    /// </summary>
    public virtual object ValueAt(int index)
    {
        if (values == null || index < 0 || index >= count) {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076875783));
        }
        return values[index];
    }

    public virtual int KeyAt(int index)
    {
        if (values == null || index < 0 || index >= count) {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076875786));
        }
        if (intKeys == null) {
            return shortKeys[index];
        }
        return intKeys[index];
    }

    /// <summary>
    /// A missing key and a key stored with a null value both read as null; use ContainsKey to tell
    /// them apart.
    /// </summary>
    public virtual object this[int key]
    {
        get {
            if (values == null) {
                return null;
            }
            int index = IndexOfKey(key);
            if (index < 0) {
                return null;
            }
            return values[index];
        }
        set {
            EnsureAllocated();
            if (intKeys != null) {
                SetIntKey(key, value);
                return;
            }
            // Same promotion rule as Put, but an existing key has its value replaced instead of
            // raising an error.
            if (key > 32767 || key < -32768) {
                PromoteToIntKeys();
                SetIntKey(key, value);
                return;
            }
            SetShortKey((short)key, value);
        }
    }

    private void SetIntKey(int key, object value)
    {
        EnsureAllocated();
        int index = ArrayUtil2.ctkr(intKeys, 0, count, key);
        if (index >= 0) {
            values[index] = value;
            return;
        }
        InsertAt(~index, key, value);
    }

    private void SetShortKey(short key, object value)
    {
        EnsureAllocated();
        int index = ArrayUtil2.ctkr(shortKeys, 0, count, key);
        if (index >= 0) {
            values[index] = value;
            return;
        }
        InsertAt(~index, key, value);
    }

    public virtual int IndexOfKey(int key)
    {
        if (values == null) {
            return -1;
        }
        int index;
        if (intKeys != null) {
            index = ArrayUtil2.ctkr(intKeys, 0, count, key);
        } else {
            // A short-keyed map cannot hold a key outside the short range, so the search is skipped
            // for such keys.
            index = key > 32767 || key < -32768
                ? -1 : ArrayUtil2.ctkr(shortKeys, 0, count, (short)key);
        }
        // Any negative search result collapses to -1, so callers never see the insertion point.
        if (index < 0) {
            return -1;
        }
        return index;
    }

    public virtual int IndexOfValue(object value)
    {
        if (values == null) {
            return -1;
        }
        return Array.IndexOf<object>(values, value, 0, count);
    }

    private void InsertAt(int index, int key, object value)
    {
        EnsureAllocated();
        // Grows only when the array is full, so the tail shift that follows always has a free
        // slot.
        if (count == intKeys.Length) {
            GrowIntKeys(count + 1);
        }
        // Shifts the tail right by one. Example: count 3 and index 1 move entries 1..2 to 2..3
        // before the new entry is written at 1.
        if (index < count) {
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
        if (count == shortKeys.Length) {
            GrowShortKeys(count + 1);
        }
        if (index < count) {
            Array.Copy(shortKeys, index, shortKeys, index + 1, count - index);
            Array.Copy(values, index, values, index + 1, count - index);
        }
        shortKeys[index] = key;
        values[index] = value;
        count++;
    }

    public virtual void RemoveAt(int index)
    {
        if (values == null || index < 0 || index >= count) {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076875805));
        }
        // Decrementing count first makes count - index the exact number of entries that must shift
        // left.
        count--;
        if (index < count) {
            if (intKeys != null) {
                Array.Copy(intKeys, index + 1, intKeys, index, count - index);
            } else {
                Array.Copy(shortKeys, index + 1, shortKeys, index, count - index);
            }
            Array.Copy(values, index + 1, values, index, count - index);
        }
        // The vacated last slot is reset so the values array drops its reference to the removed
        // object.
        if (intKeys != null) {
            intKeys[count] = 0;
        } else {
            shortKeys[count] = 0;
        }
        values[count] = null;
    }

    public virtual void Remove(int key)
    {
        // A key that is not present is ignored silently.
        int index = IndexOfKey(key);
        if (index >= 0) {
            RemoveAt(index);
        }
    }

    public virtual void SetValueAt(int index, object value)
    {
        // Allocation comes before the bounds check, so on an unallocated map this allocates arrays
        // and then throws.
        EnsureAllocated();
        if (index < 0 || index >= count) {
            throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076876264));
        }
        values[index] = value;
    }

    public void Compact()
    {
        // With no live entries this resets to GetInitialCapacity slots, through the zero-capacity
        // branch of the resize.
        SetCapacity(count);
    }
}
