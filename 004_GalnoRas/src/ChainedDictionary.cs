/*
 * Stores key-to-integer pairs in a hash table built from parallel arrays, where every slot index
 * addresses a key, its hash code, its value and a chain link together. Lookups hash the key, pick
 * a bucket by modulo, and follow m_next from the bucket's head slot. Removed slots are marked with
 * a hash code of -1 and pushed onto a free list that the next insertion reuses before it appends
 * past m_lastSlotIndex. Every insert, overwrite, remove and clear bumps m_lastItemsCount, and
 * Enumerator2 compares that number so it fails once the table changes mid-enumeration.
 */
using System;
using System.Collections.Generic;
using System.Collections;


/// <summary>
/// Maps keys to integer values, keeping the entries in arrays chained by index.
/// </summary>
internal sealed class ChainedDictionary<T> where T : class
{
    /// <summary>
    /// Head slot index for each bucket, or -1 when the bucket's chain is empty.
    /// </summary>
    private int[] m_buckets;

    /// <summary>
    /// Masked, non-negative hash code of each live slot; -1 marks a removed slot, and enumeration
    /// and ContainsValue rely on that.
    /// </summary>
    private int[] m_hashCodes;

    /// <summary>
    /// Next slot in the same bucket chain for live slots, or the next free slot for removed ones;
    /// -1 ends either list.
    /// </summary>
    private int[] m_next;

    private List<T> m_slots;

    /// <summary>
    /// Value stored for the key in the same slot index of m_slots.
    /// </summary>
    private int[] m_flags;

    /// <summary>
    /// Number of slots ever handed out since the last Clear; slots at or past it have never been
    /// used, and scans stop there.
    /// </summary>
    private int m_lastSlotIndex;

    /// <summary>
    /// Change counter compared by Enumerator2; it only ever increases, including on Clear.
    /// </summary>
    private int m_lastItemsCount;

    /// <summary>
    /// Head of the free list of removed slots, linked through m_next; -1 when the list is empty.
    /// </summary>
    private int m_firstFreeIndex;

    private int m_freeItemsCount;

    /// <summary>
    /// Created on the first GetKeys call and returned again on later calls.
    /// </summary>
    private KeyEnumerable m_backgroundEnumerator = null;

    private readonly T m_emptySlot;

    private readonly int m_emptyFlag;

    public ChainedDictionary(int capacity)
    {
        ArgumentGuard.altt(capacity, "capacity");
        // With a capacity of zero the arrays stay null; set allocates them on the first insertion,
        // and findValue and Remove treat null buckets as an empty table.
        if (capacity > 0)
            prepareItems(capacity);
    }

    /// <summary>
    /// The null test in the chained call keeps GetCount from running on null before the body's
    /// ArgumentGuard call; the source's keys are unique, so Add never meets a duplicate here.
    /// </summary>
    public ChainedDictionary(ChainedDictionary<T> hashset)
        : this(hashset != null ? hashset.GetCount() : 0)
    {
        ArgumentGuard.alts(hashset, "dictionary");
        Enumerator2 itt1 = hashset.GetEnumerator();
        while (itt1.MoveNext())
            this.Add(itt1.CurrentKey(), itt1.CurrentValue());
    }

    /// <summary>
    /// Sentinel returned by the indexer getter for a missing key, which IsNotFoundValue tests for.
    /// </summary>
    private static readonly int m_minimum = minimum();

    public void Add(T key, int value)
    {
        set(key, value, true);
    }

    public void Clear()
    {
        // Nothing was ever inserted, which also covers the case where the arrays were never
        // allocated.
        if (m_lastSlotIndex == 0)
            return;
        clearItems(m_buckets);
        Array.Clear(m_hashCodes, 0, m_lastSlotIndex);
        Array.Clear(m_next, 0, m_lastSlotIndex);
        for (int i = 0; i < m_lastSlotIndex; i++)
            m_slots[i] = null;
        Array.Clear(m_flags, 0, m_lastSlotIndex);
        // All slots become unused again, so the free list and high-water mark restart from empty
        // while the arrays keep their size.
        m_firstFreeIndex = -1;
        m_lastSlotIndex = 0;
        m_freeItemsCount = 0;
        m_lastItemsCount++;
    }

    private static void clearItems(int[] buckets)
    {
        int count = buckets.Length;
        for (int i = 0; i < count; i++)
            buckets[i] = -1;
    }

    public bool ContainsKey(T value)
    {
        return findValue(value) >= 0;
    }

    public bool ContainsValue(int conatinsValue)
    {
        // Linear scan over every used slot, skipping removed ones by their -1 hash code.
        for (int i = 0; i < m_lastSlotIndex; i++)
        {
            if ((m_hashCodes[i] >= 0) && (containsFlags(m_flags[i], conatinsValue)))
                return true;
        }
        return false;
    }

    public Enumerator2 GetEnumerator()
    {
        return new Enumerator2(this);
    }

