using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// This class is implementation of dictionary used in C# projects.
/// </summary>
internal sealed partial class StringMap
{
    /// <summary>
    /// Buckets: -1 means "empty".
    /// </summary>
    private int[] buckets;

    /// <summary>
    /// Hash codes of the entries; -1 marks a removed entry.
    /// </summary>
    private int[] hashCodes;

    /// <summary>
    /// Index of the next entry in the same bucket (or in the free list); unlike buckets, this is 0-based.
    /// </summary>
    private int[] next;

    /// <summary>
    /// Keys of the entries.
    /// </summary>
    private List<string> keys;

    /// <summary>
    /// Values of the entries.
    /// </summary>
    private List<string> values;

    /// <summary>
    /// The number of slots actually used.
    /// </summary>
    private int usedSlots;

    /// <summary>
    /// version, incremented each time we do Add/Remove, used for iteration
    /// </summary>
    private int version;

    /// <summary>
    /// next available empty slot index, if any (-1 if none)
    /// </summary>
    private int freeList;

    /// <summary>
    /// the number of free slots still available between the used slots
    /// </summary>
    private int freeCount;

    /// <summary>
    /// True when keys are compared case insensitively.
    /// </summary>
    private bool ignoreCase;

    /// <summary>
    /// Keys collection.
    /// </summary>
    private ValueCollection2 keyCollection;

    /// <summary>
    /// Values collection.
    /// </summary>
    private KeyCollection2 valueCollection;

    /// <summary>
    /// Empty key.
    /// </summary>
    private readonly string emptyKey;

