/*
 * Non-generic dictionary that remembers insertion order: a Hashtable holds the pairs, and an
 * ArrayList holds the keys in the order they were first added. Every mutating call updates both
 * stores and increments stamp. Each enumerator records stamp when it is created and throws if the
 * value has changed by its next MoveNext or Reset. Enumeration, CopyTo and the Keys and Values
 * views walk the ArrayList and look each value up in the Hashtable. The Keys and Values properties
 * return new live views rather than snapshots.
 */
using System;
using System.Collections;

using Debug = System.Diagnostics.Debug;

internal sealed class OrderedDictionary : IDictionary
{
    /// <summary>
    /// Live view of the keys; Count and contents reflect the owning dictionary at the moment of
    /// each call.
    /// </summary>
    private sealed class KeyCollection : ICollection
    {
        internal KeyCollection()
        {
        }

        internal KeyCollection(OrderedDictionary container)
        {
            this.container = container;
        }

        public override string ToString()
        {
            var dataBuilder = new System.Text.StringBuilder();

            dataBuilder.Append('[');

            ArrayList ordering = container.ordering;

            // Keys are written in insertion order inside brackets, with a string-table separator
            // between them and none after the last.
            for (int i = 0; i < ordering.Count; i++)
            {
                if (i > 0)
                {
                    dataBuilder.Append(StringTable.GetString(1522931808));
                }

                dataBuilder.Append(ordering[i]);
            }

            dataBuilder.Append(']');

            return dataBuilder.ToString();
        }

