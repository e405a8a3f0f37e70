using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Hash table based map from string keys to integer values. Null keys are not permitted.
/// This class is not synchronized.
/// </summary>
internal sealed partial class StringIntDictionary
{
    /// <summary>
    /// Entries live in parallel arrays indexed by slot. Buckets hold the head slot of each chain,
    /// or -1 for an empty chain. For a removed slot, next links the free list.
    /// </summary>
    private int[] buckets;
    private int[] hashes;
    private int[] next;
    private List<string> keys;		// key string
    private int[] values;	// int value
    private int count;
    private int modCount;
    private int freeList;
    private int freeCount;
    private bool ignoreCase;
    private KeyCollection keyCollection;
    private readonly string emptyKey;
    private readonly int emptyValue;

    /// Constructs a new instance of this class with default capacity; keys are compared ordinally
    public StringIntDictionary()
        : this(0)
    { }

    /// Constructs a new instance of this class with the specified capacity; keys are compared ordinally
    public StringIntDictionary(int capacity)
    {
        ArgumentGuard.CheckNotNegative(capacity, StringTable.GetString(1247038791));

        // With capacity 0 nothing is allocated; Put initializes the table on the first insert.
        if (capacity > 0)
            Initialize(capacity);
    }

    /// Constructs a new instance of the this class containing all the
    /// mappings in the specified table.
    public StringIntDictionary(StringIntDictionary table)
        : this((table != null) ? table.GetCount() : 0)
    {
        ArgumentGuard.CheckNotNull(table, StringTable.GetString(1247036391));

        // This copy always compares keys ordinally, whatever mode the source table uses.
        Enumerator2 e = table.GetEnumerator();
        while (e.MoveNext())
        {
            Add(e.GetKey(), e.GetValue());
        }
    }

    /// <summary>
    /// Create a new dictionary; keys are compared case-insensitively unless testMode is set
    /// </summary>
    public StringIntDictionary(bool testMode) : this()
    {
        this.ignoreCase = !testMode;
    }

    /// Constructs a new instance of this class with the specified capacity;
    /// keys are compared case-insensitively unless testMode is set
    public StringIntDictionary(int capacity, bool testMode)
        : this(capacity)
    {
        this.ignoreCase = !testMode;
    }

    /// Constructs a new instance of the this class containing all the
    /// mappings in the specified table; keys are compared case-insensitively unless testMode is set
    public StringIntDictionary(StringIntDictionary table, bool testMode)
        : this((table != null) ? table.GetCount() : 0, testMode)
    {
        ArgumentGuard.CheckNotNull(table, StringTable.GetString(1247036391));

        // Add throws on duplicates, so a case-sensitive source holding keys that differ only in
        // case fails when copied into a case-insensitive table.
        Enumerator2 e = table.GetEnumerator();
        while (e.MoveNext())
        {
            Add(e.GetKey(), e.GetValue());
        }
    }

    /// <summary>
    /// The indexer returns int.MinValue for an absent key, so a stored int.MinValue looks the same
    /// as a missing key.
    /// </summary>
    private static readonly int MissingValue = GetMissingValue();

    /**
     * Maps the specified key to the specified value.
     *
     * @param key the key
     * @param value the value
     */
    public void Add(string key, int value)
    {
        Put(key, value, true);
    }

    /** Removes all mappings from this hash map, leaving it empty. */
    public void Clear()
    {
        // An empty table returns early without bumping modCount, so open enumerators stay valid.
        if (count == 0)
            return;

        ResetBuckets(buckets);

        // Only slots below count were ever used, so clearing that prefix is enough.
        Array.Clear(hashes, 0, count);
        Array.Clear(next, 0, count);

        for (int i = 0; i < count; i++)
            keys[i] = null;

        Array.Clear(values, 0, count);

        freeList = -1;
        count = 0;
        freeCount = 0;
        modCount++;
    }

    private static void ResetBuckets(int[] indexes)
    {
        int length = indexes.Length;
        for (int i = 0; i < length; i++)
            indexes[i] = -1;
    }

    /**
     * Returns true if this map contains the specified mapping.
     *
     * @param key to look for
     * @return true if the map contains the key mapping, false otherwise.
     */

    public bool ContainsKey(string key)
    {
        return FindIndex(key) >= 0;
    }

