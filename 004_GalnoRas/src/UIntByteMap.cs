/*
 * Maps uint keys to byte values using separate chaining over parallel arrays. Buckets hold the
 * first slot of each chain, and each slot keeps its hash code, next index, key and value. Removed
 * slots form a free list threaded through the next-index array and are reused before new slots are
 * taken; a hash code of -1 marks a free slot. Every change bumps a version number, which a
 * Snapshot copies when it is created.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

#pragma warning disable
internal sealed partial class UIntByteMap
{
    #region Fields

    /// <summary>
    /// Holds the index of the first slot in each bucket's chain, or -1 for an empty bucket. It
    /// stays null until the first allocation.
    /// </summary>
    private int[] buckets;

    /// <summary>
    /// Stores a non-negative hash per slot; -1 marks a slot that Remove freed.
    /// </summary>
    private int[] hashCodes;
    //  hash  code for key
    private int[] nextEntries;
    //  index of the next entry, -1 if last

    private uint[] keys;
    //  key

    private byte[] values;
    //  value
    private int entryCount;

    /// <summary>
    /// Incremented on every add, overwrite, removal and non-empty clear.
    /// </summary>
    private int version;

    /// <summary>
    /// Head of the chain of freed slots, linked through nextEntries; -1 when the chain is empty.
    /// </summary>
    private int freeList;


    /// <summary>
    /// Number of freed slots on the free list. The live count is entryCount minus this, because
    /// entryCount also counts freed slots.
    /// </summary>
    private int freeCount = 0;
    private readonly uint defaultKey;
    private readonly byte defaultByte;
    #endregion

    #region Ctors

    /// <summary>
    /// A capacity of 0 leaves the arrays null; the first Insert allocates them.
    /// </summary>
    public UIntByteMap(int capacity)
    {
        ArgumentGuard.NotNegative(capacity, "capacity");

        if (capacity > 0)
        {
            Initialize(capacity);
        }
    }

    /// <summary>
    /// A null argument maps to capacity 0, so the chained constructor still runs and the NotNull
    /// check below is reached. Entries are copied through Insert, so each one is rehashed into the
    /// new arrays.
    /// </summary>
    public UIntByteMap(UIntByteMap dictionary)
        : this(dictionary?.Count() ?? 0)
    {
        ArgumentGuard.NotNull(dictionary, "dictionary");

        Snapshot e = dictionary.CreateSnapshot();
        while (e.MoveNext())
        {
            Insert(e.CurrentKey(), e.CurrentValue(), true);
        }
    }
    #endregion

    #region PublicMembers

    private static readonly byte defaultValue = GetDefaultValue();

    public void Add(uint key, byte value) 
    {
         Insert(key, value, true); 
    }

    public void Clear() 
    { 
        int oldCount = entryCount; 
        // Returns early when no slot was ever used, which also covers buckets still being null. A
        // map whose entries were all removed still has entryCount above zero, so it is cleared.
        if (oldCount == 0) 
        { 
            return; 
        } 

        for (int offset = 0; offset < buckets.Length; offset++) 
        { 
            buckets[offset] = -1; 
        } 

        // Only the first oldCount slots can hold data, so clearing stops there.
        System.Array.Clear(hashCodes, 0, oldCount); 
        System.Array.Clear(nextEntries, 0, oldCount); 
        System.Array.Clear(keys, 0, oldCount); 
        System.Array.Clear(values, 0, oldCount); 
        freeList = -1; 
        entryCount = 0; 
        freeCount = 0; 

        version++; 
    }

    private static void FillWithMinusOne(int[] array)
    {
        int length = array.Length;
        for (int i = 0; i < length; i++)
        {
            array[i] = -1;
        }
    }



	///  <summary>
	///  Returns true if the specified key exists.
	///  </summary>

    public bool ContainsKey(uint key)
    {
        return FindEntry(key) >= 0;
    }

    public bool ContainsValue(byte value) 
    {
        // Scans every used slot in a linear pass, skipping free ones by their -1 hash.
        for (int index = 0; index < entryCount; index++)
        {
            if (hashCodes[index] >= 0 && ValuesEqual(values[index], value))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns enumerator over the dictionary.
    /// </summary>
    /// <returns>Enumerator instance</returns>
    public Snapshot CreateSnapshot() 
    {
        return new Snapshot(this);
    }
    #endregion

    #region Utility Members

    //-----------------------------------------------------------------------
	///  <summary>
	///  Locates a particular key.
	///  </summary>
	///  <param name="key">Key.</param>

    private int FindEntry(uint key)
    {
        // No key can be present before the arrays are allocated.
        if (buckets != null)
        {
            int hashCode = GetHash(key);
            // GetHash is non-negative, so the remainder is a valid bucket index. The chain is then
            // walked, comparing the cached hash before the key.
            int offset = buckets[hashCode % buckets.Length];

            while (offset >= 0)
            {
                if (hashCodes[offset] == hashCode && KeysEqual(keys[offset], key))
                {
                    return offset;
                }
                offset = nextEntries[offset];
            }
        }

        return -1;
    }

	///  <summary>
	///  Gets an internal array of a given capacity.
	///  </summary>
	///  <param name="capacity">Required capacity.</param>


    private void Initialize(int capacity)
    {
        // All five arrays share one length from FloatComparer.GetPrime, and every bucket starts at
        // -1.
        int newArraySize = FloatComparer.GetPrime(capacity);
        buckets = new int[newArraySize];
        FillWithMinusOne(buckets);
        hashCodes = new int[newArraySize];
        nextEntries = new int[newArraySize];
        keys = new uint[newArraySize];
        values = new byte[newArraySize];
        freeList = -1;
    }

    /// <summary>
    /// Internal method that adds the given key/value pair to the map.
    /// </summary>
    /// <param name="key">Key</param>
    /// <param name="value">Value</param>
    /// <param name="throwOnExisting">Throw exception if value for the given key already exists</param>
    private void Insert(uint key, byte value, bool throwOnExisting)
    {
        // Allocates lazily for maps built with capacity 0.
        if (buckets == null)
        {
            this.Initialize(0);
        }

        int hashCode = GetHash(key);
        // An existing key throws when throwOnExisting is set, as in Add and the copy constructor.
        // Otherwise its value is overwritten, as in the indexer setter.
        int collisionResolutionIndex = buckets[hashCode % buckets.Length];
        while (collisionResolutionIndex >= 0)
        {
            if (hashCodes[collisionResolutionIndex] == hashCode && KeysEqual(keys[collisionResolutionIndex], key))
            {
                if (throwOnExisting)
                {
                    throw new InvalidOperationException("A value with the specified key has already been added.");
                }

                values[collisionResolutionIndex] = value;
                version++;
                return;
            }
            collisionResolutionIndex = nextEntries[collisionResolutionIndex];
        }

        // A freed slot is reused first. For example, after slot 3 is removed from an empty free
        // list, freeList is 3 and freeCount is 1; this branch then takes slot 3 and sets freeList
        // back to -1.
        int freeListEntry;
        if (freeCount > 0)
        {
            freeListEntry = freeList;
            freeList = nextEntries[freeListEntry];
            freeCount--;
        }
        else
        {
            // New slots are appended only when none are free, and Resize runs once every slot is
            // used.
            if (entryCount == hashCodes.Length)
            {
                this.Resize();
            }
            freeListEntry = entryCount;
            entryCount++;
        }

        // Recomputed because Resize may have changed the bucket count. The new slot becomes the
        // head of its bucket's chain.
        int bucketOffset = hashCode % buckets.Length;
        hashCodes[freeListEntry] = hashCode;
        nextEntries[freeListEntry] = buckets[bucketOffset];
        keys[freeListEntry] = key;
        values[freeListEntry] = value;
        buckets[bucketOffset] = freeListEntry;
        version++;
    }

	///  <summary>
	///  Increases the internal array size and copies existing entries over.
	///  </summary>

	private void Resize()
	{
        // Resize runs only when no slot is free, so slots 0 to entryCount-1 are all live and are
        // copied as they are.
        int newArraySize = FloatComparer.GetPrime(entryCount * 2);

        // Copy Hashtable over to new array.
        int loop;
        int[] newBuckets = new int[newArraySize];
        FillWithMinusOne(newBuckets);
        int[] newBackingEntries = new int[newArraySize];
        System.Array.Copy(hashCodes, 0, newBackingEntries, 0, entryCount);
        int[] newNextEntries = new int[newArraySize];
        uint[] newKeys = new uint[newArraySize];
        System.Array.Copy(keys, 0, newKeys, 0, entryCount);
        keys = newKeys;
        byte[] newValues = new byte[newArraySize];
        System.Array.Copy(values, 0, newValues, 0, entryCount);
        values = newValues;

        for (loop = 0; loop < entryCount; loop++)
        {
            // Chains are rebuilt from the stored hash codes against the new size, without calling
            // GetHash again. Later slots end up ahead of earlier ones in each chain.
            int bucket = newBackingEntries[loop] % newArraySize;
            newNextEntries[loop] = newBuckets[bucket];
            newBuckets[bucket] = loop;
        }

        buckets = newBuckets;
        hashCodes = newBackingEntries;
        nextEntries = newNextEntries;
	}

	///  <summary>
	///  Removes a key and its associated value.
	///  </summary>
	///  <param name="key">Key.</param>


    public bool Remove(uint key)
    {
        if (buckets != null)
        {
            int hashCode = GetHash(key);
            int bucket = hashCode % buckets.Length;
            int last = -1;
            int offset = buckets[bucket];

            while (offset >= 0)
            {
                if (hashCodes[offset] == hashCode && KeysEqual(keys[offset], key))
                {
                    // A match at the head of the chain is unlinked through its bucket; any other
                    // match is unlinked through the previous slot.
                    if (last < 0)
                    {
                        buckets[bucket] = nextEntries[offset];
                    }
                    else
                    {
                        nextEntries[last] = nextEntries[offset];
                    }

                    // The slot is marked free with hash -1, its key and value are cleared, and it
                    // is pushed onto the free list. entryCount is left unchanged.
                    hashCodes[offset] = -1;
                    nextEntries[offset] = freeList;
                    keys[offset] = defaultKey;
                    values[offset] = defaultByte;
                    freeList = offset;
                    freeCount++;
                    version++;
                    return true;
                }

                last = offset;
                offset = nextEntries[offset];
            }
        }

        return false;
    }

    /// <summary>
    /// Computes the hash code of a key.
    /// </summary>
    /// <param name="key">Input value</param>
    /// <returns>Hash code approximation (always positive)</returns>
    private static int GetHash(uint key)
    {
        uint hashCode = key;
        // Masking the sign bit keeps the hash non-negative, so it can index buckets and never
        // equals the -1 free marker.
        return PrimitiveHashCodes.ComputeHash((long)hashCode) & 0x7FFFFFFF;
    }

    /// <summary>
    /// Compares to uint values for equality.
    /// </summary>
    /// <param name="value1">First value</param>
    /// <param name="value2">Second value</param>
    /// <returns>True if both keys are equal</returns>
    private static bool KeysEqual(uint value1, uint value2)
    {
        return value1 == value2;
    }

    /// <summary>
    /// Compares to byte values for equality.
    /// </summary>
    /// <param name="value1">First value</param>
    /// <param name="value2">Second value</param>
    /// <returns>True if both keys are equal</returns>
    private static bool ValuesEqual(byte value1, byte value2)
    {
        return value1 == value2;
    }
    #endregion

    private static byte GetDefaultValue()
    {
        return default(byte);
    }

    public static bool IsDefaultValue(byte value)
    {
        return ValuesEqual(value, defaultValue);
    }


    /// <summary>
    /// Gets the number of key/value pairs.
    /// </summary>
    public int Count()
    {
        // For example, 5 slots used and 2 freed gives a count of 3.
        return entryCount - freeCount;
    }

    [IndexerName("Item")]
    public byte this[uint key]
    {
        get
        {
            int index = FindEntry(key);
            // A missing key reads as the byte default, the same as a stored default, so
            // ContainsKey is needed to tell the two apart.
            return index < 0 ? defaultValue : values[index];
        }
        set
        {
            // Uses Insert without the duplicate check, so it adds a missing key or overwrites an
            // existing one.
            this.Insert(key, value, false);
        }
    }

    public sealed partial class Snapshot 
    {
        readonly UIntByteMap map;
        /// <summary>
        /// The map's version at creation; index starts before the first slot.
        /// </summary>
        readonly int version;
        int index;

        internal Snapshot(UIntByteMap dictionary)
        {
            this.map = dictionary;
            version = dictionary.version;
            index = -1;
        }
    }
};
