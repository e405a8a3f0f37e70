/*
 * Maps keys to values held only through WeakReference, so stored values can be garbage-collected
 * while their keys remain. Every member goes through the inner map of WeakReference objects. A
 * collected value reads as null or missing, but its entry stays, counted by Count and listed by
 * Keys, until TryGetValue meets it or PurgeDeadEntries removes it. Snapshot exposes and restores
 * the entries as key and object pairs, and Values is a view that unwraps each reference during
 * enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Configuration(FormatKind.Default)]
internal sealed partial class WeakValueDictionary<TKey, TValue> : IDictionary<TKey, TValue>, ICollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>, IEnumerable where TValue : class
{
    private readonly IDictionary<TKey, WeakReference> inner = ThreadSafeDictionary<TKey, WeakReference>.CreateConcurrent();

    public WeakValueDictionary()
    {
    }

    public int Count
    {
        get { return inner.Count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public ICollection<TKey> Keys
    {
        get { return inner.Keys; }
    }

    public ICollection<TValue> Values
    {
        // A new view is made on each call; it wraps inner.Values and yields null for collected
        // values.
        get { return new WeakValueDictionary<TKey, TValue>.WeakValueCollection(inner.Values); }
    }

    [Serialized]
    public KeyValuePair<TKey, object>[] Snapshot
    {
        get
        {
            List<KeyValuePair<TKey, object>> entries = new List<KeyValuePair<TKey, object>>(inner.Count);
            foreach (KeyValuePair<TKey, WeakReference> pair in inner)
            {
                // Target is read once per entry, so a collected value appears in the snapshot as a
                // null object.
                entries.Add(new KeyValuePair<TKey, object>(pair.Key, pair.Value.Target));
            }

            return entries.ToArray();
        }
        set
        {
            RestoreSnapshot(value);
        }
    }

    public TValue this[TKey key]
    {
        get
        {
            // Returns null when the value was collected. The setter, unlike Add, does not reject
            // null, and it overwrites any existing entry.
            return inner[key].Target as TValue;
        }
        set
        {
            inner[key] = new WeakReference(value);
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(KeyValuePair<TKey, TValue> item)
    {
        if (item.Value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522788743));
        }

        inner.Add(item.Key, new WeakReference(item.Value));
    }

    public void Clear()
    {
        inner.Clear();
    }

    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
        WeakReference reference;
        // The match compares object identity, not Equals, and a collected value matches only a
        // null item.
        return inner.TryGetValue(item.Key, out reference) && reference.Target == (object)item.Value;
    }

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
        // The space check uses Count, which includes entries whose values were collected.
        if (array.Length - arrayIndex < Count)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522788744), StringTable.GetString(1522790110));
        }

        foreach (KeyValuePair<TKey, TValue> pair in this)
        {
            array[arrayIndex++] = pair;
        }
    }

    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        // The key is removed only while it still maps to the same object as item.Value.
        if (!Contains(item))
        {
            return false;
        }

        return inner.Remove(item.Key);
    }

    public bool ContainsKey(TKey key)
    {
        return inner.ContainsKey(key);
    }

    public void Add(TKey key, TValue value)
    {
        if (value == null)
        {
            throw new ArgumentNullException();
        }

        inner.Add(key, new WeakReference(value));
    }

    public bool Remove(TKey key)
    {
        return inner.Remove(key);
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        WeakReference reference;
        if (inner.TryGetValue(key, out reference))
        {
            // A dead reference is removed on the spot as a key and reference pair, so only the
            // entry holding this same WeakReference is targeted, and false is returned.
            value = reference.Target as TValue;
            if (value == null)
            {
                inner.Remove(new KeyValuePair<TKey, WeakReference>(key, reference));
            }

            return value != null;
        }

        value = default(TValue);
        return false;
    }

    /// <summary>
    /// Counts live entries and, when removeDead is true, removes the dead ones; with false it only
    /// counts. Example: 5 entries with 2 collected return 3. If enumeration throws, the result
    /// falls back to Count, which includes dead entries, and any dead keys already found are still
    /// removed.
    /// </summary>
    public int PurgeDeadEntries(bool removeDead)
    {
        List<TKey> deadKeys = null;
        int aliveCount = 0;
        try
        {
            foreach (KeyValuePair<TKey, WeakReference> pair in inner)
            {
                if (pair.Value.Target != null)
                {
                    aliveCount++;
                }
                else
                {
                    if (deadKeys == null)
                    {
                        deadKeys = new List<TKey>();
                    }

                    deadKeys.Add(pair.Key);
                }
            }
        }
        catch (Exception)
        {
            aliveCount = Count;
        }

        if (deadKeys != null && removeDead)
        {
            foreach (TKey key in deadKeys)
            {
                inner.Remove(key);
            }
        }

        return aliveCount;
    }

    /// <summary>
    /// Replaces all entries. Unlike Add, this wraps null values without complaint, and they read
    /// back as collected.
    /// </summary>
    private void RestoreSnapshot(KeyValuePair<TKey, object>[] entries)
    {
        inner.Clear();
        foreach (KeyValuePair<TKey, object> pair in entries)
        {
            inner.Add(pair.Key, new WeakReference(pair.Value));
        }
    }

    /// <summary>
    /// A live view over the inner collection of WeakReference objects. Count, IsReadOnly, Add,
    /// Clear and Remove act on that collection directly, and targets are unwrapped only while
    /// enumerating or searching.
    /// </summary>
    private sealed class WeakValueCollection : ICollection<TValue>, IEnumerable<TValue>, IEnumerable
    {
        private readonly ICollection<WeakReference> items;

        public WeakValueCollection(ICollection<WeakReference> items)
        {
            this.items = items;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsReadOnly
        {
            get { return items.IsReadOnly; }
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            foreach (WeakReference reference in items)
            {
                object target;
                // A null reference, a collected target and a target that is not a TValue all come
                // out as null.
                if (reference == null)
                {
                    target = null;
                }
                else
                {
                    target = reference.Target;
                }

                yield return target as TValue;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(TValue item)
        {
            items.Add(new WeakReference(item));
        }

        public void Clear()
        {
            items.Clear();
        }

        public bool Contains(TValue item)
        {
            foreach (WeakReference reference in items)
            {
                if (reference != null && reference.Target == (object)item)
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
                throw new ArgumentOutOfRangeException(StringTable.GetString(1522788754), StringTable.GetString(1522790110));
            }

            int copied = 0;
            foreach (TValue value in this)
            {
                array[arrayIndex++] = value;
                // Copying stops after Count items, which matches the space checked above.
                if (++copied >= count)
                {
                    return;
                }
            }
        }

        public bool Remove(TValue item)
        {
            // The stored reference whose target is the item is removed, matched as in Contains.
            foreach (WeakReference reference in items)
            {
                if (reference != null && reference.Target == (object)item)
                {
                    // Returning right after Remove ends the enumeration of a collection that has
                    // just changed, and removes only the first match.
                    return items.Remove(reference);
                }
            }

            return false;
        }
    }
}
