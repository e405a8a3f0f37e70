using System;
using System.Collections.Generic;

/// <summary>
/// Maps string keys to char values. Entries are chained per hash bucket;
/// removed entries are kept in a free list and reused.
/// </summary>
internal sealed partial class StringCharDictionary
{
    #region Fields

    /// <summary>
    /// Value returned for keys that are not in the dictionary.
    /// </summary>
    private static readonly char EmptyEntry = CreateEmptyEntry();

    /// <summary>
    /// Index of the first entry of each bucket, or -1 for an empty bucket.
    /// </summary>
    private int[] _buckets;

    /// <summary>
    /// The entry hash code array.
    /// </summary>
    private int[] _hashCodes;

    /// <summary>
    /// Index of the next entry in the same chain, or of the next free entry.
    /// </summary>
    private int[] _next;

    /// <summary>
    /// The keys of the entries.
    /// </summary>
    private List<string> _keys;

    /// <summary>
    /// The values of the entries.
    /// </summary>
    private char[] _values;

    /// <summary>
    /// Number of entry slots in use, including removed ones.
    /// </summary>
    private int _size;

    /// <summary>
    /// Incremented on every change.
    /// </summary>
    private int _version;

    /// <summary>
    /// Index of the first removed entry.
    /// </summary>
    private int _freeList;

    /// <summary>
    /// Number of removed entries.
    /// </summary>
    private int _freeCount;

    private bool _useStableHashing;

    private KeyCollection2 _keyCollection;

    private readonly string _removedKey;

    private readonly char _removedValue;
    #endregion

    #region Constructors

