/*
 * Hash map from int to int that keeps its entries in parallel arrays rather than entry objects.
 * Each bucket holds the index of the first entry in its chain, and nextEntries links the rest,
 * with -1 ending a chain. Removed slots go onto a free list that runs through nextEntries, and
 * later inserts reuse them before new slots are used. Every change bumps version, which each
 * Enumerator2 captures when it is created.
 */
using System;

internal sealed partial class IntDictionary
{
    /// <summary>
    /// Bucket heads, each an index into the entry arrays, or -1 for an empty bucket.
    /// </summary>
    private int[] buckets;
    /// <summary>
    /// A removed slot has -1 here, which ContainsValue uses to skip it.
    /// </summary>
    private int[] hashCodes;
    private int[] nextEntries;
    private int[] keys;
    private int[] values;
    /// <summary>
    /// Number of slots ever used; live entries are count minus freeCount.
    /// </summary>
    private int count;
    private int version;
    /// <summary>
    /// Head of the chain of removed slots, or -1 when there is none.
    /// </summary>
    private int freeList;
    private int freeCount;
    private readonly int emptyKey;
    private readonly int emptyValue;

    /// <summary>
    /// Returned by the indexer for an absent key. A stored int.MinValue therefore reads the same as
    /// a missing key.
    /// </summary>
    private static readonly int MissingValue = GetMissingValue();

    public IntDictionary(int capacity)
    {
        // A capacity of 0 leaves buckets null until the first Insert sets up the arrays.
        ArgumentGuard.altt(capacity, "capacity");
        if (capacity > 0)
        {
            Initialize(capacity);
        }
    }

    public IntDictionary(IntDictionary dictionary)
        : this(dictionary != null ? dictionary.ActiveCount() : 0)
    {
        ArgumentGuard.alts(dictionary, "dictionary");
        Enumerator2 enumerator = dictionary.GetSnapshot();
        while (enumerator.afey())
        {
            Add(enumerator.affc(), enumerator.affd());
        }
    }

    public void Add(int key, int value)
    {
        Insert(key, value, true);
    }

    public void Clear()
    {
        if (count == 0)
        {
            return;
        }

        // Only the first count slots are cleared, because slots beyond count were never written.
        ResetBuckets(buckets);
        Array.Clear(hashCodes, 0, count);
        Array.Clear(nextEntries, 0, count);
        Array.Clear(keys, 0, count);
        Array.Clear(values, 0, count);
        freeList = -1;
        count = 0;
        freeCount = 0;
        version++;
    }

    private static void ResetBuckets(int[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = -1;
        }
    }

    public bool ContainsKey(int key)
    {
        return FindEntry(key) >= 0;
    }

    public bool ContainsValue(int value)
    {
        for (int i = 0; i < count; i++)
        {
            if (hashCodes[i] >= 0 && ValuesEqual(values[i], value))
            {
                return true;
            }
        }
        return false;
    }

    public Enumerator2 GetSnapshot()
    {
        return new Enumerator2(this);
    }

    private int FindEntry(int key)
    {
        if (buckets != null)
        {
            int hashCode = GetHash(key);
            // Because of the masking in GetHash the hash is non-negative, so the modulo gives a
            // valid bucket index. For example, hash 17 with 7 buckets lands in bucket 3.
            int entry = buckets[hashCode % buckets.Length];
            while (entry >= 0)
            {
                if (hashCodes[entry] == hashCode && KeysEqual(keys[entry], key))
                {
                    return entry;
                }
                entry = nextEntries[entry];
            }
        }
        return -1;
    }

    private void Initialize(int capacity)
    {
        int size = FloatComparer.aswf(capacity);
        buckets = new int[size];
        ResetBuckets(buckets);
        hashCodes = new int[size];
        nextEntries = new int[size];
        keys = new int[size];
        values = new int[size];
        freeList = -1;
    }

