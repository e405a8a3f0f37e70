/*
 * Keeps integer keys in ascending order in one array and their values at the same positions in a
 * parallel array, with only the first count slots in use. Add and the indexer setter binary-search
 * the used range and treat a negative result as the complement of the insertion point, which they
 * pass to Insert. Insert grows storage through EnsureCapacity and SetCapacity before shifting
 * later entries up by one. Key lookups go through IndexOfKey, positional accessors check the index
 * against count, and removal shifts the tail down and clears the freed slot.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// List of values sorted by integer key.
/// </summary>
[DebuggerStepThrough]
internal sealed class SortedKeyValueList
{
    /// <summary>
    /// Sorted ascending within [0, count); keys[i] pairs with values[i], and slots from count
    /// onward are unused.
    /// </summary>
    private int[] keys;

    private object[] values;

    /// <summary>
    /// Number of live entries, and the upper bound for every search and copy.
    /// </summary>
    private int count;

    public SortedKeyValueList()
    {
        this.keys = new int[16];
        this.values = new object[16];
    }

    /// <summary>
    /// A capacity of zero is allowed; the first insert then grows both arrays to 16 slots through
    /// EnsureCapacity.
    /// </summary>
    public SortedKeyValueList(int capacity)
    {
        bool negative = capacity < 0;
        if (negative)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923708319));
        }
        this.keys = new int[capacity];
        this.values = new object[capacity];
    }


    public void Add(int key, object value)
    {
        // Searching only [0, count) keeps stale slots beyond count out of the result.
        int index = ArrayUtils2.BinarySearch(this.keys, 0, this.count, key);
        bool exists = index >= 0;
        if (exists)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923523020));
        }
        // A miss becomes its insertion point; with keys {2, 5, 9}, adding 7 gives index 2, so 7
        // lands between 5 and 9.
        index = ~index;
        this.Insert(index, key, value);
    }


    public int GetCapacity()
    {
        return this.keys.Length;
    }


    public void SetCapacity(int capacity)
    {
        bool changed = capacity != this.keys.Length;
        if (changed)
        {
            bool tooSmall = capacity < this.count;
            if (tooSmall)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923708298));
            }
            // Zero capacity reaches here only when count is zero, and then both arrays reset to 16
            // slots instead of becoming empty.
            bool positive = capacity > 0;
            if (positive)
            {
                int[] newKeys = new int[capacity];
                object[] newValues = new object[capacity];
                bool hasItems = this.count > 0;
                if (hasItems)
                {
                    Array.Copy(this.keys, 0, newKeys, 0, this.count);
                    Array.Copy(this.values, 0, newValues, 0, this.count);
                }
                this.keys = newKeys;
                this.values = newValues;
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


    /// <summary>
    /// Capacity returns to 16 slots rather than keeping the old size.
    /// </summary>
    public void Clear()
    {
        this.count = 0;
        this.keys = new int[16];
        this.values = new object[16];
    }

    /// <summary>
    /// The copy keeps the source's capacity but holds no entries, and its arrays are new, so it
    /// shares no storage with the source.
    /// </summary>
    public SortedKeyValueList Clone()
    {
        SortedKeyValueList result = (SortedKeyValueList)MemberwiseClone();
        result.count = 0;
        result.keys = new int[this.keys.Length];
        result.values = new object[this.values.Length];

        return result;
    }


    public bool ContainsKey(int key)
    {
        return this.IndexOfKey(key) >= 0;
    }


    public bool HasKey(int key)
    {
        return this.IndexOfKey(key) >= 0;
    }


    public bool ContainsValue(object value)
    {
        return this.IndexOfValue(value) >= 0;
    }

    private void EnsureCapacity(int minimum)
    {
        // Capacity doubles, 16 to 32 for example, or starts at 16 from empty; Insert asks only for
        // count + 1, so doubling normally wins.
        int capacity = (this.keys.Length == 0) ? 16 : (this.keys.Length * 2);
        bool tooSmall = capacity < minimum;
        if (tooSmall)
        {
            capacity = minimum;
        }
        this.SetCapacity(capacity);
    }

    public object GetValueAt(int index)
    {
        bool outOfRange = index < 0 || index >= this.count;
        if (outOfRange)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923708293));
        }
        return this.values[index];
    }

    public int GetKeyAt(int index)
    {
        bool outOfRange = index < 0 || index >= this.count;
        if (outOfRange)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923708352));
        }
        return this.keys[index];
    }

    [IndexerName("Item")]
    public object this[int key]
    {
        // A missing key yields null, which cannot be told apart from a stored null value.
        get
        {
            int index = this.IndexOfKey(key);
            bool missing = index < 0;
            object result;
            if (missing)
            {
                result = null;
            }
            else
            {
                result = this.values[index];
            }
            return result;
        }
        // Unlike Add, an existing key is overwritten instead of raising an exception, and a new
        // key is inserted in sorted order.
        set
        {
            int index = ArrayUtils2.BinarySearch(this.keys, 0, this.count, key);
            bool exists = index >= 0;
            if (exists)
            {
                this.values[index] = value;
            }
            else
            {
                this.Insert(~index, key, value);
            }
        }
    }


    public int IndexOfKey(int key)
    {
        int index = ArrayUtils2.BinarySearch(this.keys, 0, this.count, key);
        int result;
        if (index < 0)
        {
            result = -1;
        }
        else
        {
            result = index;
        }
        return result;
    }


    /// <summary>
    /// Linear scan over live values only, so unused slots never match.
    /// </summary>
    public int IndexOfValue(object value)
    {
        return Array.IndexOf<object>(this.values, value, 0, this.count);
    }


    /// <summary>
    /// Callers pass an index in [0, count] that keeps keys sorted; entries at that index and above
    /// shift up by one first.
    /// </summary>
    private void Insert(int index, int key, object value)
    {
        bool full = this.count == this.keys.Length;
        if (full)
        {
            this.EnsureCapacity(this.count + 1);
        }
        bool inside = index < this.count;
        if (inside)
        {
            Array.Copy(this.keys, index, this.keys, index + 1, this.count - index);
            Array.Copy(this.values, index, this.values, index + 1, this.count - index);
        }
        this.keys[index] = key;
        this.values[index] = value;
        this.count++;
    }


    public void RemoveAt(int index)
    {
        bool outOfRange = index < 0 || index >= this.count;
        if (outOfRange)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923708331));
        }
        // Decrementing first makes count - index the number of entries after the removed one; with
        // count 4 and index 1, count becomes 3 and two entries move down.
        this.count--;
        bool inside = index < this.count;
        if (inside)
        {
            Array.Copy(this.keys, index + 1, this.keys, index, this.count - index);
            Array.Copy(this.values, index + 1, this.values, index, this.count - index);
        }
        // Clearing the vacated last slot releases its value reference.
        this.keys[this.count] = 0;
        this.values[this.count] = null;
    }


    public void Remove(int key)
    {
        int index = this.IndexOfKey(key);
        bool exists = index >= 0;
        if (exists)
        {
            this.RemoveAt(index);
        }
    }


    public void SetValueAt(int index, object value)
    {
        bool outOfRange = index < 0 || index >= this.count;
        if (outOfRange)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923708326));
        }
        this.values[index] = value;
    }


    /// <summary>
    /// With no entries and a nonzero capacity this leaves 16 slots, because SetCapacity treats zero
    /// as a reset.
    /// </summary>
    public void TrimToSize()
    {
        this.SetCapacity(this.count);
    }
}