    private int findValue(T value)
    {
        validateValue(value);
        if (m_buckets != null)
        {
            var hashcode = getHashCode(value);
            // For example, a hash code of 23 with 7 buckets starts the walk at the slot stored in
            // bucket 2.
            var index = m_buckets[hashcode % m_buckets.Length];
            while (index >= 0)
            {
                if (m_hashCodes[index] == hashcode && valueEquals(m_slots[index], value))
                {
                    return index;
                }
                index = m_next[index];
            }
        }
        return -1;
    }

    private void prepareItems(int capacity)
    {
        var size = FloatComparer.aswf(capacity);
        m_buckets = new int[size];
        clearItems(m_buckets);
        m_hashCodes = new int[size];
        m_next = new int[size];
        m_slots = new List<T>(size);
        for (int i = 0; i < size; i++)
            m_slots.Add(null);
        m_flags = new int[size];
        m_firstFreeIndex = -1;
    }

    private void set(T key, int value, bool throwIfExists)
    {
        validateValue(key);
        // Lazy allocation for a dictionary constructed with capacity 0.
        if (m_buckets == null) prepareItems(0);
        int hashcode = getHashCode(key);
        int idx = hashcode % m_buckets.Length;
        int index = m_buckets[idx];
        while (index >= 0)
        {
            if (m_hashCodes[index] == hashcode && valueEquals(m_slots[index], key))
            {
                // Add passes true and the indexer setter passes false, so only the setter
                // overwrites the existing value.
                if (throwIfExists)
                    throw new InvalidOperationException("A value with the specified key has already been added.");
                m_flags[index] = value;
                m_lastItemsCount++;
                return;
            }
            index = m_next[index];
        }
        int numIndex;
        // prefer to allocate from 'free' space
        if (m_freeItemsCount > 0)
        {
            // Pops the most recently removed slot off the free list.
            numIndex = m_firstFreeIndex;
            m_firstFreeIndex = m_next[numIndex];
            m_freeItemsCount--;
        }
        else
        {
            // expandItems is reached only when the free list is empty and every allocated slot is
            // used.
            if (m_lastSlotIndex == m_slots.Count)
                expandItems();
            numIndex = m_lastSlotIndex;
            m_lastSlotIndex++;
        }
        // Recomputed rather than reusing idx, because expandItems may have replaced m_buckets with
        // an array of a different length.
        var idx2 = hashcode % m_buckets.Length;
        m_hashCodes[numIndex] = hashcode;
        // The new slot becomes the bucket's head, pointing at the former head.
        m_next[numIndex] = m_buckets[idx2];
        m_slots[numIndex] = key;
        m_flags[numIndex] = value;
        m_buckets[idx2] = numIndex;
        m_lastItemsCount++;
    }

    /// <summary>
    /// Grows all arrays from twice the used slot count and relinks every slot into new buckets.
    /// Because it runs only with an empty free list, every slot below m_lastSlotIndex is live, so
    /// none is lost when m_next is rebuilt from scratch; m_slots is extended in place.
    /// </summary>
    private void expandItems()
    {
        // Calculate new slots size
        var newSize = FloatComparer.aswf(m_lastSlotIndex * 2);
        // New arrays
        int[] newBuckets = new int[newSize];
        clearItems(newBuckets);
        int[] newHashCodes = new int[newSize];
        Array.Copy(m_hashCodes, 0, newHashCodes, 0, m_lastSlotIndex);
        int[] newNext = new int[newSize];
        // Slots expand
        for (int i = m_lastSlotIndex; i < newSize; i++) m_slots.Add(null);
        int[] newFlags = new int[newSize];
        Array.Copy(m_flags, 0, newFlags, 0, m_lastSlotIndex);
        m_flags = newFlags;
        // Recalculate the whole list
        for (int i = 0; i < m_lastSlotIndex; i++)
        {
            // Rehashing in ascending order leaves each new chain with its highest slot index
            // first.
            int storedIdx = newHashCodes[i] % newSize;
            newNext[i] = newBuckets[storedIdx];
            newBuckets[storedIdx] = i;
        }
        m_buckets = newBuckets;
        m_hashCodes = newHashCodes;
        m_next = newNext;
    }

    public bool Remove(T value)
    {
        validateValue(value);
        if (m_buckets != null)
        {
            var hashcode = getHashCode(value);
            var index = m_buckets[hashcode % m_buckets.Length];
            // Predecessor in the chain, so a matched slot in mid-chain can be unlinked; -1 means
            // the match is the bucket head.
            int prev = -1;
            while (index >= 0)
            {
                if (m_hashCodes[index] == hashcode && valueEquals(m_slots[index], value))
                {
                    // remove from chain
                    if (prev < 0)
                        m_buckets[hashcode % m_buckets.Length] = m_next[index];
                    else
                        m_next[prev] = m_next[index];
                    // add to the free list
                    m_hashCodes[index] = -1;
                    m_next[index] = m_firstFreeIndex;
                    m_slots[index] = m_emptySlot;
                    m_flags[index] = m_emptyFlag;
                    m_firstFreeIndex = index;
                    m_freeItemsCount++;
                    m_lastItemsCount++;
                    return true;
                }
                prev = index;
                index = m_next[index];
            }
        }
        return false;
    }