    /**
     * Returns true if this map contains the specified mapping.
     *
     * @param value int value to look for
     * @return true if the map contains the int value, false otherwise.
     */
    public bool ContainsValue(int value)
    {
        for (int i = 0; i < count; i++)
        {
            // Removed slots carry hash -1 and are skipped.
            if (hashes[i] >= 0)
            {
                if (ValuesEqual(values[i], value))
                    return true;
            }
        }
        return false;
    }

    public Enumerator2 GetEnumerator()
    {
        return new Enumerator2(this);
    }

    /**
     * Returns index of entry with given key in hash table.
     * Otherwise, returns -1.
     * @return index of entry with given key in hash table or -1 if key not found
     */
    private int FindIndex(string key)
    {
        CheckKey(key);

        if (buckets != null)
        {
            int hash = GetHash(key);
            // GetHash never returns a negative value, so Math.Abs leaves it unchanged and the
            // modulo is a valid bucket index.
            int i = buckets[Math.Abs(hash) % buckets.Length];
            while (i >= 0)
            {
                if (hashes[i] == hash && KeysEqual(keys[i], key))
                    return i;
                i = next[i];
            }
        }
        return -1;
    }

    /**
     * Initialize the hashing table.  Creates an empty table sized for
     * the specified capacity.
     *
     * @param capacity requested number of slots in table
     */
    private void Initialize(int capacity)
    {
        int newCapacity = MathUtil.GetTableSize(capacity);

        buckets = new int[newCapacity];
        ResetBuckets(buckets);

        hashes = new int[newCapacity];
        next = new int[newCapacity];
        keys = new List<string>(newCapacity);

        // The key list is padded with nulls so that keys[index] can be assigned for any slot up to
        // the capacity.
        for (int i = 0; i < newCapacity; i++)
            keys.Add(null);

        values = new int[newCapacity];

        freeList = -1;
    }

    /**
     * Adds the specified key/value mapping to the hashtable.
     *
     * @param key to hash on
     * @param value to add
     * @param block indicates if the system should throw an exception if a previous value is added
     */
    private void Put(string key, int value, bool block)
    {
        CheckKey(key);

        if (buckets == null)
            Initialize(0);

        int hash = GetHash(key);
        int i = buckets[Math.Abs(hash) % buckets.Length];

        // Search linked list at table[index].
        // If we find key k then replace its entry.
        while (i >= 0)
        {
            if (hashes[i] == hash && KeysEqual(keys[i], key))
            {
                // Add passes block=true and throws on an existing key; the indexer setter passes
                // false and overwrites.
                if (block)
                    throw new InvalidOperationException(StringTable.GetString(1247036374));

                values[i] = value;
                ++modCount;
                return;
            }
            i = next[i];
        }

        // Otherwise, use a free entry to set the new values. Make sure enough arrays are allocated.
        int index;
        // Removed slots are reused first. count stays a high-water mark of slots ever used.
        if (freeCount > 0)
        {
            index = freeList;
            freeList = next[index];
            --freeCount;
        }
        else
        {
            // Grow only happens when the free list is empty, so every slot below count is live
            // during the rehash.
            if (count == hashes.Length)
                Grow();
            index = count;
            ++count;
        }

        // The bucket is recomputed because Grow may have changed buckets.Length since the search
        // above.
        int bucket = Math.Abs(hash) % buckets.Length;
        hashes[index] = hash;
        // The new entry is pushed onto the head of its bucket chain.
        next[index] = buckets[bucket];
        keys[index] = key;
        values[index] = value;
        buckets[bucket] = index;

        ++modCount;
    }

    /**
     * Increases the number of available slots by growing the arrays and
     * rehashing the existing entries.
     */
    private void Grow()
    {
        // Chains are rebuilt from the stored hashes because a bucket index depends on the table
        // length.
        int newCapacity = MathUtil.GetTableSize(2 * count);

        int[] indexes = new int[newCapacity];
        ResetBuckets(indexes);

        int[] tmp_hashes = new int[newCapacity];
        Array.Copy(hashes, 0, tmp_hashes, 0, count);

        int i;
        int[] tmp_next = new int[newCapacity];
        // The key list is extended in place to the new capacity; the existing keys keep their
        // slots.
        for (i = count; i < newCapacity; i++)
            keys.Add(null);

        int[] tmp_values = new int[newCapacity];
        Array.Copy(values, 0, tmp_values, 0, count);
        values = tmp_values;

        // Rebuild the bucket chains for the new capacity
        for (i = 0; i < count; i++)
        {
            int index = Math.Abs(tmp_hashes[i]) % newCapacity;
            tmp_next[i] = indexes[index];
            indexes[index] = i;
        }

        buckets = indexes;
        hashes = tmp_hashes;
        next = tmp_next;
    }

