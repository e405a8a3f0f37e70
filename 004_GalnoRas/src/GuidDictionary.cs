using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents a collection of keys and values.
/// </summary>
/// <typeparam name="TValue">The type of the values</typeparam>
internal sealed class GuidDictionary<TValue> where TValue : class
{
    #region Nested Types

    /// <summary>
    /// Enumerator
    /// </summary>
    public sealed class Enumerator2
    {
        #region Fields

        /// <summary>
        /// Dictionary
        /// </summary>
        private readonly GuidDictionary<TValue> dictionary = null;

        /// <summary>
        /// Current key-value group version
        /// </summary>
        private readonly int version = 0;

        /// <summary>
        /// Current group index
        /// </summary>
        private int index = -1;

        #endregion

        #region Initializing

        /// <summary>
        /// Captures the version, so any later Add, Remove, Clear or indexer set makes MoveNext and
        /// Reset throw. CurrentKey and CurrentValue check only that enumeration has started.
        /// </summary>
        internal Enumerator2(GuidDictionary<TValue> dictionary)
        {
            this.dictionary = dictionary;
            this.version = dictionary.version;
            this.index = -1;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Moves to next item
        /// </summary>
        /// <returns>True if next item exists otherwise false</returns>
        public bool MoveNext()
        {
            this.CheckVersion();

            // Scans slots 0 to count-1 in slot order, not insertion order. A reused free slot is
            // therefore visited at its earlier position.
            for (int nextIndex = index + 1; nextIndex < dictionary.count; nextIndex++)
            {
                // Live hash codes are never negative because GetKeyHashCode clears the sign bit,
                // so -1 marks only removed slots.
                if (dictionary.hashCodes[nextIndex] >= 0)
                {
                    index = nextIndex;
                    return true;
                }
            }

            // Going back to -1 makes CurrentKey and CurrentValue throw once the end has been
            // reached.
            index = -1;
            return false;
        }

        /// <summary>
        /// Resets enumeration
        /// </summary>
        public void Reset()
        {
            CheckVersion();
            index = -1;
        }

        /// <summary>
        /// Checks whether dictionary was changed after enumerator was initialized
        /// </summary>
        [ExposedMember]
        private void CheckVersion()
        {
            if (version != dictionary.version)
            {
                throw new InvalidOperationException("The dictionary has been changed, the enumeration can not proceed.");
            }
        }

        /// <summary>
        /// Checks whether enumeration was started
        /// </summary>
        [ExposedMember]
        private void CheckStarted()
        {
            if (index == -1)
            {
                throw new InvalidOperationException("An enumeration should be started before accessing current key or value.");
            }
        }

        /// <summary>
        /// Gets current key
        /// </summary>
        [ExposedMember]
        public Guid CurrentKey()
        {
            CheckStarted();
            return dictionary.keys[index];
        }

        /// <summary>
        /// Gets current value
        /// </summary>
        [ExposedMember]
        public TValue CurrentValue()
        {
            CheckStarted();
            return dictionary.values[index];
        }

        #endregion
    }

    /// <summary>
    /// Enumerable object for values
    /// </summary>
    private sealed class ValueCollection2 : IEnumerable<TValue>, IEnumerable
    {
        #region Fields

        /// <summary>
        /// Dictionary
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly GuidDictionary<TValue> dictionary = null;

        #endregion

        #region Initializing

        internal ValueCollection2(GuidDictionary<TValue> dictionary)
        {
            this.dictionary = dictionary;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets values enumerator
        /// </summary>
        IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator()
        {
            // Each enumeration gets its own enumerator, so nested loops over the values do not
            // share a position.
            return new GuidDictionary<TValue>.ValueCollection2.ValueEnumerator(dictionary);
        }

        /// <summary>
        /// Gets values enumerator
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new GuidDictionary<TValue>.ValueCollection2.ValueEnumerator(dictionary);
        }

        #region Nested Types

        /// <summary>
        /// Enumerator for values
        /// </summary>
        internal sealed class ValueEnumerator : IEnumerator<TValue>, IDisposable, IEnumerator
        {
            #region Fields

