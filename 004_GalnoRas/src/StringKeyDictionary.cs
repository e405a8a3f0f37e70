/*
 * Hash map from non-null strings to reference values, kept in parallel storage where each slot
 * holds its hash, next link, key and value at the same index. Insert, FindEntry and Remove hash
 * the key with GetHash, take it modulo the bucket count and walk that bucket's chain through
 * nextEntries. Removed slots get hash -1 and join a free list that Insert reuses before it grows
 * the storage. Every change bumps version, which Enumerator2 and the key and value views built on
 * it check, so enumeration stops if the map changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class StringKeyDictionary<T> where T : class
{
    /// <summary>
    /// Head slot index of each bucket, -1 for an empty bucket; Initialize and Resize give it the
    /// same length as hashCodes and nextEntries.
    /// </summary>
    private int[] buckets;
    /// <summary>
    /// Stored hash per slot, never negative for a live entry; -1 marks a freed slot so lookups and
    /// scans skip it.
    /// </summary>
    private int[] hashCodes;
    /// <summary>
    /// Next slot in the same bucket chain for a live entry, or the next free slot for a freed one;
    /// -1 ends either list.
    /// </summary>
    private int[] nextEntries;
    /// <summary>
    /// Kept as long as the arrays and pre-filled with nulls, because slots are written through the
    /// list indexer, which cannot append.
    /// </summary>
    private List<string> keys;
    private List<T> values;
    /// <summary>
    /// Number of slots handed out so far, freed ones included; slots at or past this index hold
    /// nothing.
    /// </summary>
    private int count;
    /// <summary>
    /// Bumped on every change, including overwrites of an existing key, so open enumerators can
    /// detect it.
    /// </summary>
    private int version;
    /// <summary>
    /// Index of the most recently freed slot, -1 when there is none.
    /// </summary>
    private int freeList;
    private int freeCount;
    /// <summary>
    /// True selects PrimitiveHashCodes and TextUtilities.EqualsCaseSensitive instead of the
    /// string's own GetHashCode and Equals.
    /// </summary>
    private bool useCustomComparison;
    private StringKeyDictionary<T>.KeyCollection2 keyCollection;
    private StringKeyDictionary<T>.ValueCollection2 valueCollection;
    /// <summary>
    /// Written into a slot's key when its entry is removed.
    /// </summary>
    private readonly string removedKey;
    private readonly T removedValue;

    /// <summary>
    /// A capacity of 0 leaves the storage null; the first Insert then initializes it.
    /// </summary>
    public StringKeyDictionary(int capacity)
    {
        ArgumentGuard.altt(capacity, "capacity");
        if (capacity > 0)
            this.Initialize(capacity);
    }

    /// <summary>
    /// The ?. lets a null source get past the chained call, so the alts check in the body sees it.
    /// Entries are copied in the source's slot order.
    /// </summary>
    public StringKeyDictionary(StringKeyDictionary<T> dictionary)
        : this(dictionary?.GetCount() ?? 0)
    {
        ArgumentGuard.alts(dictionary, "dictionary");
        StringKeyDictionary<T>.Enumerator2 enumerator = dictionary.GetEnumerator();
        while (enumerator.MoveNext())
            this.Add(enumerator.GetCurrentKey(), enumerator.GetCurrentValue());
    }

    /// <summary>
    /// The flag is inverted into useCustomComparison: passing false switches to the custom hash and
    /// comparer.
    /// </summary>
    public StringKeyDictionary(bool useDefaultComparison)
        : this()
    {
        this.useCustomComparison = !useDefaultComparison;
    }

    public StringKeyDictionary(int capacity, bool useDefaultComparison)
        : this(capacity)
    {
        this.useCustomComparison = !useDefaultComparison;
    }

    public StringKeyDictionary(StringKeyDictionary<T> dictionary, bool useDefaultComparison)
        : this(dictionary?.GetCount() ?? 0, useDefaultComparison)
    {
        ArgumentGuard.alts(dictionary, "dictionary");
        StringKeyDictionary<T>.Enumerator2 enumerator = dictionary.GetEnumerator();
        while (enumerator.MoveNext())
            this.Add(enumerator.GetCurrentKey(), enumerator.GetCurrentValue());
    }

    public void Add(string key, T value) => this.Insert(key, value, true);

    public void Clear()
    {
        // An empty map returns here without bumping version.
        if (this.count == 0)
            return;
        // Only the first count slots can hold data, so only they are cleared; array sizes and list
        // lengths stay, keeping the capacity.
        StringKeyDictionary<T>.ResetBuckets(this.buckets);
        Array.Clear((Array)this.hashCodes, 0, this.count);
        Array.Clear((Array)this.nextEntries, 0, this.count);
        for (int index = 0; index < this.count; ++index)
            this.keys[index] = (string)null;
        for (int index = 0; index < this.count; ++index)
            this.values[index] = default(T);
        this.freeList = -1;
        this.count = 0;
        this.freeCount = 0;
        ++this.version;
    }

    private static void ResetBuckets(int[] bucketArray)
    {
        // Counts down from the last index, writing -1 into every bucket.
        for (int length = bucketArray.Length; length-- != 0; bucketArray[length] = -1)
            ;
    }

    public bool ContainsKey(string key) => this.FindEntry(key) >= 0;

    /// <summary>
    /// Linear scan over every handed-out slot, skipping freed ones by their -1 hash.
    /// </summary>
    public bool ContainsValue(T value)
    {
        for (int index = 0; index < this.count; ++index)
        {
            if (this.hashCodes[index] >= 0 && StringKeyDictionary<T>.ValuesEqual(this.values[index], value))
                return true;
        }
        return false;
    }

    public StringKeyDictionary<T>.Enumerator2 GetEnumerator()
    {
        return new StringKeyDictionary<T>.Enumerator2(this);
    }

    private int FindEntry(string key)
    {
        StringKeyDictionary<T>.CheckKey(key);
        // A map that was never initialized has no buckets and holds nothing.
        if (this.buckets != null)
        {
            int hash = this.GetHash(key);
            // Stored hashes are compared before keys, so most string comparisons are skipped.
            for (int index = this.buckets[hash % this.buckets.Length]; index >= 0; index = this.nextEntries[index])
            {
                if (this.hashCodes[index] == hash && this.KeysEqual(this.keys[index], key))
                    return index;
            }
        }
        return -1;
    }

    private void Initialize(int capacity)
    {
        // The table size comes from FloatComparer.aswf, not from the capacity itself.
        int size = FloatComparer.aswf(capacity);
        this.buckets = new int[size];
        StringKeyDictionary<T>.ResetBuckets(this.buckets);
        this.hashCodes = new int[size];
        this.nextEntries = new int[size];
        this.keys = new List<string>(size);
        for (int index = 0; index < size; ++index)
            this.keys.Add((string)null);
        this.values = new List<T>(size);
        for (int index = 0; index < size; ++index)
            this.values.Add(default(T));
        // New slot arrays start as zeros, but the free list must start empty.
        this.freeList = -1;
    }

    /// <summary>
    /// With add true a duplicate key throws; with add false the existing value is replaced in its
    /// slot and the chain is left as it is.
    /// </summary>
    private void Insert(string key, T value, bool add)
    {
        StringKeyDictionary<T>.CheckKey(key);
        if (this.buckets == null)
            this.Initialize(0);
        int hash = this.GetHash(key);
        for (int index = this.buckets[hash % this.buckets.Length]; index >= 0; index = this.nextEntries[index])
        {
            if (this.hashCodes[index] == hash && this.KeysEqual(this.keys[index], key))
            {
                if (add)
                    throw new InvalidOperationException("A value with the specified key has already been added.");
                this.values[index] = value;
                ++this.version;
                return;
            }
        }
        int entryIndex;
        // Freed slots are reused before new ones, most recently freed first, and count does not
        // change in that case.
        if (this.freeCount > 0)
        {
            entryIndex = this.freeList;
            this.freeList = this.nextEntries[entryIndex];
            --this.freeCount;
        }
        else
        {
            // Growth happens only here, when no slot is free, so every slot below count is live
            // when Resize runs.
            if (this.count == this.hashCodes.Length)
                this.Resize();
            entryIndex = this.count;
            ++this.count;
        }
        // The new slot becomes the head of its chain. For example, with 7 buckets and hash 17 it
        // goes to bucket 3, its next link takes the old head, and bucket 3 then points at it.
        int bucketIndex = hash % this.buckets.Length;
        this.hashCodes[entryIndex] = hash;
        this.nextEntries[entryIndex] = this.buckets[bucketIndex];
        this.keys[entryIndex] = key;
        this.values[entryIndex] = value;
        this.buckets[bucketIndex] = entryIndex;
        ++this.version;
    }

    /// <summary>
    /// Rebuilds the chains from the stored hashes instead of rehashing keys; keys and values stay
    /// in their slots, and the lists only gain nulls up to the new size.
    /// </summary>
    private void Resize()
    {
        int newSize = FloatComparer.aswf(this.count * 2);
        int[] newBuckets = new int[newSize];
        StringKeyDictionary<T>.ResetBuckets(newBuckets);
        int[] newHashCodes = new int[newSize];
        Array.Copy((Array)this.hashCodes, 0, (Array)newHashCodes, 0, this.count);
        for (int index = this.count; index < newSize; ++index)
            this.keys.Add((string)null);
        for (int index = this.count; index < newSize; ++index)
            this.values.Add(default(T));
        int[] newNextEntries = new int[newSize];
        for (int index = 0; index < this.count; ++index)
        {
            // Each slot is pushed on the front of its new chain, so within a chain the higher
            // slots come first.
            int bucketIndex = newHashCodes[index] % newSize;
            newNextEntries[index] = newBuckets[bucketIndex];
            newBuckets[bucketIndex] = index;
        }
        this.buckets = newBuckets;
        this.hashCodes = newHashCodes;
        this.nextEntries = newNextEntries;
    }

    /// <summary>
    /// Returns false for a missing key or an uninitialized map; a null key throws.
    /// </summary>
    public bool Remove(string key)
    {
        StringKeyDictionary<T>.CheckKey(key);
        if (this.buckets != null)
        {
            int hash = this.GetHash(key);
            int bucketIndex = hash % this.buckets.Length;
            int previous = -1;
            for (int index = this.buckets[bucketIndex]; index >= 0; index = this.nextEntries[index])
            {
                if (this.hashCodes[index] == hash && this.KeysEqual(this.keys[index], key))
                {
                    // Removing the chain head repoints the bucket; otherwise the previous slot's
                    // link skips over the removed one.
                    if (previous < 0)
                        this.buckets[bucketIndex] = this.nextEntries[index];
                    else
                        this.nextEntries[previous] = this.nextEntries[index];
                    // The -1 hash keeps the slot out of lookups and enumeration, and its next link
                    // now joins it to the free list.
                    this.hashCodes[index] = -1;
                    this.nextEntries[index] = this.freeList;
                    this.keys[index] = this.removedKey;
                    this.values[index] = this.removedValue;
                    this.freeList = index;
                    ++this.freeCount;
                    ++this.version;
                    return true;
                }
                previous = index;
            }
        }
        return false;
    }

    private static void CheckKey(string key)
    {
        if (key == null)
            throw new ArgumentNullException(nameof(key));
    }

    private int GetHash(string key)
    {
        // Masking with int.MaxValue clears the sign bit, so the modulo gives a valid bucket index
        // and no live hash equals the -1 free marker; for example -5 becomes 2147483643.
        if (this.useCustomComparison)
            return PrimitiveHashCodes.ComputeHash(key) & int.MaxValue;
        return key.GetHashCode() & int.MaxValue;
    }

    private bool KeysEqual(string first, string second)
    {
        // Reached only after a stored hash matched, so first is a live key, which CheckKey kept
        // non-null.
        if (this.useCustomComparison)
            return TextUtilities.EqualsCaseSensitive(first, second);
        return first.Equals(second);
    }

    private static bool ValuesEqual(T first, T second)
    {
        // Two nulls are equal; otherwise T's own Equals decides.
        if ((object)first == null)
            return (object)second == null;
        return first.Equals(second);
    }

    public static bool IsNullValue(T value)
    {
        return (object)value == null;
    }

    public int GetCount()
    {
        // Freed slots are still inside count, so they are subtracted: five adds and two removes
        // give count 5, freeCount 2 and a result of 3.
        return this.count - this.freeCount;
    }

    public IEnumerable<string> GetKeys()
    {
        // The view is created once and cached; each enumeration reads the map as it is when that
        // enumeration starts.
        if (this.keyCollection == null)
            this.keyCollection = new StringKeyDictionary<T>.KeyCollection2(this);
        return (IEnumerable<string>)this.keyCollection;
    }

    public IEnumerable<T> GetValues()
    {
        if (this.valueCollection == null)
            this.valueCollection = new StringKeyDictionary<T>.ValueCollection2(this);
        return (IEnumerable<T>)this.valueCollection;
    }

    public T this[string key]
    {
        get
        {
            // A missing key yields null instead of throwing, so the getter cannot tell a missing
            // key from a stored null; the setter adds or overwrites.
            int index = this.FindEntry(key);
            return index >= 0 ? this.values[index] : default(T);
        }
        set => this.Insert(key, value, false);
    }

    /// <summary>
    /// Walks slots in index order, so once freed slots are reused the order differs from insertion
    /// order.
    /// </summary>
    public sealed class Enumerator2
    {
        private readonly StringKeyDictionary<T> dictionary;
        private readonly int version;
        private int index;

        internal Enumerator2(StringKeyDictionary<T> dictionary)
        {
            this.dictionary = dictionary;
            // Captured once; any later change to the map makes MoveNext and Reset throw.
            this.version = dictionary.version;
            this.index = -1;
        }

        public bool MoveNext()
        {
            this.CheckVersion();
            while (this.index + 1 < this.dictionary.count)
            {
                ++this.index;
                if (this.dictionary.hashCodes[this.index] >= 0)
                    return true;
            }
            // Going back to -1 after the last slot makes GetCurrentKey and GetCurrentValue throw
            // once the walk has ended.
            this.index = -1;
            return false;
        }

        public void Reset()
        {
            this.CheckVersion();
            this.index = -1;
        }

        [ExposedMember]
        private void CheckVersion()
        {
            if (this.version != this.dictionary.version)
                throw new InvalidOperationException("The dictionary has been changed, the enumeration can not proceed.");
        }

        [ExposedMember]
        private void CheckStarted()
        {
            if (this.index == -1)
                throw new InvalidOperationException("An enumeration should be started before accessing current key or value.");
        }

        [ExposedMember]
        public string GetCurrentKey()
        {
            // Only the started state is checked here, not the version.
            this.CheckStarted();
            return this.dictionary.keys[this.index];
        }

        [ExposedMember]
        public T GetCurrentValue()
        {
            this.CheckStarted();
            return this.dictionary.values[this.index];
        }
    }

    private sealed class ValueCollection2 : IEnumerable<T>, IEnumerable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly StringKeyDictionary<T> dictionary;

        internal ValueCollection2(StringKeyDictionary<T> dictionary) => this.dictionary = dictionary;

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return (IEnumerator<T>)new StringKeyDictionary<T>.ValueCollection2.ValueEnumerator(this.dictionary);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)new StringKeyDictionary<T>.ValueCollection2.ValueEnumerator(this.dictionary);
        }

        /// <summary>
        /// Adapts Enumerator2 to IEnumerator&lt;T&gt;; Current before the first MoveNext throws
        /// through CheckStarted, and Dispose has nothing to release.
        /// </summary>
        internal sealed class ValueEnumerator : IEnumerator<T>, IDisposable, IEnumerator
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly StringKeyDictionary<T>.Enumerator2 enumerator;

            internal ValueEnumerator(StringKeyDictionary<T> dictionary) => this.enumerator = dictionary.GetEnumerator();

            bool IEnumerator.MoveNext() => this.enumerator.MoveNext();

            void IEnumerator.Reset() => this.enumerator.Reset();

            void IDisposable.Dispose()
            {
            }

            public T GetCurrent() => this.enumerator.GetCurrentValue();

            T IEnumerator<T>.Current
            {
                [ExposedMember] get => this.GetCurrent();
            }

            object IEnumerator.Current
            {
                get => (object)this.GetCurrent();
            }

        }
    }

    private sealed class KeyCollection2 : IEnumerable<string>, IEnumerable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly StringKeyDictionary<T> dictionary;

        internal KeyCollection2(StringKeyDictionary<T> dictionary) => this.dictionary = dictionary;

        IEnumerator<string> IEnumerable<string>.GetEnumerator()
        {
            return (IEnumerator<string>)new StringKeyDictionary<T>.KeyCollection2.KeyEnumerator(this.dictionary);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return (IEnumerator)new StringKeyDictionary<T>.KeyCollection2.KeyEnumerator(this.dictionary);
        }

        /// <summary>
        /// Same adapter for keys, returning each live slot's key in slot order.
        /// </summary>
        internal sealed class KeyEnumerator : IEnumerator<string>, IDisposable, IEnumerator
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly StringKeyDictionary<T>.Enumerator2 enumerator;

            internal KeyEnumerator(StringKeyDictionary<T> dictionary) => this.enumerator = dictionary.GetEnumerator();

            bool IEnumerator.MoveNext() => this.enumerator.MoveNext();

            void IEnumerator.Reset() => this.enumerator.Reset();

            void IDisposable.Dispose()
            {
            }

            public string GetCurrentKey() => this.enumerator.GetCurrentKey();

            string IEnumerator<string>.Current
            {
                [ExposedMember] get => this.GetCurrentKey();
            }

            object IEnumerator.Current
            {
                get => (object)this.GetCurrentKey();
            }
        }
    }
}
