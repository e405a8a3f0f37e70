/*
 * Maps string keys to int values using parallel arrays. buckets holds the head slot of each chain
 * and next_entries links the slots in a chain, while hash_codes, key_list and value_list hold each
 * slot's data. Removed slots are chained into a free list through next_entries and reused before
 * any new slot is taken at next_index. The indexer returns int.MinValue for a missing key instead
 * of throwing, and IsNotFoundValue tests for that value. version changes on every mutation and is
 * captured by Enumerator2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class StringIntDictionary
{
    /// <summary>
    /// A value of -1 marks an empty bucket. The array stays null until the first Initialize.
    /// </summary>
    private int[] buckets;
    /// <summary>
    /// A value of -1 marks a freed slot. Live hashes are never negative because GetHash clears the
    /// sign bit.
    /// </summary>
    private int[] hash_codes;
    private int[] next_entries;
    private List<string> key_list;
    private int[] value_list;

    /// <summary>
    /// Counts the slots ever used. Every slot below it is either live or on the free list.
    /// </summary>
    private int next_index;
    private int version;
    private int last_node_in_free_list;
    private int total_entries_in_free_list;

    private bool use_custom_hashing;
    private KeyCollection2 key_collection;

    private readonly string default_key;
    private readonly int default_value;

    public StringIntDictionary (int capacity)
    {
        // A negative capacity throws. A capacity of 0 defers allocation to the first Insert.
        ArgumentGuard.CheckNotNegative (capacity, "capacity");

        if (capacity > 0)
            Initialize (capacity);
    }

    public StringIntDictionary (StringIntDictionary dictionary) : this (dictionary, true)
    {
    }

    public StringIntDictionary (bool useDefaultHashing) : this ()
    {
        use_custom_hashing = !useDefaultHashing;
    }

    public StringIntDictionary (int capacity, bool useDefaultHashing) : this (capacity)
    {
        use_custom_hashing = !useDefaultHashing;
    }

    /// <summary>
    /// The ternary avoids calling Count on null, so that CheckNotNull below can report the null
    /// argument.
    /// </summary>
    public StringIntDictionary (StringIntDictionary dictionary, bool useDefaultHashing) : this (dictionary != null ? dictionary.Count () : 0)
    {
        use_custom_hashing = !useDefaultHashing;

        ArgumentGuard.CheckNotNull (dictionary, "dictionary");

        Enumerator2 enumerator = dictionary.GetEnumerator ();
        while (enumerator.MoveNext ())
            Add (enumerator.CurrentKey (), enumerator.CurrentValue ());
    }

    private static readonly int not_found_value = GetNotFoundValue ();

    public void Add (string key, int value)
    {
        Insert (key, value, true);
    }

    public void Clear ()
    {
        // With no slot ever used there is nothing to reset, and version is left unchanged.
        if (next_index == 0)
            return;

        ResetBuckets (buckets);

        Array.Clear (hash_codes, 0, next_index);
        Array.Clear (next_entries, 0, next_index);

        // Slots are nulled rather than removed, so key_list keeps its length while releasing the
        // strings.
        for (int i = 0; i < next_index; i++)
            key_list [i] = null;

        Array.Clear (value_list, 0, next_index);

        // The free list is dropped because next_index goes back to 0 and no slot is in use any
        // more.
        last_node_in_free_list = -1;

        next_index = 0;

        total_entries_in_free_list = 0;

        version++;
    }

    private static void ResetBuckets (int [] arr)
    {
        int length = arr.Length;
        for (int i = 0; i < length; i++)
            arr [i] = -1;
    }

    public bool ContainsKey (string key)
    {
        return FindEntry (key) >= 0;
    }

    public bool ContainsValue (int value)
    {
        // Linear scan. A hash code of -1 skips freed slots.
        for (int i = 0; i < next_index; i++) {
            if (hash_codes [i] >= 0 && ValuesEqual (value_list [i], value))
                return true;
        }

        return false;
    }

    public Enumerator2 GetEnumerator ()
    {
        return new Enumerator2 (this);
    }

    private int FindEntry (string key)
    {
        ThrowIfNull (key);

        if (buckets != null) {
            int hash = GetHash (key);
            // Hashes are non-negative, so the modulo always gives a valid bucket. For example,
            // hash 23 with 7 buckets gives bucket 2.
            int i = buckets [hash % buckets.Length];
            while (i >= 0) {
                if (hash_codes [i] == hash && KeysEqual (key_list [i], key))
                    return i;
                i = next_entries [i];
            }
        }

        return -1;
    }

    private void Initialize (int capacity)
    {
        int size = FloatComparer.GetPrime (capacity);

        buckets = new int [size];
        ResetBuckets (buckets);

        hash_codes = new int [size];
        next_entries = new int [size];

        key_list = new List<string> (size);
        for (int i = 0; i < size; i++)
            key_list.Add (null);

        value_list = new int [size];

        last_node_in_free_list = -1;
    }

    private void Insert (string key, int value, bool add)
    {
        ThrowIfNull (key);

        // Storage is allocated lazily on the first insert.
        if (buckets == null)
            Initialize (0);

        int hash = GetHash (key);
        int i = buckets [hash % buckets.Length];
        while (i >= 0) {
            if (hash_codes [i] == hash && KeysEqual (key_list [i], key)) {
                // Add passes true and throws on a duplicate key. The indexer setter passes false
                // and overwrites the value.
                if (add)
                    throw new InvalidOperationException ("A value with the specified key has already been added.");

                value_list [i] = value;
                version++;
                return;
            }
            i = next_entries [i];
        }

        int index;
        // The most recently freed slot is reused first.
        if (total_entries_in_free_list > 0) {
            index = last_node_in_free_list;
            last_node_in_free_list = next_entries [index];
            total_entries_in_free_list--;
        } else {
            // All slots are in use, so the arrays must grow before next_index can advance.
            if (next_index == hash_codes.Length)
                Resize ();

            index = next_index;
            next_index++;
        }

        // The bucket is computed after any Resize, because buckets.Length may have changed.
        int bucket = hash % buckets.Length;
        hash_codes [index] = hash;
        // The new entry becomes the head of its chain.
        next_entries [index] = buckets [bucket];
        key_list [index] = key;
        value_list [index] = value;
        buckets [bucket] = index;
        version++;
    }

    private void Resize ()
    {
        // Resize runs only when the free list is empty and next_index equals the capacity. The new
        // size is the prime GetPrime returns for double that count.
        int new_size = FloatComparer.GetPrime (next_index * 2);

        int [] new_buckets = new int [new_size];
        ResetBuckets (new_buckets);

        int [] new_hash_codes = new int [new_size];
        Array.Copy (hash_codes, 0, new_hash_codes, 0, next_index);

        int [] new_next_entries = new int [new_size];

        // key_list grows in place, so the existing keys keep their slots.
        for (int i = next_index; i < new_size; i++)
            key_list.Add (null);

        int [] new_value_list = new int [new_size];
        Array.Copy (value_list, 0, new_value_list, 0, next_index);
        value_list = new_value_list;

        // Because no slot is free here, every slot below next_index holds a live entry with a
        // non-negative hash, and each one is relinked into its new bucket.
        for (int i = 0; i < next_index; i++) {
            int bucket = new_hash_codes [i] % new_size;
            new_next_entries [i] = new_buckets [bucket];
            new_buckets [bucket] = i;
        }

        buckets = new_buckets;
        hash_codes = new_hash_codes;
        next_entries = new_next_entries;
    }

    public bool Remove (string key)
    {
        ThrowIfNull (key);

        if (buckets != null) {
            int hash = GetHash (key);
            int bucket = hash % buckets.Length;
            int last = -1;
            int i = buckets [bucket];
            while (i >= 0) {
                if (hash_codes [i] == hash && KeysEqual (key_list [i], key)) {
                    // The removed slot is unlinked either from the bucket head or from its
                    // predecessor in the chain.
                    if (last < 0)
                        buckets [bucket] = next_entries [i];
                    else
                        next_entries [last] = next_entries [i];

                    // The -1 lets ContainsValue skip this slot.
                    hash_codes [i] = -1;
                    // The slot is pushed onto the head of the free list.
                    next_entries [i] = last_node_in_free_list;
                    key_list [i] = default_key;
                    value_list [i] = default_value;
                    last_node_in_free_list = i;
                    total_entries_in_free_list++;
                    version++;
                    return true;
                }
                last = i;
                i = next_entries [i];
            }
        }

        return false;
    }

    private static void ThrowIfNull (string key)
    {
        if (key == null)
            throw new ArgumentNullException ("key");
    }

    private int GetHash (string key)
    {
        if (use_custom_hashing)
            return PrimitiveHashCodes.ComputeHash (key) & int.MaxValue;

        // The mask clears the sign bit. For example, -5 becomes 2147483643.
        return key.GetHashCode () & int.MaxValue;
    }

    private bool KeysEqual (string first, string second)
    {
        if (use_custom_hashing)
            return TextUtilities.EqualsCaseSensitive (first, second);

        // first is always a stored key reached through a chain, so it is never null here.
        return first.Equals (second);
    }

    private static bool ValuesEqual (int first, int second)
    {
        return first == second;
    }

    private static int GetNotFoundValue ()
    {
        return int.MinValue;
    }

    public static bool IsNotFoundValue (int value)
    {
        return ValuesEqual (value, not_found_value);
    }

    public int Count ()
    {
        // Freed slots are excluded from the count. For example, 5 inserts and 2 removals give 3.
        return next_index - total_entries_in_free_list;
    }

    public IEnumerable<string> Keys ()
    {
        // The key view is created on first use and reused afterwards.
        if (key_collection == null)
            key_collection = new KeyCollection2 (this);
        return key_collection;
    }

    public int this [string key] {
        get {
            int index = FindEntry (key);
            if (index < 0)
                return not_found_value;
            return value_list [index];
        }
        set {
            // Adds the key, or overwrites the value if the key already exists.
            Insert (key, value, false);
        }
    }

    public sealed partial class Enumerator2
    {
        private readonly StringIntDictionary dictionary;
        private readonly int version;
        private int index;

        internal Enumerator2 (StringIntDictionary dictionary)
        {
            this.dictionary = dictionary;
            // The version is captured so that later mutations of the dictionary can be detected
            // against it.
            version = dictionary.version;
            // The enumerator starts before the first slot.
            index = -1;
        }
    }

    private sealed partial class KeyCollection2 : IEnumerable<string>, IEnumerable
    {
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private readonly StringIntDictionary dictionary;

        internal KeyCollection2 (StringIntDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal sealed partial class KeyEnumerator : IEnumerator<string>, IDisposable, IEnumerator
        {
            [DebuggerBrowsable (DebuggerBrowsableState.Never)]
            private readonly Enumerator2 enumerator;

            internal KeyEnumerator (StringIntDictionary dictionary)
            {
                // Each key enumerator wraps its own fresh Enumerator2.
                enumerator = dictionary.GetEnumerator ();
            }
        }
    }
}
