using System;

internal sealed partial class GuidIntDictionary
{
    #region Private Fields

    /// <summary>
    /// array of buckets
    /// </summary>
    private int[] buckets;
    /// <summary>
    /// array of reference to the next buckets items
    /// </summary>
    private int[] next;
    /// <summary>
    /// array of hash codes
    /// </summary>
    private int[] hashCodes;
    /// <summary>
    /// array of keys
    /// </summary>
    private Guid[] keys;
    /// <summary>
    /// array of values
    /// </summary>
    private int[] values;
    /// <summary>
    /// counter of modifications
    /// </summary>
    private int modificationsCount;
    /// <summary>
    /// count of removed items that can be reused
    /// </summary>
    private int itemsCount;
    /// <summary>
    /// count of added items
    /// </summary>
    private int addedItemsCount;
    /// <summary>
    /// reference to the last free item
    /// </summary>
    private int lastFreeItemReference;

    private readonly Guid removedKeyMark;
    private readonly int removedValueMark;

    #endregion


    #region Constructors

    /// <summary>
    /// Creates a new container with reserved capacity for items.
    /// </summary>
    /// <param name="capacity">reserved capacity</param>
    public GuidIntDictionary(int capacity)
    {
        // Capacity 0 defers allocation. Buckets stays null until the first Add, and Find, Remove
        // and Clear handle that state.
        ArgumentGuard.NotNegative(capacity, "capacity");
        if (capacity > 0)
            Init(capacity);
    }

    /// <summary>
    /// Creates a new container with the same capacity and items as the collection specified.
    /// </summary>
    /// <param name="dictionary">dictionary to copy items from</param>
    public GuidIntDictionary(GuidIntDictionary dictionary)
        : this(dictionary == null ? 0 : dictionary.GetCount())
    {
        // The null check in the chained call lets a null argument reach NotNull instead of failing
        // on GetCount.
        ArgumentGuard.NotNull(dictionary, "dictionary");

        GuidIntDictionary.Enumerator2 en = dictionary.GetEnumerator();
        while (en.MoveNext())
            this.Add(en.GetKey(), en.GetValue());
    }

    #endregion


    #region Private Methods

    /// <summary>
    /// Initializes the container.
    /// </summary>
    /// <param name="capacity">reserved capacity</param>
    private void Init(int capacity)
    {
        // Buckets and item slots share one size. Bucket entries start at -1, meaning an empty
        // chain.
        int size = FloatComparer.GetPrime(capacity);

        this.buckets = new int[size];
        GuidIntDictionary.InitArray(this.buckets);
        this.next = new int[size];
        this.hashCodes = new int[size];
        this.keys = new Guid[size];
        this.values = new int[size];

        // -1 ends the free list, which is threaded through next.
        this.lastFreeItemReference = -1;
    }

    private static bool IsEquals(Guid guid1, Guid guid2)
    {
        return guid1 == guid2;
    }

    private static bool IsEquals(int int1, int int2)
    {
        return int1 == int2;
    }

    private static int GetRemovedValueMark()
    {
        return int.MinValue;
    }

    #endregion


    #region Public Methods

    /// <summary>
    /// NotFoundValue equals int.MinValue, so a stored int.MinValue cannot be told apart from a
    /// missing key through the indexer. ContainsKey can tell them apart.
    /// </summary>
    public static bool IsNotFound(int value)
    {
        return GuidIntDictionary.IsEquals(value, GuidIntDictionary.NotFoundValue);
    }

    /// <summary>
    /// Returns the count of items.
    /// </summary>
    /// <returns>count of items</returns>
    public int GetCount()
    {
        // itemsCount holds free slots, not live items. For example, 10 slots used and 3 removed
        // gives a count of 7.
        return this.addedItemsCount - this.itemsCount;
    }

    /// <summary>
    /// Determines whether the container holds the specified key.
    /// </summary>
    /// <param name="key">key to search</param>
    public bool ContainsKey(Guid key)
    {
        return this.Find(key) >= 0;
    }

