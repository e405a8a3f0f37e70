/*
 * Dictionary whose values are held only through WeakReference, so a value can be collected while
 * its key stays stored. Count, TryGetValue and the indexer getter treat a collected target as
 * absent. Keys, ContainsKey and Remove(key) still see every stored key until PurgeDeadEntries
 * drops the dead ones. Values is a WeakValueCollection view over the same stored references. Each
 * write path on the dictionary itself refuses a null value.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class WeakValueDictionary<TKey, TValue> : IDictionary<TKey, TValue>, ICollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>, IEnumerable where TValue : class {
    /// <summary>
    /// Maps each key to a WeakReference to its value; nothing here keeps the values alive.
    /// </summary>
    private readonly IDictionary<TKey, System.WeakReference> entries = new LockedDictionary<TKey, System.WeakReference>();
    private static Mapper<KeyValuePair<TKey, TValue>, bool> liveEntryFilter;
    private static Mapper<KeyValuePair<TKey, System.WeakReference>, KeyValuePair<TKey, TValue>> entrySelector;
    public WeakValueDictionary() {
    }

    public int Count {
        get {
            var liveCount = 0;
            // Walks every entry and counts only live targets, so the cost is linear and the result
            // can be smaller than Keys.Count.
            foreach (var item in entries.Values) {
                if (item.Target != null) {
                    liveCount++;
                }
            }

            return liveCount;
        }
    }

    public bool IsReadOnly {
        get { return false; }
    }

    public ICollection<TKey> Keys {
        get { return entries.Keys; }
    }

    public ICollection<TValue> Values {
        get { return new WeakValueCollection(entries.Values); }
    }

    public TValue this[TKey key] {
        get {
            // A key whose value has been collected throws KeyNotFoundException, as if it were
            // absent.
            if (entries[key].Target is not TValue result) {
                throw new System.Collections.Generic.KeyNotFoundException();
            }

            return result;
        }
        set {
            if (value == null) {
                throw new System.ArgumentNullException();
            }

            // Setting replaces the stored reference with a new one.
            entries[key] = new System.WeakReference(value);
        }
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }

    public void Add(KeyValuePair<TKey, TValue> item) {
        if (item.Value == null) {
            throw new System.ArgumentNullException();
        }

        entries.Add(item.Key, new System.WeakReference(item.Value));
    }

    public void Clear() {
        entries.Clear();
    }

    public bool Contains(KeyValuePair<TKey, TValue> item) {
        // Compares the target by reference, so an equal but distinct value does not match.
        return entries.ContainsKey(item.Key) && entries[item.Key].Target == item.Value;
    }

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) {
        // Space is checked against the live Count.
        if (array.Length - arrayIndex < Count) {
            throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109676398));
        }

        foreach (var item in this) {
            array[arrayIndex++] = item;
        }
    }

    public bool Remove(KeyValuePair<TKey, TValue> item) {
        // Removes the key only if it still maps to that very object.
        return Contains(item) && entries.Remove(item.Key);
    }

    public bool ContainsKey(TKey key) {
        return entries.ContainsKey(key);
    }

    public void Add(TKey key, TValue value) {
        if (value == null) {
            throw new System.ArgumentNullException();
        }

        entries.Add(key, new System.WeakReference(value));
    }

    public bool Remove(TKey key) {
        // Removes the key whether or not its value is still alive.
        return entries.Remove(key);
    }

    public bool TryGetValue(TKey key, out TValue value) {
        if (entries.TryGetValue(key, out var result)) {
            // A key whose target was collected returns false with value null.
            value = result.Target as TValue;
            return value != null;
        }

        value = null;
        return false;
    }

    public void PurgeDeadEntries() {
        // Dead keys are gathered first and removed afterwards, so entries is not modified while it
        // is being enumerated.
        var enumerable = new List<TKey>();
        foreach (var item in entries) {
            if (item.Value.Target == null) {
                enumerable.Add(item.Key);
            }
        }

        foreach (var item2 in enumerable) {
            entries.Remove(item2);
        }
    }

    private static bool IsLive(KeyValuePair<TKey, TValue> entry) {
        return entry.Value != null;
    }

    private static KeyValuePair<TKey, TValue> ToEntry(KeyValuePair<TKey, System.WeakReference> entry) {
        // A collected target becomes a pair with a null value.
        return new KeyValuePair<TKey, TValue>(entry.Key, entry.Value.Target as TValue);
    }

    private sealed partial class WeakValueCollection : ICollection<TValue>, IEnumerable<TValue>, IEnumerable {
        /// <summary>
        /// This is the collection passed in (entries.Values for the dictionary's Values), so writes
        /// go straight to it. Whether they succeed depends on that collection, which IsReadOnly
        /// reports.
        /// </summary>
        private readonly ICollection<System.WeakReference> references;
        private static Mapper<TValue, bool> liveValueFilter;
        private static Mapper<System.WeakReference, TValue> targetSelector;
        public WeakValueCollection(ICollection<System.WeakReference> references) {
            this.references = references;
        }

        public int Count {
            get {
                var liveCount = 0;
                foreach (var item in references) {
                    if (item.Target != null) {
                        liveCount++;
                    }
                }

                return liveCount;
            }
        }

        public bool IsReadOnly {
            get { return references.IsReadOnly; }
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        public void Add(TValue item) {
            // Wraps any item, including null, in a new WeakReference.
            references.Add(new System.WeakReference(item));
        }

        public void Clear() {
            references.Clear();
        }

        public bool Contains(TValue item) {
            foreach (var reference in references) {
                // A null item never matches, not even a reference whose target has been collected.
                if (item != null && reference.Target == item) {
                    return true;
                }
            }

            return false;
        }

        public void CopyTo(TValue[] array, int arrayIndex) {
            // Like the dictionary's CopyTo, space is checked against the live Count.
            if (array.Length - arrayIndex < Count) {
                throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109676398));
            }

            foreach (var item in this) {
                array[arrayIndex++] = item;
            }
        }

        public bool Remove(TValue item) {
            // Removes the stored reference whose target is the item, compared by reference.
            foreach (var reference in references) {
                if (item != null && reference.Target == item) {
                    return references.Remove(reference);
                }
            }

            return false;
        }

        private static bool IsNotNull(TValue value) {
            return value != null;
        }

        private static TValue GetTarget(System.WeakReference reference) {
            // Returns null once the reference's target has been collected.
            return reference.Target as TValue;
        }
    }
}
