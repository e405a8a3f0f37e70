/// <summary>
/// Implements a non-generic IDictionary that remembers insertion order: a Hashtable answers lookups
/// while an ArrayList records each key once, in the order it was first added. Enumeration, CopyTo
/// and the Keys and Values views walk that list and fetch each value from the table, so they follow
/// insertion order. Each mutating call bumps _version, and each enumerator captures it at creation
/// and throws from MoveNext or Reset once it changes. The views hold only the owner reference, so
/// they reflect later changes.
/// </summary>
internal sealed class OrderedDictionary : System.Collections.IDictionary, System.Collections.ICollection, System.Collections.IEnumerable
{
    /// <summary>
    /// The indexer setter, Add, Remove and Clear increment this even when a call changes nothing,
    /// such as removing an absent key.
    /// </summary>
    private int _version;
    private System.Collections.Hashtable _table = new System.Collections.Hashtable();
    /// <summary>
    /// This list is kept in step with _table: a key enters here only when it is new to the table
    /// and leaves with it, so both always hold the same number of keys.
    /// </summary>
    private System.Collections.ArrayList _keys = new System.Collections.ArrayList();
    /// <summary>
    /// A negative capacity falls back to default-sized collections instead of reaching the
    /// Hashtable constructor, which rejects negatives.
    /// </summary>
    public OrderedDictionary(int capacity)
    {
        if (capacity < 0)
        {
            this._table = new System.Collections.Hashtable();
            this._keys = new System.Collections.ArrayList();
        }
        else
        {
            this._table = new System.Collections.Hashtable(capacity);
            this._keys = new System.Collections.ArrayList(capacity);
        }
        this._version = 0;
    }
    public bool IsReadOnly
    {
        get
        {
            return this._table.IsReadOnly;
        }
    }
    public System.Collections.IDictionaryEnumerator GetEnumerator()
    {
        return new OrderedDictionary.OrderedDictionaryEnumerator(this, OrderedDictionary.OrderedDictionaryEnumerator.EnumeratorMode.Entries);
    }
    /// <summary>
    /// The getter returns null for a missing key, as Hashtable does. The setter checks membership
    /// before writing, so replacing a value keeps the key's first position: setting a, b, then a
    /// again leaves the order a, b.
    /// </summary>
    public object this[object key]
    {
        get
        {
            return this._table[key];
        }
        set
        {
            bool flag = !this._table.Contains(key);
            this._table[key] = value;
            if (flag)
            {
                this._keys.Add(key);
            }
            this._version++;
        }
    }
    /// <summary>
    /// Both removals do nothing for an absent key, and ArrayList.Remove scans the key list
    /// linearly.
    /// </summary>
    public void Remove(object key)
    {
        this._table.Remove(key);
        this._keys.Remove(key);
        this._version++;
    }
    public bool Contains(object key)
    {
        return this._table.Contains(key);
    }
    public void Clear()
    {
        this._table.Clear();
        this._keys.Clear();
        this._version++;
    }
    public System.Collections.ICollection Values
    {
        get
        {
            return new OrderedDictionary.ValueCollection2(this);
        }
    }
    /// <summary>
    /// Hashtable.Add throws on a duplicate or null key before the key list is touched, so the two
    /// collections stay consistent.
    /// </summary>
    public void Add(object key, object value)
    {
        this._table.Add(key, value);
        this._keys.Add(key);
        this._version++;
    }
    public System.Collections.ICollection Keys
    {
        get
        {
            return new OrderedDictionary.KeyCollection2(this);
        }
    }
    public bool IsFixedSize
    {
        get
        {
            return this._table.IsFixedSize;
        }
    }
    public bool IsSynchronized
    {
        get
        {
            return this._table.IsSynchronized;
        }
    }
    /// <summary>
    /// Equals the key list's length, since both collections change together.
    /// </summary>
    public int Count
    {
        get
        {
            return this._table.Count;
        }
    }
    /// <summary>
    /// Writes one DictionaryEntry per key, in insertion order, into consecutive slots from
    /// startIndex.
    /// </summary>
    public void CopyTo(System.Array array, int startIndex)
    {
        int count = this._keys.Count;
        for (int i = 0; i < count; i++)
        {
            System.Collections.DictionaryEntry value = new System.Collections.DictionaryEntry(this._keys[i], this._table[this._keys[i]]);
            array.SetValue(value, startIndex++);
        }
    }
    public object SyncRoot
    {
        get
        {
            return this._table.SyncRoot;
        }
    }
    /// <summary>
    /// Uses Entries mode like the public GetEnumerator, so foreach over the dictionary yields
    /// DictionaryEntry values.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return new OrderedDictionary.OrderedDictionaryEnumerator(this, OrderedDictionary.OrderedDictionaryEnumerator.EnumeratorMode.Entries);
    }
    /// <summary>
    /// CopyKeysTo and CopyValuesTo back CopyTo on the Keys and Values views. Both walk the key
    /// list, so keys and values line up by position.
    /// </summary>
    private void CopyKeysTo(System.Array array, int startIndex)
    {
        int count = this._keys.Count;
        for (int i = 0; i < count; i++)
        {
            array.SetValue(this._keys[i], startIndex++);
        }
    }
    private void CopyValuesTo(System.Array array, int startIndex)
    {
        int count = this._keys.Count;
        for (int i = 0; i < count; i++)
        {
            array.SetValue(this._table[this._keys[i]], startIndex++);
        }
    }
    /// <summary>
    /// Reads the owner's live key list on every call rather than a snapshot.
    /// </summary>
    private sealed class KeyCollection2 : System.Collections.ICollection, System.Collections.IEnumerable
    {
        private OrderedDictionary _owner;
        internal KeyCollection2(OrderedDictionary outer)
        {
            this._owner = outer;
        }
        public override string ToString()
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append('[');
            System.Collections.ArrayList arrayList = this._owner._keys;
            for (int i = 0; i < arrayList.Count; i++)
            {
                if (i > 0)
                {
                    // A decoded separator goes between keys, and none goes before the first.
                    stringBuilder.Append(StringDecoder.DecodeString(312690111));
                }
                stringBuilder.Append(arrayList[i]);
            }

            stringBuilder.Append(']');
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Two key views are equal when their owners hold the same keys in the same order, each
        /// pair matching by reference or Equals; the same keys in another order compare unequal.
        /// Keys are never null, since the Hashtable forbids them, so Equals can be called on each.
        /// </summary>
        public override bool Equals(object o)
        {
            OrderedDictionary.KeyCollection2 other;
            if ((other = (o as OrderedDictionary.KeyCollection2)) != null)
            {
                if (this.Count == 0 && other.Count == 0)
                {
                    return true;
                }
                if (this.Count == other.Count)
                {
                    for (int i = 0; i < this.Count; i++)
                    {
                        if (!(this._owner._keys[i] == other._owner._keys[i] || this._owner._keys[i].Equals(other._owner._keys[i])))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Hashes by the contents of the owner's key list, in order, to agree with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            System.Collections.ArrayList keys = this._owner._keys;
            int hash = 17;
            for (int i = 0; i < keys.Count; i++)
            {
                hash = unchecked(hash * 31 + keys[i].GetHashCode());
            }
            return hash;
        }

        public bool IsSynchronized
        {
            get
            {
                return this._owner.IsSynchronized;
            }
        }

        public int Count
        {
            get
            {
                return this._owner.Count;
            }
        }

        public void CopyTo(System.Array array, int startIndex)
        {
            this._owner.CopyKeysTo(array, startIndex);
        }

        public object SyncRoot
        {
            get
            {
                return this._owner.SyncRoot;
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new OrderedDictionary.OrderedDictionaryEnumerator(this._owner, OrderedDictionary.OrderedDictionaryEnumerator.EnumeratorMode.Keys);
        }
    }

    /// <summary>
    /// Like the key view, this reads values through the owner on demand, in key-list order.
    /// </summary>
    private sealed class ValueCollection2 : System.Collections.ICollection, System.Collections.IEnumerable
    {
        private OrderedDictionary _owner;
        internal ValueCollection2(OrderedDictionary outer)
        {
            this._owner = outer;
        }
        public override string ToString()
        {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append('[');
            System.Collections.IEnumerator enumerator = new OrderedDictionary.OrderedDictionaryEnumerator(this._owner, OrderedDictionary.OrderedDictionaryEnumerator.EnumeratorMode.Values);
            if (enumerator.MoveNext())
            {
                // Null values print as a decoded placeholder string instead of being appended as
                // null.
                stringBuilder.Append((enumerator.Current == null) ? StringDecoder.DecodeString(312692139) : enumerator.Current);
                while (enumerator.MoveNext())
                {
                    stringBuilder.Append(StringDecoder.DecodeString(312690111));
                    stringBuilder.Append((enumerator.Current == null) ? StringDecoder.DecodeString(312692139) : enumerator.Current);
                }
            }

            stringBuilder.Append(']');
            return stringBuilder.ToString();
        }

        public bool IsSynchronized
        {
            get
            {
                return this._owner.IsSynchronized;
            }
        }

        public int Count
        {
            get
            {
                return this._owner.Count;
            }
        }

        public void CopyTo(System.Array array, int startIndex)
        {
            this._owner.CopyValuesTo(array, startIndex);
        }

        public object SyncRoot
        {
            get
            {
                return this._owner.SyncRoot;
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new OrderedDictionary.OrderedDictionaryEnumerator(this._owner, OrderedDictionary.OrderedDictionaryEnumerator.EnumeratorMode.Values);
        }
    }

    /// <summary>
    /// Shares the owner's key list by reference and records its version at creation, so a later
    /// mutation makes MoveNext and Reset throw.
    /// </summary>
    private sealed class OrderedDictionaryEnumerator : System.Collections.IDictionaryEnumerator, System.Collections.IEnumerator
    {
        private OrderedDictionary _owner;
        private System.Collections.ArrayList _keys;
        private OrderedDictionary.OrderedDictionaryEnumerator.EnumeratorMode _mode;
        private int _index;
        private int _version;
        private object _currentKey;
        private object _currentValue;
        internal OrderedDictionaryEnumerator()
        {
            this._index = 0;
            this._currentKey = null;
            this._currentValue = null;
        }
        internal OrderedDictionaryEnumerator(OrderedDictionary outer, OrderedDictionary.OrderedDictionaryEnumerator.EnumeratorMode type)
        {
            this._owner = outer;
            this._mode = type;
            this._version = outer._version;
            this._keys = outer._keys;
            this._index = 0;
            this._currentKey = null;
            this._currentValue = null;
        }
        public object Key
        {
            get
            {
                // A null current key marks both the position before the first MoveNext and the
                // position after the end. The table forbids null keys, so this marker never
                // collides with a real key.
                if (this._currentKey == null)
                {
                    throw new System.InvalidOperationException(StringDecoder.DecodeString(312692144));
                }
                return this._currentKey;
            }
        }
        public object Value
        {
            get
            {
                // The check is on the key, not the value, so a null value is still returned
                // normally.
                if (this._currentKey == null)
                {
                    throw new System.InvalidOperationException(StringDecoder.DecodeString(312692144));
                }
                return this._currentValue;
            }
        }
        public System.Collections.DictionaryEntry Entry
        {
            get
            {
                if (this._currentKey == null)
                {
                    throw new System.InvalidOperationException(StringDecoder.DecodeString(312692144));
                }
                return new System.Collections.DictionaryEntry(this._currentKey, this._currentValue);
            }
        }

        public void Reset()
        {
            // Refuses to rewind after a mutation instead of restarting over changed data.
            if (this._version != this._owner._version)
            {
                throw new System.InvalidOperationException(StringDecoder.DecodeString(312691982));
            }
            this._index = 0;
            this._currentKey = null;
            this._currentValue = null;
        }
        public object Current
        {
            get
            {
                if (this._currentKey == null)
                {
                    throw new System.InvalidOperationException(StringDecoder.DecodeString(312692144));
                }
                // Keys and Values modes return the bare item, while Entries mode returns a new
                // DictionaryEntry on each read.
                if (this._mode == OrderedDictionary.OrderedDictionaryEnumerator.EnumeratorMode.Keys)
                {
                    return this._currentKey;
                }
                if (this._mode == OrderedDictionary.OrderedDictionaryEnumerator.EnumeratorMode.Values)
                {
                    return this._currentValue;
                }
                return new System.Collections.DictionaryEntry(this._currentKey, this._currentValue);
            }
        }

        public bool MoveNext()
        {
            if (this._version != this._owner._version)
            {
                throw new System.InvalidOperationException(StringDecoder.DecodeString(312691982));
            }
            // Each step reads the next key from the shared list and its value through the owner's
            // indexer. At the end the key is cleared, so Current, Key, Value and Entry throw.
            if (this._index < this._keys.Count)
            {
                this._currentKey = this._keys[this._index];
                this._currentValue = this._owner[this._currentKey];
                this._index++;
                return true;
            }
            this._currentKey = null;
            return false;
        }
        internal enum EnumeratorMode
        {
            Keys = 0,
            Values = 1,
            Entries = 2
        }
    }
}
