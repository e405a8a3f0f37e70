using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Represents a 
/// <see cref="System.Collections.Generic.IDictionary{TKey, TValue}">dictionary</see> 
/// with 
/// <see cref="System.Int64">64-bit integer number</see> keys.
/// </summary>
/// <typeparam name="TValue">The dictionary value type.</typeparam>
internal sealed class LongKeyDictionary<TValue> where TValue : class
{
    /// <summary>
    /// Each bucket holds the slot index of the head of its chain, or -1 when the bucket is empty.
    /// Chains are linked through next.
    /// </summary>
    private int[] buckets;
    /// <summary>
    /// Parallel arrays indexed by slot. A live slot always has a non-negative hash. Remove sets it
    /// to -1, and ContainsValue and the enumerator use that to skip freed slots.
    /// </summary>
    private int[] hashes;
    private int[] next;
    private long[] keys;
    private List<TValue> values;
    /// <summary>
    /// Count is the number of slots ever handed out, not the number of live entries. GetCount
    /// subtracts freeCount.
    /// </summary>
    private int count;
    /// <summary>
    /// Every mutation increments version, so an enumerator taken earlier fails on its next MoveNext
    /// or Reset.
    /// </summary>
    private int version;
    /// <summary>
    /// Head of the chain of removed slots, linked through next, or -1 when there are none. Inserts
    /// reuse these slots before taking a new one at count.
    /// </summary>
    private int freeList;
    private int freeCount;
    private ValueCollection2 valueCollection;

    public LongKeyDictionary(int capacity)
    {
        ArgumentGuard.NotNegative(capacity, "capacity");
        if (capacity > 0)
        {
            InitBuckets(capacity);
        }
    }

    /// <summary>
    /// The base constructor call runs before the null guard, so the "is object" test avoids
    /// dereferencing null and lets ArgumentGuard report the bad argument.
    /// </summary>
    public LongKeyDictionary(LongKeyDictionary<TValue> dictionary) : this(dictionary is object ? dictionary.GetCount() : 0)
    {
        ArgumentGuard.NotNull(dictionary, "dictionary");

        var e = dictionary.GetEnumerator();
        while (e.MoveNext())
        {
            // The source keys are already unique, so Add cannot throw for a duplicate here.
            Add(e.CurrentKey(), e.CurrentValue());
        }
    }

