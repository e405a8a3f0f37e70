using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// Represents weakly referred dictionary that resolve objects lazely
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class WeakValueDictionary<TKey, TValue> : IDictionary<TKey, TValue> where TValue : class
{
    /// <summary>
    /// Dictionary for lazely resolvables
    /// </summary>
    private readonly IDictionary<TKey, WeakReference> _storage = SynchronizedDictionary<TKey, WeakReference>.CreateConcurrentDictionary();

    /// <summary>
    /// Dead entries are written with a null value, because Target is read at serialization time.
    /// </summary>
    [JsonProperty]
    public KeyValuePair<TKey, object>[] SerializableCollection
    {
        get
        {
            var result = new List<KeyValuePair<TKey, object>>(this._storage.Count);

            foreach (var item in this._storage)
            {
                result.Add(new KeyValuePair<TKey, object>(item.Key, item.Value.Target));
            }

            return result.ToArray();
        }
        set
        {
            this.LoadFromSerializableCollection(value);
        }
    }

    #region Implement IDictionary<TKey,TValue>

    /// <summary>
    /// Value by key
    /// </summary>
    /// <param name="key">Key</param>
    /// <returns>TValue</returns>
    public TValue this[TKey key]
    {
        get
        {
            // A collected value reads as null instead of throwing, and the dead entry stays in
            // storage.
            return this._storage[key].Target as TValue;
        }
        set
        {
            // Unlike Add, the setter accepts null, and that entry then looks exactly like a
            // collected one.
            this._storage[key] = new WeakReference(value);
        }
    }

    /// <summary>
    /// Gets count of elements
    /// </summary>
    public int Count
    {
        get
        {
            return this._storage.Count;
        }
    }

    /// <summary>
    /// Gets value showing if this instance is read only
    /// </summary>
    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Gets a collection containing the keys in the TValueary.
    /// </summary>
    public ICollection<TKey> Keys
    {
        get
        {
            return this._storage.Keys;
        }
    }

    /// <summary>
    /// Gets a collection containing the values in the TValueary
    /// </summary>
    public ICollection<TValue> Values
    {
        get
        {
            // The values are read live from storage, so collected entries show up as null and are
            // counted in Count.
            return new WeakValueCollection(this._storage.Values);
        }
    }

    /// <summary>
    /// Gets enumerator
    /// </summary>
    /// <returns></returns>
    public System.Collections.Generic.IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        // Collected or null references give a pair with a null value rather than being skipped.
        return this._storage.Select(pair => new KeyValuePair<TKey, TValue>(
            pair.Key,
            (pair.Value == null ? null : pair.Value.Target) as TValue)).GetEnumerator();
    }

    /// <summary>
    /// Gets enumerator
    /// </summary>
    /// <returns></returns>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Adds value to collection
    /// </summary>
    /// <param name="item">Item</param>
    public void Add(KeyValuePair<TKey, TValue> item)
    {
        if (item.Value == null)
        {
            // A null value would be indistinguishable from a collected one, and TryGetValue would
            // drop it.
            throw new ArgumentNullException(nameof(TValue));
        }

        this._storage.Add(item.Key, new WeakReference(item.Value));
    }

    /// <summary>
    /// Clears this instance
    /// </summary>
    public void Clear()
    {
        this._storage.Clear();
    }

    /// <summary>
    /// Checks if collection contains value
    /// </summary>
    /// <param name="item">Item</param>
    /// <returns>Value existance</returns>
    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
        WeakReference value;

        if (this._storage.TryGetValue(item.Key, out value))
        {
            // This compares by reference, not Equals, so an item with a null value matches a dead
            // entry.
            return (value.Target == (object)item.Value);
        }

        return false;
    }

    /// <summary>
    /// Copies to array starting from specified index
    /// </summary>
    /// <param name="array">Array</param>
    /// <param name="arrayIndex">Array start index</param>
    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
        KeyValuePair<TKey, TValue> value = default(KeyValuePair<TKey, TValue>);

        // Count includes dead entries, and each of them is copied as a pair with a null value.
        if (array.Length - arrayIndex < Count)
        {
            throw new ArgumentOutOfRangeException(nameof(array), "Insufficient room");
        }

        foreach (KeyValuePair<TKey, TValue> target in this)
        {
            value = target;
            array[arrayIndex++] = value;
        }
    }

    /// <summary>
    /// Removes item
    /// </summary>
    /// <param name="item">Item</param>
    /// <returns>Value showing if item was removed from this instance</returns>
    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        // The key is removed only while it still maps to this same instance.
        return (this.Contains(item) && this._storage.Remove(item.Key));
    }

    /// <summary>
    /// Checks if this instance contains item by key
    /// </summary>
    /// <param name="key">Key</param>
    /// <returns>Value showing if item was found by key</returns>
    public bool ContainsKey(TKey key)
    {
        return this._storage.ContainsKey(key);
    }

    /// <summary>
    /// Adds item
    /// </summary>
    /// <param name="key">Key</param>
    /// <param name="value">Value</param>
    public void Add(TKey key, TValue value)
    {
        if (value == null)
        {
            throw new ArgumentNullException();
        }

        this._storage.Add(key, new WeakReference(value));
    }

    /// <summary>
    /// Removes item by key
    /// </summary>
    /// <param name="key">Key</param>
    /// <returns>Value showing if item was removed by key</returns>
    public bool Remove(TKey key)
    {
        return this._storage.Remove(key);
    }

    /// <summary>
    /// Tries to get value by key
    /// </summary>
    /// <param name="key">Key</param>
    /// <param name="value">Value</param>
    /// <returns>Value showing if value was found by key</returns>
    public bool TryGetValue(TKey key, out TValue value)
    {
        WeakReference weakRef;

        if (this._storage.TryGetValue(key, out weakRef))
        {
            value = weakRef.Target as TValue;
            // Dead entries are pruned lazily here, so a lookup can shrink Count.
            if (value == null)
                this._storage.Remove(new KeyValuePair<TKey, WeakReference>(key, weakRef));
            return value != null;
        }

        value = null;

        return false;
    }

    /// <summary>
    /// Counts the entries whose values are still alive and optionally removes the dead ones.
    /// </summary>
    /// <param name="cleanDeadInstances">Clean dead instances</param>
    public int CountAliveEntries(bool cleanDeadInstances)
    {
        var storageCount = 0;

        List<TKey> obsoleteKeys = null;

        // DO NOT use LINQ here because of crash on iPhone iOS devices.
        // LINQ required to be compiled AOT for dynamically converted API.
        try
        {
            // Dead keys are collected first and removed after enumeration, so storage is not
            // changed mid-iteration.
            foreach (var star in this._storage)
            {
                if (star.Value.Target != null)
                {
                    ++storageCount;
                    continue;
                }
                if (obsoleteKeys == null)
                {
                    obsoleteKeys = new List<TKey>();
                }
                obsoleteKeys.Add(star.Key);
            }
        }
        catch (Exception)
        {
            // On failure, the result falls back to Count, which includes dead entries. Keys
            // gathered before the failure are still removed when cleanup is requested.
            storageCount = Count;
        }

        if (obsoleteKeys != null && cleanDeadInstances)
        {
            foreach (var key in obsoleteKeys)
            {
                this._storage.Remove(key);
            }
        }

        return storageCount;
    }

    /// <summary>
    /// Resolves instances from stored serialized collection.
    /// </summary>
    /// <param name="loadedCollection">The deserialized key/value collection with unresolved object values.</param>
    private void LoadFromSerializableCollection(KeyValuePair<TKey, object>[] loadedCollection)
    {
        // Any existing entries are discarded first. A duplicate key in the loaded array throws
        // from Add, and null values are accepted.
        this._storage.Clear();

        foreach (var item in loadedCollection)
        {
            this._storage.Add(item.Key, new WeakReference(item.Value));
        }
    }

    #endregion

    #region Implement nested class WeakValueCollection

    /// <summary>
    /// Represents weak collection
    /// </summary>
    private sealed class WeakValueCollection : ICollection<TValue>
    {
        /// <summary>
        /// Collection
        /// </summary>
        private readonly ICollection<WeakReference> m_collection;

        /// <summary>
        /// WeakValueCollection
        /// </summary>
        /// <param name="collection">Collection</param>
        public WeakValueCollection(ICollection<WeakReference> collection)
        {
            m_collection = collection;
        }

        /// <summary>
        /// Gets count of elements
        /// </summary>
        public int Count
        {
            get
            {
                return this.m_collection.Count;
            }
        }

        /// <summary>
        /// Gets value showing if this instance is read only
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return this.m_collection.IsReadOnly;
            }
        }

        /// <summary>
        /// Gets enumerator
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.IEnumerator<TValue> GetEnumerator()
        {
            foreach (WeakReference reference in this.m_collection)
            {
                // A null reference yields null, matching how collected targets appear.
                yield return (reference == null ? null : reference.Target) as TValue;
            }
        }

        /// <summary>
        /// Gets enumerator
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Adds value to collection
        /// </summary>
        /// <param name="item">Item</param>
        public void Add(TValue item)
        {
            this.m_collection.Add(new WeakReference(item));
        }

        /// <summary>
        /// Clears this instance
        /// </summary>
        public void Clear()
        {
            this.m_collection.Clear();
        }

        /// <summary>
        /// Checks if collection contains value
        /// </summary>
        /// <param name="item">Item</param>
        /// <returns>Value existance</returns>
        public bool Contains(TValue item)
        {
            foreach (WeakReference reference in this.m_collection)
            {
                if (reference != null && EqualityComparer<TValue>.Default.Equals(reference.Target as TValue, item))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Copies to array starting from specified index
        /// </summary>
        /// <param name="array">Array</param>
        /// <param name="arrayIndex">Array start index</param>
        public void CopyTo(TValue[] array, int arrayIndex)
        {
            TValue value = null;

            // Count is captured before enumeration, and copying stops once that many items are
            // written, even if more are enumerated.
            int count = this.Count;

            if (array.Length - arrayIndex < count)
            {
                throw new ArgumentOutOfRangeException(nameof(array), "Insufficient room");
            }

            int endIndex = arrayIndex + count;

            foreach (TValue target in this)
            {
                value = target;
                array[arrayIndex++] = value;

                if (arrayIndex >= endIndex)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Removes item
        /// </summary>
        /// <param name="item">Item</param>
        /// <returns>Value showing if item was removed</returns>
        public bool Remove(TValue item)
        {
            foreach (WeakReference reference in this.m_collection)
            {
                if (reference != null && EqualityComparer<TValue>.Default.Equals(reference.Target as TValue, item))
                {
                    return this.m_collection.Remove(reference);
                }
            }

            return false;
        }
    }

    #endregion
}