    public StringCharDictionary(int capacity)
    {
        ArgumentGuard.altt(capacity, nameof(capacity));

        if (capacity > 0)
        {
            Initialize(capacity);
        }

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StringCharDictionary"/> class which contains elements copied
    /// from the specified <paramref name="dictionary"/>.
    /// </summary>
    /// <param name="dictionary">The dictionary whose elements are copied to the new dictionary started with the same capacity.</param>
    public StringCharDictionary(StringCharDictionary dictionary) : this(dictionary, true)
    {
    }

    public StringCharDictionary(bool useDefaultHashing) : this()
    {
        _useStableHashing = !useDefaultHashing;
    }

    public StringCharDictionary(int capacity, bool useDefaultHashing) : this(capacity)
    {
        _useStableHashing = !useDefaultHashing;
    }

    public StringCharDictionary(StringCharDictionary dictionary, bool useDefaultHashing) : this(dictionary != null ? dictionary.GetCount() : 0, useDefaultHashing)
    {
        ArgumentGuard.alts(dictionary, nameof(dictionary));

        Snapshot snapshot = dictionary.CreateSnapshot();
        while (snapshot.auzw())
        {
            Add(snapshot.avaa(), snapshot.avab());
        }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Adds a new key and value to the dictionary.
    /// </summary>
    /// <param name="key">The dictionary key to add.</param>
    /// <param name="value">The dictionary value to add.</param>
    /// <exception cref="InvalidOperationException">The <paramref name="key"/> already exists in the dictionary.</exception>
    public void Add(string key, char value)
    {
        InsertEntry(key, value, true);
    }

    /// <summary>
    /// Removes all elements from the dictionary.
    /// </summary>
    public void Clear()
    {
        if (_size == 0)
        {
            return;
        }

        Reset(_buckets);
        Array.Clear(_hashCodes, 0, _size);
        Array.Clear(_next, 0, _size);
        for (int i = 0; i < _size; i++)
        {
            _keys[i] = null;
        }

        Array.Clear(_values, 0, _size);
        _freeList = -1;
        _size = 0;
        _freeCount = 0;

        ++_version;
    }

    /// <summary>
    /// Determines whether the dictionary contains the specified key.
    /// </summary>
    /// <param name="key">The key to locate in the dictionary.</param>
    /// <returns><see langword="true"/> if the dictionary contains an element with the specified key; otherwise, <see langword="false"/>.</returns>
    public bool ContainsKey(string key)
    {
        return FindEntryIndex(key) >= 0;
    }

    /// <summary>
    /// Determines whether the dictionary contains the specified value.
    /// </summary>
    /// <param name="value">The value to locate in the dictionary.</param>
    /// <returns><see langword="true"/> if the dictionary contains an element with the specified value; otherwise, <see langword="false"/>.</returns>
    public bool ContainsValue(char value)
    {
        for (int i = 0; i < _size; i++)
        {
            if (_hashCodes[i] >= 0)
            {
                if (ValueEquals(_values[i], value))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Creates a snapshot of the dictionary for iterating its entries.
    /// </summary>
    public Snapshot CreateSnapshot()
    {
        return new Snapshot(this);
    }

    /// <summary>
    /// Removes the value with the specified key from the dictionary.
    /// </summary>
    /// <param name="key">The key of the element to remove from the dictionary.</param>
    /// <returns><see langword="true"/> if the <paramref name="key"/> has been removed from the dictionary; otherwise, <see langword="false"/></returns>
    public bool Remove(string key)
    {
        FindKeyPreCheck(key);

        if (_buckets != null)
        {
            int loc_hashCode = GetHashCode(key);
            int loc_bucketIndex = loc_hashCode % _buckets.Length;

            int i = _buckets[loc_bucketIndex];
            int lastIndex = -1;
            while (i >= 0)
            {
                if (_hashCodes[i] == loc_hashCode && KeyEquals(_keys[i], key))
                {
                    if (lastIndex < 0)
                    {
                        _buckets[loc_bucketIndex] = _next[i];
                    }
                    else
                    {
                        _next[lastIndex] = _next[i];
                    }

                    _hashCodes[i] = -1;
                    _next[i] = _freeList;

                    _keys[i] = _removedKey;
                    _values[i] = _removedValue;

                    _freeList = i;

                    _freeCount++;
                    _version++;
                    return true;
                }

                lastIndex = i;

                i = _next[i];
            }
        }

        return false;
    }

    /// <summary>
    /// Gets the number of entries in the dictionary.
    /// </summary>
    public int GetCount()
    {
        return _size - _freeCount;
    }

    /// <summary>
    /// Gets the keys of the dictionary.
    /// </summary>
    public IEnumerable<string> GetKeys()
    {
        if (_keyCollection == null)
        {
            _keyCollection = new KeyCollection2(this);
        }
        return _keyCollection;
    }

    /// <summary>
    /// Identifies whether a value is the one returned for keys that are not in the dictionary.
    /// </summary>
    /// <param name="toCheck">The value to check.</param>
    /// <returns><c>True</c> if the value equals <see cref="EmptyEntry"/>, otherwise <c>false</c>.</returns>
    public static bool IsNotFoundValue(char toCheck)
    {
        return ValueEquals(toCheck, EmptyEntry);
    }

    /// <summary>
    /// Gets or sets the value of the specified key. Getting a missing key returns <see cref="EmptyEntry"/>.
    /// </summary>
    public char this[string key]
    {
        get
        {
            int ix = FindEntryIndex(key);
            if (ix < 0)
            {
                return EmptyEntry;
            }

            return _values[ix];
        }
        set
        {
            InsertEntry(key, value, false);
        }
    }
    #endregion

    #region Private Methods

    private static char CreateEmptyEntry()
    {
        return Char.MaxValue;
    }

    private static void FindKeyPreCheck(string key)
    {
        if (key == null)
        {
            throw new ArgumentNullException("key");
        }
    }

    private int FindEntryIndex(string key)
    {
        FindKeyPreCheck(key);

        if (_buckets != null)
        {
            int loc_hashCode = GetHashCode(key);

            int i = _buckets[loc_hashCode % _buckets.Length];

            while (i >= 0)
            {
                if (_hashCodes[i] == loc_hashCode
                    && KeyEquals(_keys[i], key))
                {
                    return i;
                }

                i = _next[i];
            }
        }

        return -1;
    }

    private int GetHashCode(string key)
    {
        return _useStableHashing ?
            PrimitiveHashCodes.ComputeHash(key) & (~Int32.MinValue) :
            key.GetHashCode() & (~Int32.MinValue);
    }

    private bool KeyEquals(string item, string key)
    {
        return _useStableHashing ?
            TextUtilities.EqualsCaseSensitive(item, key) :
            item.Equals(key);
    }

    private static bool ValueEquals(char item, char value)
    {
        return item == value;
    }

    /// <summary>
    /// Allocates the tables for the given capacity.
    /// </summary>
    /// <param name="capacity">The initial capacity of the dictionary.</param>
    private void Initialize(int capacity)
    {
        int bucketCount = FloatComparer.aswf(capacity);
        _buckets = new int[bucketCount];
        Reset(_buckets);

        _hashCodes = new int[bucketCount];
        _next = new int[bucketCount];
        _keys = new List<string>(bucketCount);

        for (int i = 0; i < bucketCount; i++)
        {
            _keys.Add(null);
        }

        _values = new char[bucketCount];

        _freeList = -1;
    }

    private void InsertEntry(string key, char value, bool add)
    {
        FindKeyPreCheck(key);

        if (_buckets == null)
        {
            Initialize(0);
        }

        int loc_hashCode = GetHashCode(key);

        int loc_bucketIndex = loc_hashCode % _buckets.Length;

        int i = _buckets[loc_bucketIndex];
        while (i >= 0)
        {
            if (_hashCodes[i] == loc_hashCode && KeyEquals(_keys[i], key))
            {
                if (add)
                {
                    throw new InvalidOperationException("A value with the specified key has already been added.");
                }

                _values[i] = value;
                _version++;
                return;
            }

            i = _next[i];
        }

        int insertIndex;

        if (_freeCount > 0)
        {
            insertIndex = _freeList;
            _freeList = _next[insertIndex];
            _freeCount--;
        }
        else
        {
            if (_size == _hashCodes.Length)
            {
                ResizeItems();
            }

            insertIndex = _size;

            _size++;
        }

        int hashIndex = loc_hashCode % _buckets.Length;
        _hashCodes[insertIndex] = loc_hashCode;
        _next[insertIndex] = _buckets[hashIndex];
        _keys[insertIndex] = key;
        _values[insertIndex] = value;
        _buckets[hashIndex] = insertIndex;
        _version++;
    }

    /// <summary>
    /// Allocates larger tables, copies the entries and rebuilds the bucket chains.
    /// </summary>
    private void ResizeItems()
    {
        int newSize = FloatComparer.aswf(_size * 2);
        int[] newBuckets = new int[newSize];
        Reset(newBuckets);

        int[] newHashCodes = new int[newSize];
        Array.Copy(_hashCodes, 0, newHashCodes, 0, _size);
        int[] newNext = new int[newSize];
        for (var i = _size; i < newSize; i++)
        {
            _keys.Add(null);
        }
        char[] newValues = new char[newSize];
        Array.Copy(_values, 0, newValues, 0, _size);
        _values = newValues;

        for (int i = 0; i < _size; i++)
        {
            int bucketIndex = newHashCodes[i] % newSize;
            newNext[i] = newBuckets[bucketIndex];
            newBuckets[bucketIndex] = i;
        }

        _buckets = newBuckets;
        _hashCodes = newHashCodes;
        _next = newNext;
    }

    /// <summary>
    /// Marks every bucket as empty.
    /// </summary>
    private static void Reset(int[] buckets)
    {
        for (int i = 0, bucketsCount = buckets.Length; i < bucketsCount; i++)
        {
            buckets[i] = -1;
        }
    }
    #endregion

    #region Classes

    public sealed partial class Snapshot
    {
        private readonly StringCharDictionary _dictionary;
        private readonly int _version;
        private int _index;

        internal Snapshot(StringCharDictionary dictionary)
        {
            _dictionary = dictionary;
            _version = dictionary._version;
            _index = -1;
        }
    }

    private sealed partial class KeyCollection2 : IEnumerable<string>, System.Collections.IEnumerable
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly StringCharDictionary _dictionary;

        internal KeyCollection2(StringCharDictionary dictionary)
        {
            _dictionary = dictionary;
        }

        internal sealed partial class KeyEnumerator : IEnumerator<string>, IDisposable, System.Collections.IEnumerator
        {
            [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly Snapshot _snapshot;

            internal KeyEnumerator(StringCharDictionary dictionary)
            {
                _snapshot = dictionary.CreateSnapshot();
            }
        }
    }
    #endregion
}