            /// <summary>
            /// Key-Value enumerator
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly GuidDictionary<TValue>.Enumerator2 enumerator = null;

            #endregion

            #region Initializing

            internal ValueEnumerator(GuidDictionary<TValue> dictionary)
            {
                // The version snapshot is taken here, so changing the dictionary during a foreach
                // throws at the next MoveNext.
                this.enumerator = dictionary.GetEnumerator();
            }

            #endregion

            #region Methods

            bool IEnumerator.MoveNext()
            {
                return enumerator.MoveNext();
            }

            void IEnumerator.Reset()
            {
                this.enumerator.Reset();
            }

            void IDisposable.Dispose()
            {
            }

            /// <summary>
            /// Gets current item
            /// </summary>
            public TValue CurrentValue()
            {
                return enumerator.CurrentValue();
            }

            /// <summary>
            /// Gets current item
            /// </summary>
            TValue IEnumerator<TValue>.Current
            {
                [ExposedMember]
                get { return CurrentValue(); }
            }

            /// <summary>
            /// Gets current item
            /// </summary>
            object IEnumerator.Current
            {
                get { return CurrentValue(); }
            }

            #endregion
        }

        #endregion

        #endregion
    }

    #endregion

    #region Fields

    /// <summary>
    /// Hash table
    /// </summary>
    private int[] buckets = null;

    /// <summary>
    /// Group hash code
    /// </summary>
    private int[] hashCodes = null;

    /// <summary>
    /// Group next item index
    /// </summary>
    private int[] nextIndexes = null;

    /// <summary>
    /// Group keys
    /// </summary>
    private Guid[] keys = null;

    /// <summary>
    /// Group values
    /// </summary>
    private List<TValue> values = null;

    /// <summary>
    /// Number of used groups
    /// </summary>
    private int count = 0;

    /// <summary>
    /// Version of the dictionary content
    /// </summary>
    private int version = 0;

    /// <summary>
    /// First unused group index
    /// </summary>
    private int freeListHead = 0;

    /// <summary>
    /// The number of removed groups
    /// </summary>
    private int freeCount = 0;

    /// <summary>
    /// Values enumerable object
    /// </summary>
    private GuidDictionary<TValue>.ValueCollection2 valueCollection = null;

    /// <summary>
    /// Default group key
    /// </summary>
    private readonly Guid defaultKey;

    /// <summary>
    /// Default group value
    /// </summary>
    private readonly TValue defaultValue;

    #endregion

    #region Initializing