        /// <summary>
        /// Two key views are equal when they hold equal keys in the same order, compared first by
        /// reference and then with Equals; two empty views are equal even over different
        /// dictionaries.
        /// </summary>
        public override bool Equals(object value)
        {
            KeyCollection secondKeyCollection = value as KeyCollection;

            if (secondKeyCollection != null)
            {
                if ((Count == 0) && (secondKeyCollection.Count == 0))
                {
                    return true;
                }

                // below, we perform "x = y" or "x.Equals(y)" because of instance different
                if (Count == secondKeyCollection.Count)
                {
                    for (int i = 0; i < Count; i++)
                    {
                        if (!((container.ordering[i] == secondKeyCollection.container.ordering[i])
                         || (container.ordering[i].Equals(secondKeyCollection.container.ordering[i]))))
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
        /// Order-dependent hash, h = h * 31 + keyHash, consistent with Equals: keys a,b and b,a
        /// usually hash differently, and an empty view hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;

            for (int i = 0; i < container.ordering.Count; i++)
            {
                hash = unchecked((hash * 31) + container.ordering[i].GetHashCode());
            }

            return hash;
        }

        public bool IsSynchronized
        {
            get
            {
                return container.IsSynchronized;
            }
        }

        public int Count
        {
            get
            {
                return container.Count;
            }
        }

        public void CopyTo(Array keyList, int index)
        {
            container.CopyKeysToKeyList(keyList, index);
        }

        public object SyncRoot
        {
            get
            {
                return container.SyncRoot;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new OrderedEnumerator(container, OrderedEnumerator.EnumerationMode.Keys);
        }

        private OrderedDictionary container;
    }

    /// <summary>
    /// A null key marks that the enumerator sits before the first element or past the last; this is
    /// unambiguous because Hashtable rejects null keys.
    /// </summary>
    private sealed class OrderedEnumerator : IDictionaryEnumerator
    {
        internal enum EnumerationMode
        {
            Keys,
            Values,
            KeyValuePairs
        }

        internal OrderedEnumerator()
        {
            index = 0;
            key = null;
            value = null;
        }

        internal OrderedEnumerator(OrderedDictionary container, EnumerationMode enumeratorType)
        {
            this.container = container;

            this.enumeratorType = enumeratorType;

            // Captures stamp and the key list reference; any later Add, Remove, Clear or indexer
            // set makes MoveNext and Reset throw.
            containerStamp = container.stamp;
            orderingObject = container.ordering;

            index = 0;
            key = null;
            value = null;
        }

        public object Key
        {
            get
            {
                if (key == null)
                {
                    throw new InvalidOperationException(StringTable.GetString(1522930154));
                }

                return key;
            }
        }

        public object Value
        {
            get
            {
                if (key == null)
                {
                    throw new InvalidOperationException(StringTable.GetString(1522930154));
                }

                return this.value;
            }
        }

        public DictionaryEntry Entry
        {
            get
            {
                if (key == null)
                {
                    throw new InvalidOperationException(StringTable.GetString(1522930154));
                }

                return new DictionaryEntry(key, value);
            }
        }

        public void Reset()
        {
            if (containerStamp != container.stamp)
            {
                throw new InvalidOperationException(StringTable.GetString(1522930068));
            }

            index = 0;
            key = null;
            value = null;
        }

        /// <summary>
        /// Returns the key, the value or a new DictionaryEntry according to the mode chosen at
        /// construction; it does not check stamp, so after a change it still returns the last
        /// element read.
        /// </summary>
        public object Current
        {
            get
            {
                if (key == null)
                {
                    throw new InvalidOperationException(StringTable.GetString(1522930154));
                }

                if (enumeratorType == EnumerationMode.Keys)
                {
                    return key;
                }
                if (enumeratorType == EnumerationMode.Values)
                {
                    return value;
                }

                return new DictionaryEntry(key, value);
            }
        }

        /// <summary>
        /// Values are looked up when the enumerator moves, not when it is created; after the last
        /// key, key becomes null, so Current throws until Reset.
        /// </summary>
        public bool MoveNext()
        {
            if (containerStamp != container.stamp)
            {
                throw new InvalidOperationException(StringTable.GetString(1522930068));
            }

            if (index < orderingObject.Count)
            {
                key = orderingObject[index];
                value = container[key];
                index++;
                return true;
            }

            key = null;
            return false;
        }

        private OrderedDictionary container;

        private ArrayList orderingObject;

        private EnumerationMode enumeratorType;

        private int index;

        private int containerStamp;

        private object key;

        private object value;
    }

    /// <summary>
    /// Live view of the values in key insertion order; in ToString, null values print as a
    /// string-table placeholder.
    /// </summary>
    private sealed class ValueCollection2 : ICollection
    {
        internal ValueCollection2()
        {
        }

        internal ValueCollection2(OrderedDictionary container)
        {
            this.container = container;
        }

        public override string ToString()
        {
            var dataBuilder = new System.Text.StringBuilder();

            dataBuilder.Append('[');

            IEnumerator enumeratorTreads = new OrderedEnumerator(container, OrderedEnumerator.EnumerationMode.Values);

            if (enumeratorTreads.MoveNext())
            {
                dataBuilder.Append(enumeratorTreads.Current == null ? StringTable.GetString(1522930163) : enumeratorTreads.Current);

                while (enumeratorTreads.MoveNext())
                {
                    dataBuilder.Append(StringTable.GetString(1522931808));
                    dataBuilder.Append(enumeratorTreads.Current == null ? StringTable.GetString(1522930163) : enumeratorTreads.Current);
                }
            }

            dataBuilder.Append(']');

            return dataBuilder.ToString();
        }

        public bool IsSynchronized
        {
            get
            {
                return container.IsSynchronized;
            }
        }

        public int Count
        {
            get
            {
                return container.Count;
            }
        }

        public void CopyTo(Array valueList, int index)
        {
            container.CopyValuesToValueList(valueList, index);
        }

        public object SyncRoot
        {
            get
            {
                return container.SyncRoot;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new OrderedEnumerator(container, OrderedEnumerator.EnumerationMode.Values);
        }

        private OrderedDictionary container;
    }

    /// <summary>
    /// Hashtable.Add throws on a duplicate key before the key list changes, which keeps the two
    /// stores in step.
    /// </summary>
    public void Add(object key, object value)
    {
        table.Add(key, value);
        ordering.Add(key);

        stamp++;
    }

    /// <summary>
    /// ArrayList.Remove scans linearly with Equals; removing an absent key changes nothing but
    /// still bumps stamp, which invalidates open enumerators.
    /// </summary>
    public void Remove(object key)
    {
        table.Remove(key);
        ordering.Remove(key);

        stamp++;
    }

    public bool Contains(object key)
    {
        return table.Contains(key);
    }

    public void Clear()
    {
        table.Clear();
        ordering.Clear();

        stamp++;
    }

    public IDictionaryEnumerator GetEnumerator()
    {
        return new OrderedEnumerator(this, OrderedEnumerator.EnumerationMode.KeyValuePairs);
    }

    public bool IsReadOnly
    {
        get
        {
            return table.IsReadOnly;
        }
    }

    /// <summary>
    /// Getting an absent key returns null, as Hashtable does.
    /// </summary>
    public object this[object key]
    {
        get
        {
            return table[key];
        }

        set
        {
            // True when the key is new, and only then is it appended, so overwriting a value keeps
            // the key's original position; stamp is bumped either way.
            bool previousKeyFound = !table.Contains(key);

            table[key] = value;

            if (previousKeyFound)
            {
                ordering.Add(key);
            }

            stamp++;
        }
    }

    public ICollection Keys
    {
        get
        {
            return new KeyCollection(this);
        }
    }

    public bool IsFixedSize
    {
        get
        {
            return table.IsFixedSize;
        }
    }

    public ICollection Values
    {
        get
        {
            return new ValueCollection2(this);
        }
    }

    /// <summary>
    /// Writes one DictionaryEntry per key in insertion order, starting at index; the target needs
    /// Count free slots from there, or Array.SetValue throws.
    /// </summary>
    public void CopyTo(Array list, int index)
    {
        int count = ordering.Count;

        for (int i = 0; i < count; i++)
        {
            DictionaryEntry entry = new DictionaryEntry(ordering[i], table[ordering[i]]);

            list.SetValue(entry, index++);
        }
    }

    public object SyncRoot
    {
        get
        {
            return table.SyncRoot;
        }
    }

    public bool IsSynchronized
    {
        get
        {
            return table.IsSynchronized;
        }
    }

    /// <summary>
    /// Taken from the Hashtable; the key list holds the same number of keys as long as every change
    /// goes through these members.
    /// </summary>
    public int Count
    {
        get
        {
            return table.Count;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return new OrderedEnumerator(this, OrderedEnumerator.EnumerationMode.KeyValuePairs);
    }

    /// <summary>
    /// -1 selects default capacities in the constructor below.
    /// </summary>
    public OrderedDictionary()
        : this(-1)
    {
    }

    /// <summary>
    /// Negative sizes mean default capacities; zero or more presizes both stores, e.g. 100 reserves
    /// room for 100 entries.
    /// </summary>
    public OrderedDictionary(int size)
    {
        if (size < 0)
        {
            table = new Hashtable();
            ordering = new ArrayList();
        }
        else
        {
            table = new Hashtable(size);
            ordering = new ArrayList(size);
        }

        stamp = 0;
    }

    /// <summary>
    /// These initializers run before each constructor body, which then assigns new objects to both
    /// fields.
    /// </summary>
    private Hashtable table = new Hashtable();
    private ArrayList ordering = new ArrayList();
    // STAMP for checking dirty state
    private int stamp;

    /// <summary>
    /// Backs KeyCollection.CopyTo; copies keys only, in insertion order, from index onward.
    /// </summary>
    private void CopyKeysToKeyList(Array list, int index)
    {
        int count = ordering.Count;

        for (int i = 0; i < count; i++)
        {
            list.SetValue(ordering[i], index++);
        }
    }

    /// <summary>
    /// Backs ValueCollection2.CopyTo; copies values in key insertion order, from index onward.
    /// </summary>
    private void CopyValuesToValueList(Array list, int index)
    {
        int count = ordering.Count;

        for (int i = 0; i < count; i++)
        {
            list.SetValue(table[ordering[i]], index++);
        }
    }
}