    private void Insert(int key, int value, bool add)
    {
        if (buckets == null)
        {
            // This covers a dictionary built with capacity 0.
            Initialize(0);
        }

        int hashCode = GetHash(key);
        int entry = buckets[hashCode % buckets.Length];
        while (entry >= 0)
        {
            // The stored hash is compared first as a cheap filter before the key itself.
            if (hashCodes[entry] == hashCode && KeysEqual(keys[entry], key))
            {
                if (add)
                {
                    // Add refuses duplicates. The indexer setter passes false and overwrites the
                    // value instead.
                    throw new InvalidOperationException("A value with the specified key has already been added.");
                }
                values[entry] = value;
                version++;
                return;
            }
            entry = nextEntries[entry];
        }

        int index;
        // Freed slots are reused before count grows, so Resize runs only when freeCount is 0.
        if (freeCount > 0)
        {
            index = freeList;
            freeList = nextEntries[index];
            freeCount--;
        }
        else
        {
            if (count == hashCodes.Length)
            {
                Resize();
            }
            index = count;
            count++;
        }

        // A new entry becomes the head of its bucket chain, and the old head is linked behind it.
        int bucket = hashCode % buckets.Length;
        hashCodes[index] = hashCode;
        nextEntries[index] = buckets[bucket];
        keys[index] = key;
        values[index] = value;
        buckets[bucket] = index;
        version++;
    }

    private void Resize()
    {
        // Resize runs only when no slots are free, so all count slots are live and none has a hash
        // of -1 to skip.
        int newSize = FloatComparer.aswf(count * 2);
        int[] newBuckets = new int[newSize];
        ResetBuckets(newBuckets);
        int[] newHashCodes = new int[newSize];
        Array.Copy(hashCodes, 0, newHashCodes, 0, count);
        int[] newNextEntries = new int[newSize];
        int[] newKeys = new int[newSize];
        Array.Copy(keys, 0, newKeys, 0, count);
        keys = newKeys;
        int[] newValues = new int[newSize];
        Array.Copy(values, 0, newValues, 0, count);
        values = newValues;
        // Chains are rebuilt because bucket indices depend on the array length. An entry with hash
        // 17 moves from bucket 3 of 7 to a new bucket for the new size.
        for (int i = 0; i < count; i++)
        {
            int bucket = newHashCodes[i] % newSize;
            newNextEntries[i] = newBuckets[bucket];
            newBuckets[bucket] = i;
        }
        buckets = newBuckets;
        hashCodes = newHashCodes;
        nextEntries = newNextEntries;
    }

    public bool Remove(int key)
    {
        if (buckets != null)
        {
            int hashCode = GetHash(key);
            int bucket = hashCode % buckets.Length;
            int previous = -1;
            int entry = buckets[bucket];
            while (entry >= 0)
            {
                if (hashCodes[entry] == hashCode && KeysEqual(keys[entry], key))
                {
                    // The matched entry is unlinked from its chain, either at the bucket head or
                    // after the previous entry.
                    if (previous < 0)
                    {
                        buckets[bucket] = nextEntries[entry];
                    }
                    else
                    {
                        nextEntries[previous] = nextEntries[entry];
                    }
                    // The slot is marked removed and pushed onto the free list through its
                    // nextEntries link.
                    hashCodes[entry] = -1;
                    nextEntries[entry] = freeList;
                    keys[entry] = emptyKey;
                    values[entry] = emptyValue;
                    freeList = entry;
                    freeCount++;
                    version++;
                    return true;
                }
                previous = entry;
                entry = nextEntries[entry];
            }
        }
        return false;
    }

    private static int GetHash(int key)
    {
        // Masking off the sign bit keeps the hash non-negative, so the bucket arithmetic and the
        // -1 removal mark never collide with a real hash.
        return PrimitiveHashCodes.ComputeHash(key) & int.MaxValue;
    }

    private static bool KeysEqual(int first, int second)
    {
        return first == second;
    }

    private static bool ValuesEqual(int first, int second)
    {
        return first == second;
    }

    private static int GetMissingValue()
    {
        return int.MinValue;
    }

    public static bool IsMissingValue(int value)
    {
        return ValuesEqual(value, MissingValue);
    }

    public int ActiveCount()
    {
        return count - freeCount;
    }

    public int this[int key]
    {
        get
        {
            int entry = FindEntry(key);
            if (entry < 0)
            {
                return MissingValue;
            }
            return values[entry];
        }
        set
        {
            Insert(key, value, false);
        }
    }

    public sealed partial class Enumerator2
    {
        /// <summary>
        /// Holds the dictionary's version as it was at creation, so changes made afterwards can be
        /// told apart.
        /// </summary>
        private readonly IntDictionary owner;
        private readonly int version;
        private int index;

        internal Enumerator2(IntDictionary dictionary)
        {
            owner = dictionary;
            version = dictionary.version;
            index = -1;
        }
    }
}