    /// <summary>
    /// Initializes a new instance of the <see cref="GuidDictionary{TValue}" /> class that is empty and has the specified initial capacity.
    /// </summary>
    /// <param name="capacity">The initial number of elements that the dictionary can contain</param>
    public GuidDictionary(int capacity)
    {
        // A capacity of zero or less leaves every array null. Allocation then waits for the first
        // Insert, and lookups, Clear and enumeration check for this state.
        ArgumentGuard.altt(capacity, "capacity");

        if (capacity <= 0)
        {
            return;
        }

        this.Initialize(capacity);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GuidDictionary{TValue}" /> class that contains elements copied from the specified dictionary.
    /// </summary>
    /// <param name="dictionary">The dictionary whose elements are copied to the new dictionary</param>
    public GuidDictionary(GuidDictionary<TValue> dictionary)
        : this(dictionary != null ? dictionary.GetCount() : 0)
    {
        // The chained constructor maps null to capacity 0 so that this guard is the one that
        // reports the null argument.
        ArgumentGuard.alts(dictionary, "dictionary");

        GuidDictionary<TValue>.Enumerator2 enumerator = dictionary.GetEnumerator();
        // Only live entries are copied, so removed slots are compacted and the copy starts with an
        // empty free list.
        while (enumerator.MoveNext())
        {
            this.Add(enumerator.CurrentKey(), enumerator.CurrentValue());
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Adds the specified value with the specified key.
    /// </summary>
    /// <param name="key">The key of the value to add</param>
    /// <param name="value">The value of the value to add</param>
    public void Add(Guid key, TValue value)
    {
        this.Insert(key, value, true);
    }

    /// <summary>
    /// Removes all keys and values from the dictionary.
    /// </summary>
    public void Clear()
    {
        // This also covers a dictionary that has never been initialized, whose arrays are still
        // null.
        if (count == 0)
        {
            return;
        }

        // Every bucket is reset, but only slots below count are cleared because slots beyond it
        // were never used. Clearing the values drops the references they held.
        Fill(buckets);
        Array.Clear(hashCodes, 0, count);
        Array.Clear(nextIndexes, 0, count);
        Array.Clear(keys, 0, count);

        for (int index = 0; index < count; index++)
        {
            values[index] = default(TValue);
        }

        // Emptying the free list together with freeCount = 0 makes Insert take fresh slots from 0
        // again.
        freeListHead = -1;
        count = 0;
        freeCount = 0;

        version++;
    }

    /// <summary>
    /// Fills all items of specified array with -1
    /// </summary>
    private static void Fill(int[] array)
    {
        int length = array.Length;
        for (int index = 0; index < length; index++)
        {
            array[index] = -1;
        }
    }

    /// <summary>
    /// Determines whether the dictionary contains the specified key
    /// </summary>
    /// <param name="key">The key to locate in the dictionary</param>
    /// <returns>true if the dictionary contains an element with the specified key; otherwise, false</returns>
    public bool ContainsKey(Guid key)
    {
        return this.FindIndex(key) >= 0;
    }

    /// <summary>
    /// Determines whether the dictionary contains a specific value.
    /// </summary>
    /// <param name="value">The value to locate in the dictionary</param>
    /// <returns>True if the dictionary contains an element with the specified value, otherwise false</returns>
    public bool ContainsValue(TValue value)
    {
        for (int index = 0; index < count; index++)
        {
            // Removed slots are skipped. This is a linear scan over all used slots.
            if (hashCodes[index] >= 0 && ValuesEqual(values[index], value))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Gets enumerator of key-value pairs
    /// </summary>
    public GuidDictionary<TValue>.Enumerator2 GetEnumerator()
    {
        return new GuidDictionary<TValue>.Enumerator2(this);
    }

    /// <summary>
    /// Searches through hash table for the specified key and returns its index or -1
    /// </summary>
    /// <param name="key">The key to locate</param>
    /// <returns>Index of the specified key or -1</returns>
    private int FindIndex(Guid key)
    {
        if (buckets != null)
        {
            int hashCode = GuidDictionary<TValue>.GetKeyHashCode(key);
            // A non-negative hash keeps the modulo in range. Each bucket holds the head group
            // index of its chain, or -1.
            int groupIndex = buckets[hashCode % buckets.Length];
            while (groupIndex >= 0)
            {
                // The integer hash is compared first so that most non-matching groups are rejected
                // before the full key comparison.
                if (hashCodes[groupIndex] == hashCode && GuidDictionary<TValue>.KeysEqual(keys[groupIndex], key))
                {
                    return groupIndex;
                }

                groupIndex = nextIndexes[groupIndex];
            }
        }

        return -1;
    }

    /// <summary>
    /// Creates hash table and supplementary groups
    /// </summary>
    /// <param name="capacity">The minimal capacity of hash table</param>
    private void Initialize(int capacity)
    {
        // Every group array shares this length. Insert calls this with 0 and then takes a modulo
        // by buckets.Length, so the result for 0 has to be at least 1.
        int bucketCount = FloatComparer.aswf(capacity);

        // prepare empty hash table
        buckets = new int[bucketCount];
        Fill(buckets);

        // prepare groups
        hashCodes = new int[bucketCount];
        nextIndexes = new int[bucketCount];
        keys = new Guid[bucketCount];
        // Prefilled with defaults because the List indexer can only assign below Count, and slots
        // are written by index.
        values = new List<TValue>(bucketCount);
        for (int index = 0; index < bucketCount; index++)
        {
            values.Add(default(TValue));
        }
        freeListHead = -1;
    }

    /// <summary>
    /// Adds a value with the specified key
    /// </summary>
    /// <param name="key">The key of the element to add</param>
    /// <param name="value">The value of the element to add</param>
    /// <param name="throwException">Whether to throw exception in case the specified <paramref name="key" /> already exists</param>
    private void Insert(Guid key, TValue value, bool throwException)
    {
        // prepare empty dictionary
        if (buckets == null)
        {
            this.Initialize(0);
        }

        int hashCode = GuidDictionary<TValue>.GetKeyHashCode(key);
        // Walk the chain first so that an existing key is either rejected or overwritten.
        int groupIndex = buckets[hashCode % buckets.Length];

        // ensure that the key doesn't exist
        while (groupIndex >= 0)
        {
            if (hashCodes[groupIndex] == hashCode && GuidDictionary<TValue>.KeysEqual(keys[groupIndex], key))
            {
                // Add throws on a duplicate. The indexer setter overwrites in place, keeping the
                // slot and its chain, but still bumps the version.
                if (throwException)
                {
                    throw new InvalidOperationException("A value with the specified key has already been added.");
                }
                else
                {
                    values[groupIndex] = value;
                    version++;
                    return;
                }
            }

            groupIndex = nextIndexes[groupIndex];
        }

        int newGroupIndex;

        // use free group if possible
        if (freeCount > 0)
        {
            // The most recently removed slot is reused first. The free list is threaded through
            // nextIndexes.
            newGroupIndex = freeListHead;
            freeListHead = nextIndexes[newGroupIndex];
            freeCount--;
        }
        else
        {
            // check capacity
            if (count == hashCodes.Length)
            {
                // Growth happens only when there are no free slots and every slot is in use.
                Resize();
            }

            // use new group
            newGroupIndex = count;
            count++;
        }

        // add value as new group
        int index = hashCode % buckets.Length;
        hashCodes[newGroupIndex] = hashCode;
        // The new group becomes the head of its bucket chain.
        nextIndexes[newGroupIndex] = buckets[index];
        keys[newGroupIndex] = key;
        values[newGroupIndex] = value;
        buckets[index] = newGroupIndex;

        version++;
    }

    /// <summary>
    /// Allocates new space for dictionary
    /// </summary>
    private void Resize()
    {
        // Here count equals the old array length, so the new size comes from twice that.
        int newBucketsCount = FloatComparer.aswf(this.count * 2);

        // move original buckets
        int bucketIndex;
        int[] newBuckets = new int[newBucketsCount];
        GuidDictionary<TValue>.Fill(newBuckets);

        // move original codes
        int[] newHashCodes = new int[newBucketsCount];
        // Resize runs only when freeCount is 0, so every slot below count is live. Hash codes are
        // copied, but the chains are rebuilt below because they depend on the bucket count.
        Array.Copy(hashCodes, 0, newHashCodes, 0, count);

        // move original next indexes
        int index;
        int[] newNexts = new int[newBucketsCount];

        // move original keys
        Guid[] newKeys = new Guid[newBucketsCount];
        Array.Copy(keys, 0, newKeys, 0, count);
        keys = newKeys;

        // increase number of data groups
        for (index = count; index < newBucketsCount; index++)
        {
            // Existing values keep their indexes, so group indexes stay valid after growth.
            values.Add(default(TValue));
        }

        // update inverted hash table
        for (bucketIndex = 0; bucketIndex < count; bucketIndex++)
        {
            // For example, hash 20 sits in bucket 20 % 7 = 6 with 7 buckets, and in bucket 20 % 17
            // = 3 with 17 buckets.
            int newBucket = newHashCodes[bucketIndex] % newBucketsCount;
            newNexts[bucketIndex] = newBuckets[newBucket];
            newBuckets[newBucket] = bucketIndex;
        }

        // set new collections
        buckets = newBuckets;
        hashCodes = newHashCodes;
        nextIndexes = newNexts;
    }

    /// <summary>
    /// Removes the value with the specified key from the dictionary
    /// </summary>
    /// <param name="key">The key of the element to remove</param>
    /// <returns>True if the element is successfully removed; otherwise, false.</returns>
    public bool Remove(Guid key)
    {
        if (buckets != null)
        {
            int hashCode = GuidDictionary<TValue>.GetKeyHashCode(key);
            int bucket = hashCode % buckets.Length;
            int previousIndex = -1;
            int groupIndex = buckets[bucket];
            while (groupIndex >= 0)
            {
                if (hashCodes[groupIndex] == hashCode && GuidDictionary<TValue>.KeysEqual(keys[groupIndex], key))
                {
                    // Unlink the group from its chain, either at the head or after the previous
                    // group.
                    if (previousIndex < 0)
                    {
                        buckets[bucket] = nextIndexes[groupIndex];
                    }
                    else
                    {
                        nextIndexes[previousIndex] = nextIndexes[groupIndex];
                    }

                    // The slot stays below count. The -1 makes enumerators and ContainsValue skip
                    // it, and it is pushed onto the free list for reuse.
                    hashCodes[groupIndex] = -1;
                    nextIndexes[groupIndex] = freeListHead;
                    keys[groupIndex] = defaultKey;
                    // Drops the reference held by the removed slot.
                    values[groupIndex] = defaultValue;
                    freeListHead = groupIndex;
                    freeCount++;
                    version++;
                    return true;
                }

                previousIndex = groupIndex;
                groupIndex = nextIndexes[groupIndex];
            }
        }

        return false;
    }

    #region Utils

    /// <summary>
    /// Generates hash code by key
    /// </summary>
    /// <param name="key">The key to generate hash code for</param>
    /// <returns>Hash code</returns>
    private static int GetKeyHashCode(Guid key)
    {
        Guid hashCode = key;
        // Clearing the sign bit keeps the bucket modulo non-negative and leaves -1 free as the
        // removed marker. For example, 0x80000005 & 0x7FFFFFFF = 5.
        return PrimitiveHashCodes.ComputeHash(hashCode) & 0x7FFFFFFF;
    }

    /// <summary>
    /// Checks whether specified keys are equal
    /// </summary>
    /// <param name="keyA">The first key</param>
    /// <param name="keyB">The second key</param>
    /// <returns>True if the keys are equal; otherwise false</returns>
    private static bool KeysEqual(Guid keyA, Guid keyB)
    {
        Guid value = keyA;
        return value == keyB;
    }

    /// <summary>
    /// Checks whether specified values are equal
    /// </summary>
    /// <param name="valueA">The first value</param>
    /// <param name="valueB">The second value</param>
    /// <returns>True if the values are equal; otherwise false</returns>
    private static bool ValuesEqual(TValue valueA, TValue valueB)
    {
        // A null value matches only null; otherwise the value's own Equals decides.
        if (valueA != null)
        {
            return valueA.Equals(valueB);
        }
        else
        {
            return valueB == null;
        }
    }

    /// <summary>
    /// Checks whether the specified <paramref name="value"/> is null
    /// </summary>
    public static bool IsNull(TValue value)
    {
        TValue anyValue = value;
        return anyValue == null;
    }

    #endregion

    #endregion

    #region Properties

    /// <summary>
    /// Gets the number of key-value pairs
    /// </summary>
    public int GetCount()
    {
        // count includes removed slots. For example, 5 used slots with 2 removed gives 3.
        return this.count - this.freeCount;
    }

    /// <summary>
    /// Gets all values
    /// </summary>
    public IEnumerable<TValue> Values()
    {
        // One collection is cached. It is a live view, not a snapshot.
        if (valueCollection == null)
        {
            valueCollection = new GuidDictionary<TValue>.ValueCollection2(this);
        }

        return valueCollection;
    }

    /// <summary>
    /// Gets or sets the value with the specified key
    /// </summary>
    [IndexerName("Item")]
    public TValue this[Guid key]
    {
        get
        {
            int index = FindIndex(key);
            if (index < 0)
            {
                // A missing key returns null rather than throwing, which looks the same as a
                // stored null; ContainsKey tells the two apart.
                return default(TValue);
            }
            else
            {
                return values[index];
            }
        }

        set
        {
            // Adds or overwrites, and never throws for an existing key.
            this.Insert(key, value, false);
        }
    }

    #endregion
}
