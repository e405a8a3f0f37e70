/*
 * Maps keys to values held only through WeakReference, inside a dictionary from
 * SynchronizedDictionary.CreateConcurrentDictionary, so a value can be collected while its key
 * stays. The indexer, enumerator, Values and Snapshot report such a value as null. TryGetValue
 * reports it missing and removes the entry. Count, Keys and ContainsKey still include dead entries
 * until TryGetValue, Remove or PurgeDeadEntries drops them. Setting Snapshot rebuilds the map from
 * an array of keys and objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[ArrayLayout((ClassKind)1)]
internal sealed class WeakValueDictionary<TKey, TValue> : IDictionary<TKey, TValue>, ICollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>, IEnumerable where TValue : class
{
    private readonly IDictionary<TKey, WeakReference> entries = SynchronizedDictionary<TKey, WeakReference>.CreateConcurrentDictionary();

    public WeakValueDictionary()
    {
    }

    public TValue this[TKey key]
    {
        get
        {
            return entries[key].Target as TValue;
        }
        set
        {
            // Unlike both Add overloads, a null value is stored here as a reference with no
            // target.
            entries[key] = new WeakReference(value);
        }
    }

    public int Count => entries.Count;

    public bool IsReadOnly => false;

    public ICollection<TKey> Keys => entries.Keys;

    public ICollection<TValue> Values => new WeakValueCollection(entries.Values);

    [Length]
    public KeyValuePair<TKey, object>[] Snapshot
    {
        get
        {
            List<KeyValuePair<TKey, object>> array = new List<KeyValuePair<TKey, object>>(entries.Count);
            foreach (KeyValuePair<TKey, WeakReference> item in entries)
            {
                // Each target is read once into the array, so values alive now stay reachable
                // through the snapshot, and dead ones appear as null.
                array.Add(new KeyValuePair<TKey, object>(item.Key, item.Value.Target));
            }
            return array.ToArray();
        }
        set
        {
            RestoreSnapshot(value);
        }
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        return Enumerable.d<KeyValuePair<TKey, WeakReference>>(entries).B<KeyValuePair<TKey, TValue>>((KeyValuePair<TKey, WeakReference> entry) =>
            new KeyValuePair<TKey, TValue>(entry.Key, entry.Value?.Target as TValue))
            .GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(KeyValuePair<TKey, TValue> item)
    {
        if (item.Value == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596800591));
        }
        entries.Add(item.Key, new WeakReference(item.Value));
    }

    public void Clear()
    {
        entries.Clear();
    }

    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
        if (entries.TryGetValue(item.Key, out var value))
        {
            // Targets are compared by reference, not Equals; an item whose Value is null matches a
            // key whose value was collected.
            return value.Target == item.Value;
        }
        return false;
    }

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
        // The space check uses Count, which includes dead entries; those are copied with null
        // values.
        if (array.Length - arrayIndex < Count)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596801458), ResourceCache.Lookup(596800796));
        }
        foreach (KeyValuePair<TKey, TValue> item in this)
        {
            array[arrayIndex++] = item;
        }
    }

    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        // Removes the key only if its current target is the same object as item.Value.
        if (!Contains(item))
        {
            return false;
        }
        return entries.Remove(item.Key);
    }

    public bool ContainsKey(TKey key)
    {
        return entries.ContainsKey(key);
    }

    public void Add(TKey key, TValue value)
    {
        if (value == null)
        {
            throw new ArgumentNullException();
        }
        entries.Add(key, new WeakReference(value));
    }

    public bool Remove(TKey key)
    {
        return entries.Remove(key);
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        if (entries.TryGetValue(key, out var reference))
        {
            value = reference.Target as TValue;
            if (value == null)
            {
                // The pair overload ties the removal to the reference just read, not to the key
                // alone.
                entries.Remove(new KeyValuePair<TKey, WeakReference>(key, reference));
            }
            return value != null;
        }
        value = null;
        return false;
    }

    public int PurgeDeadEntries(bool removeDead)
    {
        // Dead keys are gathered during the loop and removed afterwards, so the dictionary does
        // not change while it is being enumerated.
        List<TKey> deadKeys = null;
        int aliveCount = 0;
        try
        {
            foreach (KeyValuePair<TKey, WeakReference> item in entries)
            {
                if (item.Value.Target != null)
                {
                    aliveCount++;
                    continue;
                }
                if (deadKeys == null)
                {
                    deadKeys = new List<TKey>();
                }
                deadKeys.Add(item.Key);
            }
        }
        catch (Exception)
        {
            // If enumeration fails, the result falls back to Count, which includes dead entries;
            // keys gathered before the failure are still removed when removeDead is set.
            aliveCount = Count;
        }
        if (deadKeys != null && removeDead)
        {
            foreach (TKey deadKey in deadKeys)
            {
                entries.Remove(deadKey);
            }
        }
        return aliveCount;
    }

    private void RestoreSnapshot(KeyValuePair<TKey, object>[] snapshot)
    {
        // Clears first, so the contents are replaced rather than merged. Each value is wrapped
        // again, so restored values last only while something else references them, and nulls are
        // accepted.
        entries.Clear();
        foreach (KeyValuePair<TKey, object> keyValuePair in snapshot)
        {
            entries.Add(keyValuePair.Key, new WeakReference(keyValuePair.Value));
        }
    }

    /// <summary>
    /// Shows the stored WeakReference objects as values and reads each target during enumeration;
    /// Add, Clear and Remove act on the wrapped collection.
    /// </summary>
    private sealed class WeakValueCollection : ICollection<TValue>, IEnumerable<TValue>, IEnumerable
    {
        private readonly ICollection<WeakReference> references;

        public bool IsReadOnly => references.IsReadOnly;

        public int Count => references.Count;

        public WeakValueCollection(ICollection<WeakReference> references)
        {
            this.references = references;
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            foreach (WeakReference reference in references)
            {
                yield return reference?.Target as TValue;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(TValue item)
        {
            references.Add(new WeakReference(item));
        }

        public void Clear()
        {
            references.Clear();
        }

        public bool Contains(TValue item)
        {
            // Null never matches, so a collected value cannot be found this way; other values
            // match by reference.
            if (item == null)
            {
                return false;
            }
            foreach (WeakReference reference in references)
            {
                if (reference != null && reference.Target == item)
                {
                    return true;
                }
            }
            return false;
        }

        public void CopyTo(TValue[] array, int arrayIndex)
        {
            int count = Count;
            if (array.Length - arrayIndex < count)
            {
                throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596800600), ResourceCache.Lookup(596800796));
            }
            int end = arrayIndex + count;
            foreach (TValue item in this)
            {
                array[arrayIndex++] = item;
                // Stops after Count items, so the space checked above is not exceeded even if more
                // items are yielded.
                if (arrayIndex >= end)
                {
                    break;
                }
            }
        }

        public bool Remove(TValue item)
        {
            // The stored reference whose target is the item is removed, matched as in Contains.
            if (item == null)
            {
                return false;
            }
            foreach (WeakReference reference in references)
            {
                if (reference != null && reference.Target == item)
                {
                    // Only the first match is removed, and returning here ends the loop before the
                    // enumerated collection is used again.
                    return references.Remove(reference);
                }
            }
            return false;
        }
    }
}
