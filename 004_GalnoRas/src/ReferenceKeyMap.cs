internal sealed partial class ReferenceKeyMap
{
    /// <summary>
    /// Each bucket holds the index of the first entry in its chain, or -1 if the chain is empty;
    /// the array stays null until Initialize runs.
    /// </summary>
    private int[] buckets;
    /// <summary>
    /// Each slot holds its key's non-negative hash, and -1 marks a slot freed by Remove, which is
    /// how ContainsValue skips dead slots.
    /// </summary>
    private int[] hashCodes;
    /// <summary>
    /// This links an entry to the next one in its bucket chain, and links freed slots into the free
    /// list.
    /// </summary>
    private int[] nextEntries;
    private ContentHash[] keys;
    private int[] values;
    /// <summary>
    /// This counts every slot ever handed out, freed ones included, so Count subtracts freeCount.
    /// </summary>
    private int entryCount;
    /// <summary>
    /// Every change bumps this number, and Enumerator2 saves it when it is created.
    /// </summary>
    private int version;
    private int freeList;
    private int freeCount;
    private readonly ContentHash emptyKey;
    /// <summary>
    /// Missing keys read as int.MinValue through the indexer, so a key stored with int.MinValue
    /// looks the same as an absent key there; use ContainsKey to tell them apart.
    /// </summary>
    private static readonly int NotFoundValue = ReferenceKeyMap.GetNotFoundValue();
    private readonly int emptyValue;
    /// <summary>
    /// A capacity of 0 leaves all arrays null, and the first Insert allocates them through
    /// Initialize(0).
    /// </summary>
    public ReferenceKeyMap(int capacity)
    {
        ArgumentGuard.altt(capacity, "capacity");
        if (capacity > 0)
        {
            this.Initialize(capacity);
        }
    }
    /// <summary>
    /// The map is pre-sized to the source's count before the guard runs, so a null source first
    /// builds an empty map and then fails the check.
    /// </summary>
    public ReferenceKeyMap(ReferenceKeyMap source) : this(source != null ? source.Count() : 0)
    {
        ArgumentGuard.alts(source, "dictionary");
        var enumerator = source.GetEnumerator();
        while (enumerator.aduv())
        {
            this.Add(enumerator.aduz(), enumerator.adva());
        }
    }
    public void Add(ContentHash key, int value)
    {
        this.Insert(key, value, true);
    }
    public void Clear()
    {
        // An empty map returns at once without bumping version, which also avoids touching buckets
        // while they are still null.
        if (this.entryCount == 0)
        {
            return;
        }
        ReferenceKeyMap.ResetBuckets(this.buckets);
        // Only the used prefix 0..entryCount can hold data, so only that range is cleared.
        System.Array.Clear(this.hashCodes, 0, this.entryCount);
        System.Array.Clear(this.nextEntries, 0, this.entryCount);
        System.Array.Clear(this.keys, 0, this.entryCount);
        System.Array.Clear(this.values, 0, this.entryCount);
        this.freeList = -1;
        this.entryCount = 0;
        this.freeCount = 0;
        this.version++;
    }
    private static void ResetBuckets(int[] bucketArray)
    {
        for (int i = bucketArray.Length - 1; i >= 0; --i)
        {
            bucketArray[i] = -1;
        }
    }
    public bool ContainsKey(ContentHash key)
    {
        return this.FindEntry(key) >= 0;
    }
    public bool ContainsValue(int value)
    {
        // This is a linear scan over every slot, with freed slots skipped through their -1 hash.
        for (int i = this.entryCount - 1; i >= 0; --i)
        {
            if (this.hashCodes[i] >= 0 && ReferenceKeyMap.ValuesEqual(this.values[i], value))
            {
                return true;
            }
        }
        return false;
    }
    public ReferenceKeyMap.Enumerator2 GetEnumerator()
    {
        return new ReferenceKeyMap.Enumerator2(this);
    }
    private int FindEntry(ContentHash key)
    {
        if (this.buckets == null)
        {
            return -1;
        }
        int hash = ReferenceKeyMap.GetKeyHash(key);
        // GetKeyHash is never negative, so the modulo always gives a valid bucket index.
        int i = this.buckets[hash % this.buckets.Length];
        while (i >= 0)
        {
            if (this.hashCodes[i] == hash && ReferenceKeyMap.KeysEqual(this.keys[i], key))
            {
                return i;
            }
            i = this.nextEntries[i];
        }
        return -1;
    }
    private void Initialize(int capacity)
    {
        int size = FloatComparer.aswf(capacity);
        this.buckets = new int[size];
        ReferenceKeyMap.ResetBuckets(this.buckets);
        this.hashCodes = new int[size];
        this.nextEntries = new int[size];
        this.keys = new ContentHash[size];
        this.values = new int[size];
        this.freeList = -1;
    }
    private void Insert(ContentHash key, int value, bool addOnly)
    {
        if (this.buckets == null)
        {
            this.Initialize(0);
        }
        int hash = ReferenceKeyMap.GetKeyHash(key);
        int i = this.buckets[hash % this.buckets.Length];
        while (i >= 0)
        {
            if (this.hashCodes[i] == hash && ReferenceKeyMap.KeysEqual(this.keys[i], key))
            {
                if (addOnly)
                {
                    throw new System.InvalidOperationException("A value with the specified key has already been added.");
                }
                this.values[i] = value;
                this.version++;
                return;
            }
            i = this.nextEntries[i];
        }
        int entry;
        // Freed slots are reused before new ones, and the most recently removed slot is taken
        // first.
        if (this.freeCount > 0)
        {
            entry = this.freeList;
            this.freeList = this.nextEntries[entry];
            this.freeCount--;
        }
        else
        {
            // The arrays grow only when no freed slot exists and every slot is in use.
            if (this.entryCount == this.hashCodes.Length)
            {
                this.Resize();
            }
            entry = this.entryCount++;
        }
        int index = hash % this.buckets.Length;
        this.hashCodes[entry] = hash;
        // The new entry is pushed onto the head of its bucket's chain.
        this.nextEntries[entry] = this.buckets[index];
        this.keys[entry] = key;
        this.values[entry] = value;
        this.buckets[index] = entry;
        this.version++;
    }
    private void Resize()
    {
        // Resize runs only when freeCount is 0, so every slot in 0..entryCount is live and all
        // chains are rebuilt from the copied hashes.
        int size = FloatComparer.aswf(this.entryCount * 2);
        int[] newBuckets = new int[size];
        ReferenceKeyMap.ResetBuckets(newBuckets);
        int[] newHashCodes = new int[size];
        System.Array.Copy(this.hashCodes, 0, newHashCodes, 0, this.entryCount);
        int[] newNextEntries = new int[size];
        var newKeys = new ContentHash[size];
        System.Array.Copy(this.keys, 0, newKeys, 0, this.entryCount);
        this.keys = newKeys;
        int[] newValues = new int[size];
        System.Array.Copy(this.values, 0, newValues, 0, this.entryCount);
        this.values = newValues;
        for (int i = 0; i < this.entryCount; i++)
        {
            int j = newHashCodes[i] % size;
            newNextEntries[i] = newBuckets[j];
            newBuckets[j] = i;
        }
        this.buckets = newBuckets;
        this.hashCodes = newHashCodes;
        this.nextEntries = newNextEntries;
    }
    public bool Remove(ContentHash key)
    {
        if (this.buckets == null)
        {
            return false;
        }
        int hash = ReferenceKeyMap.GetKeyHash(key);
        int i = hash % this.buckets.Length;
        // j trails k as the previous chain entry and stays -1 while k is the chain head, which
        // decides which link gets rewired.
        int j = -1;
        int k = this.buckets[i];
        while (k >= 0)
        {
            if (this.hashCodes[k] == hash && ReferenceKeyMap.KeysEqual(this.keys[k], key))
            {
                if (j < 0)
                {
                    this.buckets[i] = this.nextEntries[k];
                }
                else
                {
                    this.nextEntries[j] = this.nextEntries[k];
                }
                // A -1 hash marks the slot free, it is pushed onto the free list, and its key and
                // value are overwritten with emptyKey and emptyValue.
                this.hashCodes[k] = -1;
                this.nextEntries[k] = this.freeList;
                this.keys[k] = this.emptyKey;
                this.values[k] = this.emptyValue;
                this.freeList = k;
                this.freeCount++;
                this.version++;
                return true;
            }
            j = k;
            k = this.nextEntries[k];
        }
        return false;
    }
    private static int GetKeyHash(ContentHash key)
    {
        // The mask clears the sign bit; for example, a hash of -1 becomes 2147483647, which keeps
        // modulo indexing non-negative.
        return key.GetHashCode() & 2147483647;
    }
    private static bool KeysEqual(ContentHash first, ContentHash second)
    {
        // Equality uses ContentHash's == operator.
        return first == second;
    }
    private static bool ValuesEqual(int first, int second)
    {
        return first == second;
    }
    private static int GetNotFoundValue()
    {
        return -2147483648;
    }
    public static bool IsNotFoundValue(int value)
    {
        return ReferenceKeyMap.ValuesEqual(value, ReferenceKeyMap.NotFoundValue);
    }
    public int Count()
    {
        // For example, 5 slots handed out with 2 of them removed gives a count of 3.
        return this.entryCount - this.freeCount;
    }
    public int this[ContentHash key]
    {
        get
        {
            int entry = this.FindEntry(key);
            return entry < 0 ? ReferenceKeyMap.NotFoundValue : this.values[entry];
        }
        // The setter adds the key or overwrites its value without throwing, and either way it
        // bumps version.
        set => this.Insert(key, value, false);
    }
    public sealed partial class Enumerator2
    {
        private readonly ReferenceKeyMap map;
        private readonly int version;
        private int index;
        internal Enumerator2(ReferenceKeyMap map)
        {
            this.map = map;
            // The enumerator saves the map's version when created, and index starts at -1, before
            // the first slot.
            this.version = map.version;
            this.index = -1;
        }
    }
}