    private static void validateValue(T value)
    {
        if (value == null)
            throw new ArgumentNullException("key");
    }

    private static int getHashCode(T value)
    {
        // Clearing the sign bit keeps codes non-negative for modulo and distinct from the -1
        // removal mark; for example -5 becomes 2147483643.
        return value.GetHashCode() & Int32.MaxValue;
    }

    private static bool valueEquals(T a, T b)
    {
        return a.Equals(b);
    }

    private static bool containsFlags(int a, int b)
    {
        return a == b;
    }

    private static int minimum()
    {
        return int.MinValue;
    }

    public static bool IsNotFoundValue(int value)
    {
        return containsFlags(value, m_minimum);
    }

    public int GetCount()
    {
        // Freed slots still lie below m_lastSlotIndex, so they are subtracted.
        return m_lastSlotIndex - m_freeItemsCount;
    }

    public IEnumerable<T> GetKeys()
    {
        // Each enumeration of the returned object still creates a fresh KeyEnumerator, which
        // records the change counter at that moment.
        if (m_backgroundEnumerator == null)
            m_backgroundEnumerator = new KeyEnumerable(this);
        return m_backgroundEnumerator;
    }

    [System.Runtime.CompilerServices.IndexerName("csfx")]
    public int this[T key]
    {
        get
        {
            int index = findValue(key);
            // A missing key yields int.MinValue rather than throwing.
            return index < 0 ? m_minimum : m_flags[index];
        }
        set
        {
            set(key, value, false);
        }
    }

    /// <summary>
    /// Walks slot indexes in order from 0 to m_lastSlotIndex, exposing each live slot's key and
    /// value through CurrentKey and CurrentValue.
    /// </summary>
    public sealed class Enumerator2
    {
        private readonly ChainedDictionary<T> m_hash;
        private readonly int m_version;
        private int m_currentIndex;

        internal Enumerator2(ChainedDictionary<T> hashset)
        {
            m_hash = hashset;
            m_version = hashset.m_lastItemsCount;
            m_currentIndex = -1;
        }

        public bool MoveNext()
        {
            validateVersion();
            while ((++m_currentIndex) < m_hash.m_lastSlotIndex)
            {
                // Removed slots carry a -1 hash code and are skipped.
                if (m_hash.m_hashCodes[m_currentIndex] < 0)
                    continue;
                return true;
            }
            // Resetting to -1 at the end makes CurrentKey and CurrentValue throw after enumeration
            // finishes, and lets a later MoveNext start over from slot 0.
            m_currentIndex = -1;
            return false;
        }

        public void Rewind()
        {
            validateVersion();
            m_currentIndex = -1;
        }

        [ExposedMember]
        private void validateVersion()
        {
            // Any insert, overwrite, remove or clear since this enumerator was created changes the
            // counter.
            if (m_version != m_hash.m_lastItemsCount)
                throw new InvalidOperationException(@"The dictionary has been changed, the enumeration can not proceed.");
        }

        [ExposedMember]
        private void validateCurrentIndex()
        {
            if (m_currentIndex == -1)
                throw new InvalidOperationException("An enumeration should be started before accessing current key or value.");
        }

        [ExposedMember]
        public T CurrentKey()
        {
            validateCurrentIndex();
            return m_hash.m_slots[m_currentIndex];
        }

        [ExposedMember]
        public int CurrentValue()
        {
            validateCurrentIndex();
            return m_hash.m_flags[m_currentIndex];
        }
    }

    private sealed class KeyEnumerable : IEnumerable<T>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ChainedDictionary<T> m_hashset;

        internal KeyEnumerable(ChainedDictionary<T> hashset)
        {
            m_hashset = hashset;
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return new KeyEnumerator(m_hashset);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new KeyEnumerator(m_hashset);
        }

        /// <summary>
        /// Adapts Enumerator2 to IEnumerator&lt;T&gt;, yielding only keys; Reset maps to Rewind, so
        /// it also checks the change counter.
        /// </summary>
        internal sealed class KeyEnumerator : IEnumerator<T>
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly Enumerator2 m_enumerator;

            internal KeyEnumerator(ChainedDictionary<T> hashset)
            {
                m_enumerator = hashset.GetEnumerator();
            }

            bool IEnumerator.MoveNext()
            {
                return m_enumerator.MoveNext();
            }

            void IEnumerator.Reset()
            {
                m_enumerator.Rewind();
            }

            void IDisposable.Dispose()
            {
            }

            public T CurrentItem()
            {
                return m_enumerator.CurrentKey();
            }

            T IEnumerator<T>.Current
            {
                [ExposedMember]
                get
                {
                    return CurrentItem();
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return CurrentItem();
                }
            }
        }
    }
}