    public void Add(long key, TValue value)
    {
        InsertValue(key, value, true);
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    public void Clear()
    {
        // On an empty dictionary nothing happens and version is not bumped.
        if (count > 0)
        {
            // clear the elements so that the gc can reclaim the references
            ClearArray(buckets);
            // Only slots below count were ever written, so clearing that prefix is enough.
            Array.Clear(hashes, 0, count);
            Array.Clear(next, 0, count);
            Array.Clear(keys, 0, count);
            for (int i = 0; i < count; i++)
            {
                values[i] = default(TValue);
            }
            // The free list is discarded because every slot is reused from index 0 again.
            freeList = -1;
            count = 0;
            freeCount = 0;
            version++;
        }
    }

    /// <summary>
    /// Clears the array.
    /// </summary>
    /// <param name="a">The array to clear.</param>
    /// <remarks>
    /// Same as java.util.Arrays.fill(a, -1).
    /// </remarks>
    private static void ClearArray(int[] a)
    {
        for (int i = 0, len = a.Length; i < len; i++)
        {
            a[i] = -1;
        }
    }

    /// <summary>
    /// Determines whether this instance contains the key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns>
    /// <c>true</c> if this instance contains the key; otherwise, <c>false</c>.
    /// </returns>
    public bool ContainsKey(long key)
    {
        return FindEntry(key) >= 0;
    }

    /// <summary>
    /// Determines whether this instance contains the value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>
    /// <c>true</c> if this instance contains the value; otherwise, <c>false</c>.
    /// </returns>
    public bool ContainsValue(TValue value)
    {
        for (int i = 0; i < count; i++)
        {
            if (hashes[i] >= 0 && ValueEquals(values[i], value))
            {
                return true;
            }
        }

        return false;
    }

    public Enumerator2 GetEnumerator()
    {
        return new Enumerator2(this);
    }

    /// <summary>
    /// Find the entry for the specified key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns>The entry, or -1 if not set.</returns>
    private int FindEntry(long key)
    {
        if (buckets != null)
        {
            int hash = GetHash(key);
            // GetHash never returns a negative value, so the modulo always yields a valid bucket
            // index.
            for (int i = buckets[hash % buckets.Length]; i >= 0; i = next[i])
            {
                if (hashes[i] == hash && EntryEquals(keys[i], key))
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Initializes the buckets using the given capacity.
    /// </summary>
    /// <param name="capacity">The capacity.</param>
    private void InitBuckets(int capacity)
    {
        // The values list is filled with nulls up to size. The List indexer throws past Count, so
        // values[i] assignments need every slot to exist beforehand.
        int size = FloatComparer.GetPowerOf2(capacity);
        buckets = new int[size];
        ClearArray(buckets);
        hashes = new int[size];
        next = new int[size];
        keys = new long[size];
        values = new List<TValue>(size);
        for (int i = 0; i < size; i++)
        {
            values.Add(null);
        }
        freeList = -1;
    }

    private void InsertValue(long key, TValue value, bool add)
    {
        if (buckets == null)
        {
            InitBuckets(0);
        }

        int hash = GetHash(key);
        int index = hash % buckets.Length;
        // When the key is already present, Add throws and the indexer setter replaces the value in
        // place without using a new slot.
        int st = buckets[index];
        while (st >= 0)
        {
            if (hashes[st] == hash && EntryEquals(keys[st], key))
            {
                if (add)
                {
                    throw new InvalidOperationException("A value with the specified key has already been added.");
                }
                values[st] = value;
                version++;
                return;
            }
            st = next[st];
        }
        int i;
        // A freed slot is reused before the arrays grow. Resize therefore only runs when freeCount
        // is 0, which means every slot below count is live.
        if (freeCount > 0)
        {
            i = freeList;
            freeList = next[i];
            freeCount--;
        }
        else
        {
            if (count == hashes.Length)
            {
                Resize();
            }
            i = count;
            count++;
        }
        // The bucket is recomputed after a possible Resize, because the bucket array length may
        // have changed since the index was taken above.
        int bucket = hash % buckets.Length;
        hashes[i] = hash;
        // The new entry becomes the head of its bucket chain.
        next[i] = buckets[bucket];
        keys[i] = key;
        values[i] = value;
        buckets[bucket] = i;
        version++;
    }

    private void Resize()
    {
        // Every chain is rebuilt, because the bucket index depends on the array length.
        int newSize = FloatComparer.GetPowerOf2(count * 2);
        int[] newBuckets = new int[newSize];
        ClearArray(newBuckets);
        int[] newHashes = new int[newSize];
        Array.Copy(hashes, 0, newHashes, 0, count);
        int[] newNext = new int[newSize];
        long[] newKeys = new long[newSize];
        Array.Copy(keys, 0, newKeys, 0, count);
        keys = newKeys;
        // The values list grows to the same length as the arrays.
        for (int i = count; i < newSize; i++)
        {
            values.Add(null);
        }
        for (int i = 0; i < count; i++)
        {
            int bucket = newHashes[i] % newSize;
            newNext[i] = newBuckets[bucket];
            newBuckets[bucket] = i;
        }
        this.buckets = newBuckets;
        this.hashes = newHashes;
        this.next = newNext;
    }

    /// <summary>
    /// Removes the element with the specified key from this dictionary.
    /// </summary>
    /// <param name="key">The key to be removed.</param>
    /// <returns>true if element has been removed. Otherwise false.</returns>
    public bool Remove(long key)
    {
        if (buckets != null)
        {
            int hash = GetHash(key);
            int bucket = hash % buckets.Length;
            int last = -1;
            for (int i = buckets[bucket]; i >= 0; last = i, i = next[i])
            {
                if (hashes[i] == hash && EntryEquals(keys[i], key))
                {
                    // Unlink the slot, either from the bucket head or from its predecessor.
                    if (last < 0)
                    {
                        buckets[bucket] = next[i];
                    }
                    else
                    {
                        next[last] = next[i];
                    }
                    // A hash of -1 marks the slot as free. The value is nulled to drop the
                    // reference, and the slot is pushed onto the free list through next.
                    hashes[i] = -1;
                    next[i] = freeList;
                    keys[i] = unchecked((long)0);
                    values[i] = null;
                    freeList = i;
                    freeCount++;
                    version++;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Determines whether the specified object is equal.
    /// </summary>
    /// <param name="a">Object a.</param>
    /// <param name="b">Object b.</param>
    /// <returns>Value that indicates whether the specified object is equal.</returns>
    private static bool EntryEquals(long a, long b)
    {
        return a == b;
    }

    /// <summary>
    /// Determines whether the specified object is equal.
    /// </summary>
    /// <param name="a">Object a.</param>
    /// <param name="b">Object b.</param>
    /// <returns>Value that indicates whether the specified object is equal.</returns>
    private static bool ValueEquals(TValue a, TValue b)
    {
        // A null value equals only null.
        return a == null ? b == null : a.Equals(b);
    }

    /// <summary>
    /// Determines whether the specified object is not set.
    /// </summary>
    /// <param name="x">The object to test.</param>
    /// <returns>
    /// 	<c>true</c> if the specified object is not set; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsNullValue(TValue x)
    {
        return x == null;
    }

    /// <summary>
    /// Gets the number of elements contained in this dictionary.
    /// </summary>
    public int GetCount()
    {
        return count - freeCount;
    }

    private static int GetHash(long key)
    {
        long x = key;
        // Masking the sign bit keeps the hash non-negative. Both the modulo and the -1 free-slot
        // marker depend on this.
        return PrimitiveHashCodes.ComputeHash(x) & int.MaxValue;
    }

    /// <summary>
    /// Gets the values.
    /// </summary>
    /// <returns>A view of the values.</returns>
    public IEnumerable<TValue> Values()
    {
        // The view is created once and stays live. Enumerating it after a change throws like any
        // other enumerator.
        if (valueCollection == null)
        {
            valueCollection = new ValueCollection2(this);
        }
        return valueCollection;
    }

    /// <summary>
    /// Gets or sets the value for the specified key.
    /// </summary>
    /// <param name="index">The key of the value to get or set.</param>
    /// <returns>
    /// Value of key or null if key is not present.
    /// </returns>
    [SuppressMessage("Microsoft.Design", "CA1043:UseIntegralOrStringArgumentForIndexers")]
    public TValue this[long index]
    {
        get
        {
            // A missing key returns null, which cannot be told apart from a stored null. Use
            // ContainsKey to tell them apart.
            int entry = FindEntry(index);
            if (entry < 0)
            {
                return null;
            }
            return values[entry];
        }
        set
        {
            // The setter adds or overwrites and never throws for an existing key.
            InsertValue(index, value, false);
        }
    }

    public sealed class Enumerator2
    {
        private readonly LongKeyDictionary<TValue> dict;
        private readonly int expectedVersion;
        private int index;

        internal Enumerator2(LongKeyDictionary<TValue> dict)
        {
            this.dict = dict;
            // Snapshot of version. Any later Add, Remove, indexer set or non-empty Clear makes
            // MoveNext and Reset throw.
            this.expectedVersion = dict.version;
            this.index = -1;
        }

        public bool MoveNext()
        {
            CheckModified();
            // Slots are visited in slot order, so after removals and reuse the order is not
            // insertion order.
            while (++index < dict.count)
            {
                if (dict.hashes[index] >= 0)
                {
                    return true;
                }
            }
            // Resetting to -1 at the end makes CurrentKey and CurrentValue throw once enumeration
            // has finished.
            index = -1;
            return false;
        }

        public void Reset()
        {
            CheckModified();
            index = -1;
        }

        [ExposedMember]
        private void CheckModified()
        {
            if (expectedVersion != dict.version)
            {
                throw new InvalidOperationException("The dictionary has been changed, the enumeration can not proceed.");
            }
        }

        [ExposedMember]
        private void CheckStarted()
        {
            if (index == -1)
            {
                throw new InvalidOperationException("An enumeration should be started before accessing current key or value.");
            }
        }

        [ExposedMember]
        public long CurrentKey()
        {
            CheckStarted();
            // Current accessors check only that enumeration has started, not the version.
            return dict.keys[index];
        }

        [ExposedMember]
        public TValue CurrentValue()
        {
            CheckStarted();
            return dict.values[index];
        }
    }

    private sealed class ValueCollection2 : IEnumerable<TValue>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly LongKeyDictionary<TValue> m_dictionary;

        internal ValueCollection2(LongKeyDictionary<TValue> dictionary)
        {
            m_dictionary = dictionary;
        }

        IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator()
        {
            return new ValueCollectionEnumerator(m_dictionary);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new ValueCollectionEnumerator(m_dictionary);
        }

        internal sealed class ValueCollectionEnumerator : IEnumerator<TValue>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly LongKeyDictionary<TValue>.Enumerator2 dictEnum;

            internal ValueCollectionEnumerator(LongKeyDictionary<TValue> dictionary)
            {
                dictEnum = dictionary.GetEnumerator();
            }

            bool System.Collections.IEnumerator.MoveNext()
            {
                return dictEnum.MoveNext();
            }

            void System.Collections.IEnumerator.Reset()
            {
                dictEnum.Reset();
            }

            void IDisposable.Dispose()
            { }

            // Retrieves value
            public TValue ReadValue()
            {
                return dictEnum.CurrentValue();
            }

            TValue IEnumerator<TValue>.Current
            {
                [ExposedMember]
                get { return ReadValue(); }
            }

            object System.Collections.IEnumerator.Current
            {
                get { return ReadValue(); }
            }
        }
    }
}

/// <summary>
/// Wraps an enumerable and exposes only its enumerator.
/// </summary>
internal sealed class EnumerableWrapper : System.Collections.IEnumerable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly System.Collections.IEnumerable m_inner;

    public EnumerableWrapper(System.Collections.IEnumerable inner)
    {
        if (inner == null)
            throw new ArgumentNullException("inner");
        m_inner = inner;
    }

    public System.Collections.IEnumerator GetEnumerator()
    {
        return m_inner.GetEnumerator();
    }
}

/// <summary>
/// Helpers for enumerable sequences.
/// </summary>
internal static class EnumerableExtensions
{
    internal static GalnoRas.Metadata.Common.IReadOnlyList<TResult> FilterOfType<T, TResult>(IEnumerable<T> seq) where TResult : T
    {
        GalnoRas.Metadata.Common.ReadOnlyList<TResult> result = new GalnoRas.Metadata.Common.ReadOnlyList<TResult>();
        foreach (T item in seq)
        {
            // Null items fail the "is" test and are skipped.
            if ((object)(item) is TResult) //type predicate
            {
                result.AddItem((TResult)(object)(item));
            }
        }
        return result;
    }

    internal static GalnoRas.Metadata.Common.IReadOnlyList<T> ToReadOnlyList<T>(IEnumerable<T> seq)
    {
        return new GalnoRas.Metadata.Common.ReadOnlyList<T>(seq);
    }

    internal static T[] ToArrayCopy<T>(IEnumerable<T> seq)
    {
        // The result is a copy, so later changes to the source do not affect it.
        var list = new List<T>(seq);
        return list.ToArray();
    }

    /// <summary>
    /// Returns an empty <see cref="IEnumerable{T}"/>.
    /// </summary>
    internal static IEnumerable<T> Empty<T>()
    {
        yield break;
    }

    /// <summary>
    /// A null or empty sequence returns default(T).
    /// </summary>
    internal static T FirstOrDefaultItem<T>(IEnumerable<T> seq)
    {
        if (seq != null)
        {
            foreach (T item in seq)
            {
                return item;
            }
        }
        return default(T);
    }

    /// <summary>
    /// Enumeration is deferred, so first is re-enumerated each time the result is enumerated.
    /// </summary>
    internal static IEnumerable<T> Append<T>(IEnumerable<T> first, T last)
    {
        foreach (T item in first)
        {
            yield return item;
        }
        yield return last;
    }
}
