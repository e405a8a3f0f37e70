internal sealed partial class CharDictionary2 {
    /// <summary>
    /// Each bucket holds the index of the first entry in its chain, or -1 when the chain is empty;
    /// the chain continues through next.
    /// </summary>
    private int[] buckets;
    /// <summary>
    /// Hash of each entry with the sign bit cleared; -1 marks a slot freed by Remove, which is how
    /// ContainsValue skips it.
    /// </summary>
    private int[] hashCodes;
    /// <summary>
    /// For a live entry this is the next index in the same bucket chain; for a freed slot it is the
    /// next free slot, so this array also carries the free list.
    /// </summary>
    private int[] next;
    private int[] keys;
    private char[] values;
    /// <summary>
    /// High-water mark of used slots, freed ones included; the live count is count minus freeCount.
    /// </summary>
    private int count;
    /// <summary>
    /// Incremented by every add, overwrite and remove, and by a Clear that had something to clear.
    /// </summary>
    private int version;
    /// <summary>
    /// Index of the most recently freed slot, or -1 when there is none.
    /// </summary>
    private int freeList;
    private int freeCount;
    private readonly int defaultKey;
    private readonly char defaultValue;
    /// <summary>
    /// A capacity of zero defers allocation; the arrays are then created on the first insert
    /// through Initialize(0).
    /// </summary>
    public CharDictionary2(int capacity) {
        ArgumentGuard.NotNegative(capacity, "capacity");
        if (capacity > 0) {
            Initialize(capacity);
        }
    }
    /// <summary>
    /// Passing 0 for a null source lets the constructor chain finish, so the null check in the body
    /// reports the bad argument instead of dictionary.Count() failing first.
    /// </summary>
    public CharDictionary2(CharDictionary2 dictionary) : this(dictionary != null ? dictionary.Count() : 0) {
        ArgumentGuard.NotNull(dictionary, "dictionary");
        CharDictionary2.CharDictionaryCursor cursor = dictionary.GetCursor();
        while (cursor.MoveNext()) {
            Add(cursor.CurrentKey(), cursor.CurrentValue());
        }
    }
    private static readonly char MissingValue = GetMissingValue();
    public void Add(int key, char value) {
        Insert(key, value, true);
    }
    public void Clear() {
        // Returning early when count is zero also keeps clear of arrays that were never allocated;
        // version is left unchanged in that case.
        if (count == 0) {
            return;
        }
        ResetBuckets(buckets);
        // Only the first count slots can hold data, so nothing beyond them needs clearing.
        System.Array.Clear(hashCodes, 0, count);
        System.Array.Clear(next, 0, count);
        System.Array.Clear(keys, 0, count);
        System.Array.Clear(values, 0, count);
        freeList = -1;
        count = 0;
        freeCount = 0;
        version++;
    }
    private static void ResetBuckets(int[] bucketArray) {
        for (int length = bucketArray.Length, i = 0; i < length; i++) {
            bucketArray[i] = -1;
        }
    }
    public bool ContainsKey(int key) {
        return FindEntry(key) >= 0;
    }
    public bool ContainsValue(char value) {
        // Linear scan over every used slot, O(count), skipping freed slots by their -1 hash.
        for (int i = 0; i < count; i++) {
            if (hashCodes[i] >= 0 && ValuesEqual(values[i], value)) {
                return true;
            }
        }
        return false;
    }
    public CharDictionary2.CharDictionaryCursor GetCursor() {
        return new CharDictionary2.CharDictionaryCursor(this);
    }
    private int FindEntry(int key) {
        if (buckets != null) {
            int hashCode = GetHash(key);
            // Freed slots never appear here, because Remove unlinks them before pushing them on
            // the free list.
            int entry = buckets[hashCode % buckets.Length];
            while (entry >= 0) {
                if (hashCodes[entry] == hashCode && KeysEqual(keys[entry], key)) {
                    return entry;
                }
                entry = next[entry];
            }
        }
        return -1;
    }
    private void Initialize(int capacity) {
        int size = FloatComparer.GetPrime(capacity);
        buckets = new int[size];
        ResetBuckets(buckets);
        hashCodes = new int[size];
        next = new int[size];
        keys = new int[size];
        values = new char[size];
        freeList = -1;
    }
    private void Insert(int key, char value, bool add) {
        if (buckets == null) {
            Initialize(0);
        }
        int hashCode = GetHash(key);
        int entry = buckets[hashCode % buckets.Length];
        while (entry >= 0) {
            if (hashCodes[entry] == hashCode && KeysEqual(keys[entry], key)) {
                // Add passes true and rejects a duplicate key; the indexer setter passes false and
                // overwrites the value in place without changing count.
                if (add) {
                    throw new System.InvalidOperationException("A value with the specified key has already been added.");
                }
                values[entry] = value;
                version++;
                return;
            }
            entry = next[entry];
        }
        int index;
        // Freed slots are reused first: removing entry 3 and then entry 5 leaves freeList at 5
        // with next[5] = 3, so the next insert goes to slot 5 and freeList becomes 3.
        if (freeCount > 0) {
            index = freeList;
            freeList = next[index];
            freeCount--;
        } else {
            // Resize runs only when freeCount is 0, so all count slots are live and can be
            // rehashed without checking for free markers.
            if (count == hashCodes.Length) {
                Resize();
            }
            index = count;
            count++;
        }
        // The bucket is recomputed here because Resize may have changed buckets.Length since the
        // search above.
        int bucket = hashCode % buckets.Length;
        hashCodes[index] = hashCode;
        // The new entry becomes the head of its bucket chain.
        next[index] = buckets[bucket];
        keys[index] = key;
        values[index] = value;
        buckets[bucket] = index;
        version++;
    }
    private void Resize() {
        // Every bucket must be recomputed from the stored hash modulo the new size, because chain
        // membership depends on the array length; with hash 23, for example, bucket 2 of 7 becomes
        // bucket 6 of 17.
        int newSize = FloatComparer.GetPrime(count * 2);
        int[] newBuckets = new int[newSize];
        ResetBuckets(newBuckets);
        int[] newHashCodes = new int[newSize];
        System.Array.Copy(hashCodes, 0, newHashCodes, 0, count);
        int[] newNext = new int[newSize];
        int[] newKeys = new int[newSize];
        System.Array.Copy(keys, 0, newKeys, 0, count);
        keys = newKeys;
        char[] newValues = new char[newSize];
        System.Array.Copy(values, 0, newValues, 0, count);
        values = newValues;
        // Entries keep their slot indexes and only the chains are rebuilt, so the slot order is
        // preserved.
        for (int i = 0; i < count; i++) {
            int bucket = newHashCodes[i] % newSize;
            newNext[i] = newBuckets[bucket];
            newBuckets[bucket] = i;
        }
        buckets = newBuckets;
        hashCodes = newHashCodes;
        next = newNext;
    }
    public bool Remove(int key) {
        if (buckets != null) {
            int hashCode = GetHash(key);
            int bucket = hashCode % buckets.Length;
            // previous tracks the predecessor so the entry can be unlinked from a singly linked
            // chain; -1 means the entry is the chain head, and the bucket itself is updated.
            int previous = -1;
            int entry = buckets[bucket];
            while (entry >= 0) {
                if (hashCodes[entry] == hashCode && KeysEqual(keys[entry], key)) {
                    if (previous < 0) {
                        buckets[bucket] = next[entry];
                    } else {
                        next[previous] = next[entry];
                    }
                    // The slot is marked free and pushed on the free list; count is not lowered,
                    // and Count() subtracts freeCount instead.
                    hashCodes[entry] = -1;
                    next[entry] = freeList;
                    keys[entry] = defaultKey;
                    values[entry] = defaultValue;
                    freeList = entry;
                    freeCount++;
                    version++;
                    return true;
                }
                previous = entry;
                entry = next[entry];
            }
        }
        return false;
    }
    private static int GetHash(int key) {
        // Clearing the sign bit keeps the modulo result a valid non-negative bucket index and
        // keeps live hashes apart from the -1 free marker; for example, -5 becomes 2147483643.
        return PrimitiveHashCodes.ComputeHash(key) & int.MaxValue;
    }
    private static bool KeysEqual(int first, int second) {
        return first == second;
    }
    private static bool ValuesEqual(char first, char second) {
        return first == second;
    }
    private static char GetMissingValue() {
        return '\uFFFF';
    }
    public static bool IsPresent(char value) {
        return ValuesEqual(value, MissingValue);
    }
    public int Count() {
        return count - freeCount;
    }
    public char this[int key] {
        get {
            int entry = FindEntry(key);
            if (entry < 0) {
                // A missing key gives MissingValue rather than an exception.
                return MissingValue;
            }
            return values[entry];
        }
        set {
            Insert(key, value, false);
        }
    }
    public sealed partial class CharDictionaryCursor {
        private readonly CharDictionary2 dictionary;
        /// <summary>
        /// Snapshot of the dictionary's version at the moment the cursor was created.
        /// </summary>
        private readonly int version;
        private int index;
        internal CharDictionaryCursor(CharDictionary2 dictionary) {
            this.dictionary = dictionary;
            version = dictionary.version;
            // -1 places the cursor before the first slot.
            index = -1;
        }
    }
}
