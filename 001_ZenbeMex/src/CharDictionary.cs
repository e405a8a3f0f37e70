/*
 * Maps char keys to reference-type values using separate chaining over parallel arrays: a bucket
 * array holding the index of each chain's first cell, and per-cell arrays holding the hash, the
 * next index and the key, plus a list of values at the same indices. Add, Remove, lookup and the
 * indexer all hash the key with Scramble, take the hash modulo the bucket count and walk the chain
 * through _linkBack. Removed cells are pushed onto a free list, and later adds reuse those cells
 * before appending new ones, so the arrays grow only when no freed cell remains. Add, Remove and a
 * non-empty Clear bump _iVersion, and Enumerator2 and the value view built on it check that
 * number, so a change made during enumeration makes the next MoveNext or Reset throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// The class constraint on TValue lets null fill value cells that are unused or freed.
/// </summary>
internal sealed class CharDictionary<TValue>
    where TValue : class
{
    /// <summary>
    /// Bucket heads: _buckets[n] = index of the first entry of bucket n, or -1 for an empty bucket.
    /// </summary>
    private int[] _buckets;

    /// <summary>
    /// Hash code of each entry; -1 marks a freed entry.
    /// </summary>
    private int[] _linkNext;

    /// <summary>
    /// Index of the next entry in the same bucket, or in the list of free entries.
    /// </summary>
    private int[] _linkBack;

    /// <summary>
    /// Key of each entry.
    /// </summary>
    private char[] _strCaps;

    /// <summary>
    /// Live storage for the dictionary's value contents; chained items are also stored here.
    /// </summary>
    private List<TValue> _values;

    /// <summary>
    /// Number of used entry cells, freed ones included.
    /// </summary>
    private int _cTotal;

    /// <summary>
    /// Increased on every change; enumerators use it to detect changes.
    /// </summary>
    private int _iVersion;

    /// <summary>
    /// Current head of the free item list.
    /// </summary>
    private int _cFilledTop;

    /// <summary>
    /// The number of items in the list of free entries.
    /// </summary>
    private int _numFree;

    /// <summary>
    /// Created on the first call to Values() and returned again by every later call.
    /// </summary>
    private CharDictionary<TValue>.ValueEnumerable _view1;

    /// <summary>
    /// No constructor assigns this, so it stays default(char) and is written into the key cells
    /// that Remove frees.
    /// </summary>
    private readonly char EmptyChar;

    /// <summary>
    /// Never assigned, so it stays null, which lets freed cells release their values.
    /// </summary>
    private readonly TValue EmptyTValue;

    public CharDictionary() : this(0)
    {
    }

    public CharDictionary(int size)
    {
        ArgumentGuard.byjm(size, StringTable.cgza(1247038791));
        // A size of zero leaves _buckets null, so the first Add calls Init(0) before it hashes the
        // key.
        if (size > 0)
            Init(size);
    }

    /// <summary>
    /// The chained constructor runs first, so a null argument still yields capacity 0 before the
    /// guard call below.
    /// </summary>
    public CharDictionary(CharDictionary<TValue> existing)
        : this(existing != null ? existing.GetCount() : 0)
    {
        ArgumentGuard.byjl(existing, StringTable.cgza(1247036391));
        CharDictionary<TValue>.Enumerator2 enumerator = existing.GetEnumerator();
        while (enumerator.MoveNext())
        {
            Add(enumerator.CurrentKey(), enumerator.CurrentValue());
        }
    }
    public void Add(char key, TValue value)
    {
        Add(key, value, true);
    }

    public void Clear()
    {
        if (_cTotal == 0)
            return;
        // Setting every bucket head to -1 empties all chains; only the first _cTotal cells are
        // cleared because cells past that point were never used.
        CharDictionary<TValue>.InitArray(_buckets);
        Array.Clear(_linkNext, 0, _cTotal);
        Array.Clear(_linkBack, 0, _cTotal);
        Array.Clear(_strCaps, 0, _cTotal);
        for (int i = 0; i < _cTotal; i++)
        {
            _values[i] = null;
        }
        // Dropping the free list is consistent because _cTotal returns to 0, so later adds again
        // append from cell 0.
        _cFilledTop = -1;
        _cTotal = 0;
        _numFree = 0;
        _iVersion++;
    }

    private static void InitArray(int[] arr)
    {
        for (int length = arr.Length, j = 0; j < length; j++)
        {
            arr[j] = -1;
        }
    }

    public bool ContainsKey(char key)
    {
        return GetKey(key) >= 0;
    }

    public bool ContainsValue(TValue value)
    {
        // This is a linear scan; a negative stored hash marks a freed cell, and such cells are
        // skipped.
        for (int i = 0; i < _cTotal; i++)
        {
            if (_linkNext[i] >= 0 && ValuesEqual(_values[i], value))
            {
                return true;
            }
        }
        return false;
    }

    public CharDictionary<TValue>.Enumerator2 GetEnumerator()
    {
        return new CharDictionary<TValue>.Enumerator2(this);
    }

    private int GetKey(char key)
    {
        if (_buckets != null)
        {
            int num = CharDictionary<TValue>.Scramble(key);
            // Both the stored hash and the key must match; comparing the hash first avoids a key
            // check on most cells that merely share a bucket.
            for (int num2 = _buckets[num % _buckets.Length]; num2 >= 0; num2 = _linkBack[num2])
            {
                if (_linkNext[num2] == num && Equality(_strCaps[num2], key))
                {
                    return num2;
                }
            }
        }
        return -1;
    }

    private void Init(int capacity)
    {
        // The bucket, hash, link and key arrays all get the same length. _values is padded with
        // nulls because the list indexer can only write to indices that already exist.
        int num = MathUtil.adyf(capacity);
        _buckets = new int[num];
        CharDictionary<TValue>.InitArray(_buckets);
        _linkNext = new int[num];
        _linkBack = new int[num];
        _strCaps = new char[num];
        _values = new List<TValue>(num);
        for (int i = 0; i < num; i++)
        {
            _values.Add(null);
        }
        _cFilledTop = -1;
    }

    private void Add(char key, TValue value, bool exceptionOnDuplicate)
    {
        if (_buckets == null)
        {
            Init(0);
        }
        int num = CharDictionary<TValue>.Scramble(key);
        for (int num2 = _buckets[num % _buckets.Length]; num2 >= 0; num2 = _linkBack[num2])
        {
            if (_linkNext[num2] == num && Equality(_strCaps[num2], key))
            {
                if (exceptionOnDuplicate)
                {
                    throw new InvalidOperationException(StringTable.cgza(1247036374));
                }
                _values[num2] = value;
                _iVersion++;
                return;
            }
        }
        int num3;
        // This pops the free list. For example, removing cell 3 and then cell 5 leaves head 5 with
        // _linkBack[5] = 3, so the next add reuses 5 and the one after it reuses 3.
        if (_numFree > 0)
        {
            num3 = _cFilledTop;
            _cFilledTop = _linkBack[num3];
            _numFree--;
        }
        else
        {
            // Growth happens only when every allocated cell is in use and none is free.
            if (_cTotal == _linkNext.Length)
            {
                Resize();
            }
            num3 = _cTotal;
            _cTotal++;
        }
        // The new cell is placed at the front of its chain. For example, with 7 buckets a hash of
        // 37 goes to bucket 37 % 7 = 2, and the cell's link takes the old head of bucket 2.
        int num4 = num % _buckets.Length;
        _linkNext[num3] = num;
        _linkBack[num3] = _buckets[num4];
        _strCaps[num3] = key;
        _values[num3] = value;
        _buckets[num4] = num3;
        _iVersion++;
    }

    private void Resize()
    {
        // Resize is only reached when _numFree is 0, so every cell below _cTotal is live and holds
        // a non-negative hash.
        int capacity = MathUtil.adyf(_cTotal * 2);
        int[] array = new int[capacity];
        CharDictionary<TValue>.InitArray(array);
        int[] array2 = new int[capacity];
        Array.Copy(_linkNext, 0, array2, 0, _cTotal);
        int cTotal;
        int[] array3 = new int[capacity];
        char[] array4 = new char[capacity];
        Array.Copy(_strCaps, 0, array4, 0, _cTotal);
        _strCaps = array4;
        // Pads _values out to the new capacity so that later index writes to the new cells are
        // valid.
        for (cTotal = _cTotal; cTotal < capacity; cTotal++)
        {
            _values.Add(null);
        }
        // Chains are rebuilt from the stored hashes without calling Scramble again, and each cell
        // is prepended, so within a bucket a higher index comes before a lower one.
        for (int i = 0; i < _cTotal; i++)
        {
            int num = array2[i] % capacity;
            array3[i] = array[num];
            array[num] = i;
        }
        _buckets = array;
        _linkNext = array2;
        _linkBack = array3;
    }

    public bool Remove(char key)
    {
        if (_buckets != null)
        {
            int num = CharDictionary<TValue>.Scramble(key);
            int num2 = num % _buckets.Length;
            // The previous cell in the chain is tracked so the match can be unlinked; -1 means the
            // match is the bucket head.
            int num3 = -1;
            int num4 = _buckets[num2];
            while (num4 >= 0)
            {
                if (_linkNext[num4] == num && Equality(_strCaps[num4], key))
                {
                    if (num3 < 0)
                    {
                        _buckets[num2] = _linkBack[num4];
                    }
                    else
                    {
                        _linkBack[num3] = _linkBack[num4];
                    }
                    // A hash of -1 marks the cell as free for ContainsValue and the enumerators,
                    // and its link becomes the next entry on the free list.
                    _linkNext[num4] = -1;
                    _linkBack[num4] = _cFilledTop;
                    _strCaps[num4] = EmptyChar;
                    _values[num4] = EmptyTValue;
                    _cFilledTop = num4;
                    _numFree++;
                    _iVersion++;
                    return true;
                }
                num3 = num4;
                num4 = _linkBack[num4];
            }
        }
        return false;
    }

    private static int Scramble(char value)
    {
        // Masking off the sign bit keeps every hash non-negative, so it never equals the -1 free
        // marker and the modulo never yields a negative bucket.
        return StringHasher.erkh(value) & int.MaxValue;
    }

    private static bool Equality(char x, char y)
    {
        return x == y;
    }

    private static bool ValuesEqual(TValue x, TValue y)
    {
        // Two nulls count as equal; otherwise the comparison uses the value's own Equals.
        if (x == null)
        {
            return y == null;
        }
        return x.Equals(y);
    }
    public static bool IsNull(TValue value)
    {
        return value == null;
    }

    public int GetCount()
    {
        // Freed cells are still counted in _cTotal, so they are subtracted here.
        return _cTotal - _numFree;
    }
    public IEnumerable<TValue> Values()
    {
        return _view1 ?? (_view1 = new CharDictionary<TValue>.ValueEnumerable(this));
    }
    public TValue this[char key]
    {
        get
        {
            // A missing key and a stored null both return null; ContainsKey tells the two cases
            // apart.
            int key3 = GetKey(key);
            if (key3 < 0)
            {
                return default(TValue);
            }
            return _values[key3];
        }
        set
        {
            // Unlike Add, assigning through the indexer overwrites an existing key instead of
            // throwing.
            Add(key, value, false);
        }
    }
    public sealed class Enumerator2
    {
        private readonly CharDictionary<TValue> _xx;

        private readonly int _iVersion;

        /// <summary>
        /// This is the cell position, where -1 means either before the first MoveNext or after the
        /// end was reached.
        /// </summary>
        private int _cTotal;

        internal Enumerator2(CharDictionary<TValue> xx)
        {
            _xx = xx;
            _iVersion = xx._iVersion;
            _cTotal = -1;
        }

        public bool MoveNext()
        {
            VerifyState();
            while (++_cTotal < _xx._cTotal)
            {
                if (_xx._linkNext[_cTotal] >= 0)
                {
                    return true;
                }
            }
            // Returning to -1 at the end makes CurrentKey and CurrentValue throw until MoveNext is
            // called again.
            _cTotal = -1;
            return false;
        }

        public void Reset()
        {
            VerifyState();
            _cTotal = -1;
        }

        private void VerifyState()
        {
            if (_iVersion != _xx._iVersion)
            {
                throw new InvalidOperationException(StringTable.cgza(1247038589));
            }
        }

        private void VerifySequence()
        {
            if (_cTotal == -1)
            {
                throw new InvalidOperationException(StringTable.cgza(1247038517));
            }
        }
        public char CurrentKey()
        {
            VerifySequence();
            return _xx._strCaps[_cTotal];
        }
        public TValue CurrentValue()
        {
            VerifySequence();
            return _xx._values[_cTotal];
        }
    }

    //Provides access to all the values of the dictionary.
    private sealed class ValueEnumerable : IEnumerable<TValue>, IEnumerable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CharDictionary<TValue> _xx;

        internal ValueEnumerable(CharDictionary<TValue> xx)
        {
            _xx = xx;
        }
        //Returns an enumerator.
        IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator()
        {
            return new CharDictionary<TValue>.ValueEnumerable.ValueEnumerator(_xx);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new CharDictionary<TValue>.ValueEnumerable.ValueEnumerator(_xx);
        }
        internal sealed class ValueEnumerator : IEnumerator<TValue>, IDisposable, IEnumerator
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly CharDictionary<TValue>.Enumerator2 _xx;

            internal ValueEnumerator(CharDictionary<TValue> xx)
            {
                // Each value enumerator takes its own Enumerator2, which records the dictionary
                // version at the moment it is created.
                _xx = xx.GetEnumerator();
            }

            bool IEnumerator.MoveNext()
            {
                return _xx.MoveNext();
            }

            void IEnumerator.Reset()
            {
                _xx.Reset();
            }

            /// <summary>
            /// There is nothing to release, because the wrapped enumerator holds no resources.
            /// </summary>
            void IDisposable.Dispose()
            {
            }
            //Returns the value of the element in the collection.
            public TValue ReadCurrent()
            {
                return _xx.CurrentValue();
            }

            TValue IEnumerator<TValue>.Current
            {
                get
                {
                    return ReadCurrent();
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return ReadCurrent();
                }
            }
        }
    }
}