    /// <summary>
    /// Determines whether the container holds the specified value.
    /// </summary>
    /// <param name="value">value to search</param>
    public bool ContainsValue(int value)
    {
        for (int i = 0; i < this.addedItemsCount; i++)
        {
            // Live slots always have non-negative hashes and removed ones -1, so freed slots are
            // skipped.
            if (this.hashCodes[i] >= 0 && GuidIntDictionary.IsEquals(this.values[i], value))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the value for the specified key.
    /// If the key is not found in the container then the not-found value is returned
    /// (see GuidIntDictionary.IsNotFound(int value)).
    /// In this case a new value can be set for the key 
    /// (GuidIntDictionary[Guid key] property with the 'set' accessor).
    /// </summary>
    [System.Runtime.CompilerServices.IndexerNameAttribute("IndexedItem")]
    public int this[Guid guid]
    {
        get
        {
            int itemRef = this.Find(guid);
            if (itemRef == -1)
                return GuidIntDictionary.NotFoundValue;
            else
                return this.values[itemRef];
        }
        set
        {
            // The setter inserts or overwrites. Unlike Add(key, value), it never throws on an
            // existing key.
            this.Add(guid, value, false);
        }
    }

    /// <summary>
    /// Adds a new item; throws an exception if the key already exists.
    /// </summary>
    /// <param name="key">key</param>
    /// <param name="value">value</param>
    public void Add(Guid key, int value)
    {
        this.Add(key, value, true);
    }

    /// <summary>
    /// Adds a new item.
    /// </summary>
    /// <param name="key">key</param>
    /// <param name="value">value</param>
    /// <param name="throwOnExists">throw an exeption or not if key already exists</param>
    private void Add(Guid key, int value, bool throwOnExists)
    {
        // initialize array of buckets if there are no items
        if (this.buckets == null)
            this.Init(0);

        // get full hash code
        int fullHashCode = GuidIntDictionary.GetFullHashCode(key);

        // get normalized hash code
        int hashCode = fullHashCode % this.buckets.Length;

        // find item in the bucket chain
        int itemRef = this.buckets[hashCode];
        while (itemRef != -1)
        {
            if (this.hashCodes[itemRef] == fullHashCode && GuidIntDictionary.IsEquals(this.keys[itemRef], key))
            {
                if (throwOnExists)
                    throw new InvalidOperationException("A value with the specified key has already been added.");
                else
                {
                    // An overwrite also counts as a modification, so a recorded modification count
                    // no longer matches.
                    this.values[itemRef] = value;
                    ++this.modificationsCount;
                    return;
                }
            }
            itemRef = this.next[itemRef];
        }

        // get an empty item
        if (this.itemsCount > 0)
        {
            // get removed item
            itemRef = this.lastFreeItemReference;
            // Freed slots are reused, last removed first, before the arrays ever grow.
            this.lastFreeItemReference = this.next[itemRef];
            --this.itemsCount;
        }
        else
        {
            // there are no removed items

            // need to resize arrays so there is a place for new items
            if (this.addedItemsCount == this.hashCodes.Length)
                this.Resize();

            // get added item
            itemRef = this.addedItemsCount;
            // Resize happens only when no slot is free and every slot up to capacity is used.
            ++this.addedItemsCount;
        }

        // get bucket index
        int bucket = fullHashCode % this.buckets.Length;

        // set item properties
        this.hashCodes[itemRef] = fullHashCode;
        // The bucket is computed again after a possible Resize, because the bucket count may have
        // changed and the earlier index would be stale.
        this.next[itemRef] = this.buckets[bucket];
        this.keys[itemRef] = key;
        this.values[itemRef] = value;
        this.buckets[bucket] = itemRef;
        ++this.modificationsCount;
    }

    /// <summary>
    /// Resize the container.
    /// </summary>
    private void Resize()
    {    
        // expand the container
        int newSize = FloatComparer.GetPrime(this.addedItemsCount * 2);
        // Resize is reached only with no free slots, so slots 0..addedItemsCount-1 are all live
        // and the free list needs no rebuilding. Every chain is relinked against the new size.
        int[] newBuckets = new int[newSize];
        GuidIntDictionary.InitArray(newBuckets);
        int[] newHashCodes = new int[newSize];
        Array.Copy(this.hashCodes, 0, newHashCodes, 0, this.addedItemsCount);
        int[] newNext = new int[newSize];
        Guid[] newKeys = new Guid[newSize];
        Array.Copy(this.keys, 0, newKeys, 0, this.addedItemsCount);
        this.keys = newKeys;
        int[] newValues = new int[newSize];
        Array.Copy(this.values, 0, newValues, 0, this.addedItemsCount);
        this.values = newValues;
        for (int i = 0; i < this.addedItemsCount; ++i)
        {
            // Within a bucket, the higher slot index ends up first in the chain.
            int bucket = newHashCodes[i] % newSize;
            newNext[i] = newBuckets[bucket];
            newBuckets[bucket] = i;
        }
        this.buckets = newBuckets;
        this.hashCodes = newHashCodes;
        this.next = newNext;
    } 

    /// <summary>
    /// Removes an item.
    /// </summary>
    /// <param name="key">key to remove</param>
    /// <returns>true if an item is found and removed; false if no items were removed</returns>
    public bool Remove(Guid key)
    {
        if (this.buckets != null)
        {
            // get full hash code
            int fullHashCode = GuidIntDictionary.GetFullHashCode(key);

            // get bucket index
            int bucket = fullHashCode % this.buckets.Length;
            int lastItemRef = -1;

            // find the item in the bucket chain
            int itemRef = this.buckets[bucket];
            while (itemRef != -1)
            {
                if (this.hashCodes[itemRef] == fullHashCode && GuidIntDictionary.IsEquals(this.keys[itemRef], key))
                {
                    // Unlinks the item from its chain, marks the slot with hash -1 and pushes it
                    // onto the free list. addedItemsCount is unchanged, so slots are never
                    // compacted.
                    if (lastItemRef == -1)
                        this.buckets[bucket] = this.next[itemRef];
                    else
                        this.next[lastItemRef] = this.next[itemRef];
                    this.hashCodes[itemRef] = -1;
                    this.next[itemRef] = this.lastFreeItemReference;
                    this.keys[itemRef] = this.removedKeyMark;
                    this.values[itemRef] = this.removedValueMark;
                    this.lastFreeItemReference = itemRef;
                    ++this.itemsCount;
                    ++this.modificationsCount;
                    return true;
                }
                lastItemRef = itemRef;
                itemRef = this.next[itemRef];
            }
        }
        return false;
    }

    #endregion


    #region Services

    /// <summary>
    /// Searches an item by the key.
    /// </summary>
    /// <param name="key">key to search</param>
    /// <returns>index of the item found or -1</returns>
    private int Find(Guid key)
    {
        if (this.buckets != null)
        {
            // get full hash code
            int fullHashCode = GuidIntDictionary.GetFullHashCode(key);

            // get index of the item in the bucket chain
            int i = this.buckets[fullHashCode % this.buckets.Length];
            while (i != -1)
            {
                if (this.hashCodes[i] == fullHashCode && GuidIntDictionary.IsEquals(this.keys[i], key))
                    return i;
                i = this.next[i];
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns normalized hash code.
    /// </summary>
    /// <param name="key">key</param>
    /// <returns>normalized hash code</returns>
    private static int GetFullHashCode(Guid key)
    {
        // Clearing the sign bit keeps the modulo index non-negative and leaves -1 free as the
        // removed mark. For example, -5 becomes 2147483643.
        return PrimitiveHashCodes.ComputeHash(key) & int.MaxValue;
    }

    #endregion

    private static readonly int NotFoundValue = GuidIntDictionary.GetRemovedValueMark();

    #region Enumerator

    public Enumerator2 GetEnumerator()
    {
        return new Enumerator2(this);
    }

    public sealed partial class Enumerator2
    {
        private readonly GuidIntDictionary container;
        private readonly int recordedModificationsCount;
        private int itemRef;

        internal Enumerator2(GuidIntDictionary container)
        {
            this.container = container;
            // Snapshot of the modification count at the moment the enumerator is created.
            this.recordedModificationsCount = container.modificationsCount;
            this.itemRef = -1;
        }
    }

    #endregion

    private static void InitArray(int[] array)
    {
        for (int i = 0, n = array.Length; i != n; ++i)
            array[i] = -1;
    }

    public void Clear()
    {
        // Resets only the used slots and keeps the arrays, so capacity survives. An empty or
        // never-initialized container is left as it is.
        if (this.addedItemsCount > 0)
        {
            InitArray(this.buckets);
            Array.Clear(this.hashCodes, 0, this.addedItemsCount);
            Array.Clear(this.next, 0, this.addedItemsCount);
            Array.Clear(this.keys, 0, this.addedItemsCount);
            Array.Clear(this.values, 0, this.addedItemsCount);
            this.lastFreeItemReference = -1;
            this.addedItemsCount = 0;
            this.itemsCount = 0;
            ++this.modificationsCount;
        }
    }
}