    /**
     * Removes the specified key from the hashtable.
     */
    public bool Remove(string key)
    {
        CheckKey(key);

        if (buckets != null)
        {
            int hash = GetHash(key);
            int index = Math.Abs(hash) % buckets.Length;
            int last = -1;
            int i = buckets[index];
            while (i >= 0)
            {
                if (hashes[i] == hash && KeysEqual(keys[i], key))
                {
                    // Unlinking differs depending on whether the match is at the head of the chain
                    // or after another entry.
                    if (last < 0)
                        buckets[index] = next[i];
                    else
                        next[last] = next[i];
                    // Hash -1 marks the slot as removed for scans, and the slot becomes the new
                    // head of the free list.
                    hashes[i] = -1;
                    next[i] = freeList;
                    keys[i] = emptyKey;
                    values[i] = emptyValue;
                    freeList = i;
                    ++freeCount;
                    ++modCount;
                    return true;
                }
                last = i;
                i = next[i];
            }
        }
        return false;
    }

    /**
     * Checks that the key is not null.
     *
     * @param key the key to check
     */
    private static void CheckKey(string key)
    {
        if (key == null)
            throw new ArgumentNullException(StringTable.GetString(1247035615));
    }

    private int GetHash(string str)
    {
        if (ignoreCase)
            return (StringHasher.GetHashCodeIgnoreCase(str) & int.MaxValue);

        return (str.GetHashCode() & int.MaxValue);
    }

    private bool KeysEqual(string a, string b)
    {
        if (ignoreCase)
            return StringHelper.EqualsIgnoreCase(a, b);

        return a.Equals(b, StringComparison.Ordinal);
    }

    private static bool ValuesEqual(int a, int b)
    {
        return (a == b);
    }

    private static int GetMissingValue()
    {
        return int.MinValue;
    }

    public static bool IsMissingValue(int hash)
    {
        return ValuesEqual(hash, MissingValue);
    }

    public int GetCount()
    {
        // Freed slots still count toward count, so they are subtracted. For example, 5 slots used
        // with 2 removed gives 3.
        return count - freeCount;
    }

    /**
     * Returns a set of the keys contained in this map.  The set is backed by
     * this map so changes to one are reflected by the other.  The set does not
     * support adding.
     *
     * @return a set of the keys
     */
    public IEnumerable<string> GetKeys()
    {
        // The view is created once and reads the live table, so later changes show through it.
        if (keyCollection == null)
            keyCollection = new KeyCollection(this);

        return keyCollection;
    }

    public sealed partial class Enumerator2
    {
        private readonly StringIntDictionary map;
        private readonly int expectedModCount = -1;
        private int index = -1;

        internal Enumerator2(StringIntDictionary m)
        {
            this.map = m;
            // The snapshot of modCount lets the enumerator detect changes made to the table after
            // it was created.
            this.expectedModCount = m.modCount;
            this.index = -1;
        }
    }

    /// <summary>
    /// Facilitates indexed writing, a lookup is performed to see if the string has been added previously
    /// </summary>
    public int this[string key] {
        get {
            int index = FindIndex(key);
            return (index < 0) ? MissingValue : values[index];
        }

        set {
            Put(key, value, false);
        }
    }

    /// <summary>
    /// The keys of the table in a collection.
    /// </summary>
    private sealed partial class KeyCollection : IEnumerable<string>
    {
        internal KeyCollection(StringIntDictionary enclosingInstance)
        {
            this.map = enclosingInstance;
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly StringIntDictionary map;

        /// <summary>
        /// Enumerates the keys of the table.
        /// </summary>
        internal sealed partial class KeyEnumerator : IEnumerator<string>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly Enumerator2 entries;

            internal KeyEnumerator(StringIntDictionary m)
            {
                this.entries = m.GetEnumerator();
            }
        }
    }
}