    /// <summary>
    /// Empty value.
    /// </summary>
    private readonly string emptyValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="StringMap"/> class.
    /// </summary>
    /// <param name="capacity">
    /// Intial capacity.
    /// </param>
    public StringMap(int capacity)
    {
        // With a capacity of 0 no arrays are created here; buckets stays null until the first
        // Insert calls Initialize.
        ArgumentGuard.altt(capacity, "capacity");
        if (capacity > 0)
        {
            Initialize(capacity);
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StringMap"/> class.
    /// </summary>
    /// <param name="dictionary">
    /// Dictionary to copy.
    /// </param>
    public StringMap(StringMap dictionary)
        : this(dictionary, true)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StringMap"/> class.
    /// </summary>
    /// <param name="caseSensitive">
    /// True for case sensitive comparisons, false otherwise.
    /// </param>
    public StringMap(bool caseSensitive)
        : this()
    {
        // This has to be set before the first key is inserted, because each stored hash code and
        // bucket position depends on it.
        this.ignoreCase = !caseSensitive;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StringMap"/> class.
    /// </summary>
    /// <param name="capacity">
    /// Intial capacity.
    /// </param>
    /// <param name="caseSensitive">
    /// True for case sensitive comparisons, false otherwise.
    /// </param>
    public StringMap(int capacity, bool caseSensitive)
        : this(capacity)
    {
        this.ignoreCase = !caseSensitive;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StringMap"/> class.
    /// </summary>
    /// <param name="dictionary">
    /// Dictionary to copy.
    /// </param>
    /// <param name="caseSensitive">
    /// True for case sensitive comparisons, false otherwise.
    /// </param>
    public StringMap(StringMap dictionary, bool caseSensitive)
        : this(dictionary?.GetCount() ?? 0, caseSensitive)
    {
        // The chained constructor falls back to a capacity of 0 for a null source, so the argument
        // is only examined here.
        ArgumentGuard.alts(dictionary, "dictionary");

        // Entries are copied through Add, so each one is rehashed into this map's own buckets
        // rather than copied slot by slot.
        var e = dictionary.GetCursor();
        while (e.bmyt())
        {
            Add(e.bmyx(), e.bmyy());
        }
    }

    /// <summary>
    /// Adds value.
    /// </summary>
    /// <param name="key">Name of element to add.</param>
    /// <param name="value">Value.</param>
    public void Add(string key, string value)
    {
        Insert(key, value, true);
    }

    /// <summary>
    /// Clears entire content.
    /// </summary>
    public void Clear()
    {
        if (usedSlots == 0)
        {
            return;
        }
        // Only slots below usedSlots have ever been written since the last clear, so the rest of
        // hashCodes and next are already zero.
        FillWithMinusOne(buckets);
        Array.Clear(hashCodes, 0, usedSlots);
        Array.Clear(next, 0, usedSlots);
        // Keys and values are set to null rather than removed, because the lists must stay as long
        // as hashCodes for slot indexing to work.
        for (int index = 0; index < usedSlots; ++index)
        {
            keys[index] = null;
        }

        for (int index = 0; index < usedSlots; ++index)
        {
            values[index] = null;
        }

        // The free list is dropped along with every slot, since usedSlots starts again from 0.
        freeList = -1;
        usedSlots = 0;
        freeCount = 0;
        // Clear, Add, replace and Remove all change version, so a cursor can tell that the map
        // changed after it was created.
        ++version;
    }

    /// <summary>
    /// Fills array.
    /// </summary>
    /// <param name="array">Input array.</param>
    private static void FillWithMinusOne(int[] array)
    {
        int max = array.Length;
        for (int index = 0; index < max; ++index)
        {
            array[index] = -1;
        }
    }

    /// <summary>
    /// Tests availability of key.
    /// </summary>
    /// <param name="key">Key to test.</param>
    /// <returns>True if element was found, false if not.</returns>
    public bool ContainsKey(string key)
    {
        return IndexOfKey(key) >= 0;
    }

    /// <summary>
    /// Tests availability of value.
    /// </summary>
    /// <param name="value">Value to test.</param>
    /// <returns>True if element was found, false if not.</returns>
    public bool ContainsValue(string value)
    {
        // This is a linear scan over every slot ever used; removed slots carry hash code -1 and
        // are skipped.
        for (int index = 0; index < usedSlots; index++)
        {
            if (hashCodes[index] >= 0 && ValuesEqual(values[index], value))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Fabric method. Creates enumartor.
    /// </summary>
    /// <returns>Enumerator over <see cref="StringMap"/>.</returns>
    public SnapshotCursor GetCursor()
    {
        return new SnapshotCursor(this);
    }

    /// <summary>
    /// Gets the index of a key.
    /// </summary>
    /// <param name="key">The key to locate.</param>
    /// <returns>The index of the key if found, else -1.</returns>
    private int IndexOfKey(string key)
    {
        CheckKey(key);
        if (buckets != null)
        {
            int hashCode = GetKeyHashCode(key);
            // Hash codes are masked to be non-negative, so the remainder is always a valid bucket
            // index; for example, hash 37 with 7 buckets gives bucket 2.
            int bucket = buckets[hashCode % buckets.Length];
            // A chain ends at -1, the same value that marks an empty bucket.
            for (int index = bucket; index >= 0; index = next[index])
            {
                if (hashCodes[index] == hashCode && KeysEqual(keys[index], key))
                {
                    return index;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Initializes buckets and slots arrays.
    /// </summary>
    /// <param name="capacity">Capacity of dictionary to set.</param>
    private void Initialize(int capacity)
    {
        int size = FloatComparer.aswf(capacity);
        buckets = new int[size];
        FillWithMinusOne(buckets);
        hashCodes = new int[size];
        next = new int[size];
        // Both lists are filled with nulls up to size so that keys[num] and values[num] can be
        // assigned for any slot index.
        keys = new List<string>(size);
        for (int index = 0; index < size; index++)
        {
            keys.Add(null);
        }

        values = new List<string>(size);
        for (int index = 0; index < size; index++)
        {
            values.Add(null);
        }

        freeList = -1;
    }

    /// <summary>
    /// Core Add operation of dictionary.
    /// </summary>
    /// <param name="key">Key to add.</param>
    /// <param name="value">Value to add.</param>
    /// <param name="add">Add flag. True = add element to dictionary, false = add or replace element.</param>
    private void Insert(string key, string value, bool add)
    {
        CheckKey(key);
        if (buckets == null)
        {
            // This creates the arrays lazily for a map that was constructed with capacity 0.
            Initialize(0);
        }

        int hashCode = GetKeyHashCode(key);
        int targetBucket = buckets[hashCode % buckets.Length];
        for (int index = targetBucket; index >= 0; index = next[index])
        {
            if (hashCodes[index] == hashCode && KeysEqual(keys[index], key))
            {
                // Add throws on a duplicate key, while the indexer setter replaces the value and
                // still bumps version.
                if (add)
                {
                    throw new System.InvalidOperationException("A value with the specified key has already been added.");
                }

                values[index] = value;
                ++version;
                return;
            }
        }

        int num;
        // Removed slots are reused before the arrays grow, taking the most recently freed slot
        // first.
        if (freeCount > 0)
        {
            num = freeList;
            freeList = next[num];
            --freeCount;
        }
        else
        {
            // Growth happens only when every slot up to the array length is in use; num equals
            // usedSlots and becomes valid after Resize.
            if (usedSlots == hashCodes.Length)
            {
                Resize();
            }

            num = usedSlots;
            ++usedSlots;
        }

        // The bucket is computed again instead of reusing targetBucket, because Resize may have
        // changed buckets.Length.
        int bucket = hashCode % buckets.Length;
        hashCodes[num] = hashCode;
        // The new entry is pushed onto the head of its bucket chain.
        next[num] = buckets[bucket];
        keys[num] = key;
        values[num] = value;
        buckets[bucket] = num;
        ++version;
    }

    /// <summary>
    /// Expands buckets variable.
    /// </summary>
    private void Resize()
    {
        int max = FloatComparer.aswf(usedSlots * 2);
        int index;
        var numArray1 = new int[max];
        FillWithMinusOne(numArray1);
        var numArray2 = new int[max];
        // Resize is reached only when freeCount is 0, so every slot below usedSlots is live and
        // none has the hash code -1 that would give a negative bucket below.
        Array.Copy(hashCodes, 0, numArray2, 0, usedSlots);
        var numArray3 = new int[max];
        // The lists are extended to match the new array length; existing entries keep their slot
        // indices.
        for (index = usedSlots; index < max; index++)
        {
            keys.Add(null);
        }

        for (index = usedSlots; index < max; index++)
        {
            values.Add(null);
        }

        // Every entry is relinked from its stored hash, because bucket positions depend on the
        // array length; the order within a bucket is reversed, and lookups do not depend on it.
        for (index = 0; index < usedSlots; ++index)
        {
            int index1 = numArray2[index] % max;
            numArray3[index] = numArray1[index1];
            numArray1[index1] = index;
        }

        buckets = numArray1;
        hashCodes = numArray2;
        next = numArray3;
    }

    /// <summary>
    /// Removes specified key.
    /// </summary>
    /// <param name="key">Key to remove.</param>
    /// <returns>True on success, false otherwise.</returns>
    public bool Remove(string key)
    {
        CheckKey(key);
        if (buckets != null)
        {
            int hashCode = GetKeyHashCode(key);
            int targetBucket = hashCode % buckets.Length;
            int last = -1;
            // The predecessor is tracked so the match can be unlinked from the singly linked
            // chain.
            for (int index = buckets[targetBucket]; index >= 0; last = index, index = next[index])
            {
                if (hashCodes[index] == hashCode && KeysEqual(keys[index], key))
                {
                    if (last < 0)
                    {
                        buckets[targetBucket] = next[index];
                    }
                    else
                    {
                        next[last] = next[index];
                    }

                    // A hash code of -1 marks the slot as removed, and next is reused as the
                    // free-list link, with this slot becoming the new head.
                    hashCodes[index] = -1;
                    next[index] = freeList;
                    keys[index] = emptyKey;
                    values[index] = emptyValue;
                    freeList = index;
                    ++freeCount;
                    ++version;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks that key is not null.
    /// </summary>
    /// <param name="key">Key to test.</param>
    private static void CheckKey(string key)
    {
        if (key == null)
        {
            throw new ArgumentNullException(nameof(key));
        }
    }

    /// <summary>
    /// Computes hash code of key.
    /// </summary>
    /// <param name="key">Key to process.</param>
    /// <returns>Hash code.</returns>
    private int GetKeyHashCode(string key)
    {
        if (this.ignoreCase)
        {
            // The mask clears the sign bit, so -5 becomes 2147483643; both branches must give
            // equal hashes for keys that KeysEqual treats as equal.
            return PrimitiveHashCodes.ComputeHash(key) & 0x7FFFFFFF;
        }

        return key.GetHashCode() & 0x7FFFFFFF;
    }

    /// <summary>
    /// Tests whether two values are equal.
    /// </summary>
    /// <param name="value1">First value.</param>
    /// <param name="value2">Second value.</param>
    /// <returns>True if values are equals, false otherwise.</returns>
    private bool KeysEqual(string value1, string value2)
    {
        if (this.ignoreCase)
        {
            return string.Equals(value1, value2, StringComparison.OrdinalIgnoreCase);
        }
        return value1.Equals(value2);
    }

    /// <summary>
    /// Tests whether two values are equal.
    /// </summary>
    /// <param name="value1">First value.</param>
    /// <param name="value2">Second value.</param>
    /// <returns>True if values are equals, false otherwise.</returns>
    private static bool ValuesEqual(string value1, string value2)
    {
        // A null value matches only another null.
        if (value1 != null)
        {
            return value1.Equals(value2);
        }
        return value2 == null;
    }

    /// <summary>
    /// Tests whether string is null.
    /// </summary>
    /// <param name="str">String to test.</param>
    /// <returns>True if string is null, false otherwise.</returns>
    public static bool IsNullKey(string str)
    {
        return str == null;
    }

    /// <summary>
    /// Gets dictionary length.
    /// </summary>
    /// <returns>Dictionary length.</returns>
    public int GetCount()
    {
        // Removed slots stay counted in usedSlots until they are reused; for example, 5 used slots
        // with 2 removed gives a count of 3.
        return usedSlots - freeCount;
    }

    /// <summary>
    /// Gets enumerator of keys.
    /// </summary>
    /// <returns>Enumerator of keys.</returns>
    public IEnumerable<string> GetKeys()
    {
        // The view is created once and cached; it reads from this map rather than from a copy.
        return keyCollection ?? (keyCollection = new ValueCollection2(this));
    }

    /// <summary>
    /// Gets enumerator of values.
    /// </summary>
    /// <returns>Enumerator of values.</returns>
    public IEnumerable<string> GetValues()
    {
        return valueCollection ?? (valueCollection = new KeyCollection2(this));
    }

    /// <summary>
    /// Indexer.
    /// </summary>
    /// <param name="index">Index.</param>
    /// <returns>Object at index.</returns>
    public string this[string index]
    {
        get
        {
            int i = IndexOfKey(index);
            if (i < 0)
            {
                // A missing key yields null rather than throwing, which cannot be told apart from
                // a stored null value.
                return null;
            }

            return values[i];
        }

        set
        {
            Insert(index, value, false);
        }
    }

    /// <summary>
    /// Dictionary enumerator.
    /// </summary>
    public sealed partial class SnapshotCursor
    {
        /// <summary>
        /// Corresponding dictionary.
        /// </summary>
        private readonly StringMap dictionary;

        /// <summary>
        /// Initial version of collection.
        /// </summary>
        private readonly int initialVersion;

        /// <summary>
        /// Current index of enumeration.
        /// </summary>
        private int index;

        /// <summary>
        /// Initializes a new instance of the <see cref="SnapshotCursor"/> class.
        /// </summary>
        /// <param name="dictionary">Dictionary.</param>
        internal SnapshotCursor(StringMap dictionary)
        {
            this.dictionary = dictionary;
            // The version at creation is recorded, and index -1 places the cursor before the first
            // slot.
            initialVersion = dictionary.version;
            index = -1;
        }
    }

    /// <summary>
    /// Class that encapsulates enumerator of values.
    /// </summary>
    private sealed partial class KeyCollection2 : IEnumerable<string>
    {
        /// <summary>
        /// Instance of dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly StringMap dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyCollection2"/> class.
        /// </summary>
        /// <param name="dictionary">Dictionary to enumerate.</param>
        internal KeyCollection2(StringMap dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Encapsulates dictionary enumerator.
        /// </summary>
        internal sealed partial class KeyEnumerator : IEnumerator<string>
        {
            /// <summary>
            /// Instance of dictionary enumerator.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly StringMap.SnapshotCursor cursor;

            /// <summary>
            /// Initializes a new instance of the <see cref="KeyEnumerator"/> class.
            /// </summary>
            /// <param name="tree">Dictionary to enumerate.</param>
            internal KeyEnumerator(StringMap tree)
            {
                this.cursor = tree.GetCursor();
            }
        }
    }

    /// <summary>
    /// Class that encapsulates collection of keys.
    /// </summary>
    private sealed partial class ValueCollection2 : IEnumerable<string>
    {
        /// <summary>
        /// Instance of source dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly StringMap dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValueCollection2"/> class.
        /// </summary>
        /// <param name="dictionary">Instance of dictionary.</param>
        internal ValueCollection2(StringMap dictionary)
        {
            this.dictionary = dictionary;
        }

        /// <summary>
        /// Encapsulates implementation of dictionary enumerator.
        /// </summary>
        internal sealed partial class ValueEnumerator : IEnumerator<string>
        {
            /// <summary>
            /// Instance of dictionary enumerator.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly StringMap.SnapshotCursor cursor;

            /// <summary>
            /// Initializes a new instance of the <see cref="ValueEnumerator"/> class.
            /// </summary>
            /// <param name="tree">Instance of dictionary.</param>
            internal ValueEnumerator(StringMap tree)
            {
                this.cursor = tree.GetCursor();
            }
        }
    }
}
