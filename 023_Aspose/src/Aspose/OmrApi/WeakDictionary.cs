/*
 * Maps keys to values held only through WeakReference objects, so a value can be garbage-collected
 * while its key stays in the backing dictionary. Plain reads such as the indexer, enumeration and
 * Values give null for a collected value. TryGetValue instead reports false and drops that stale
 * entry, and CountLive counts live targets and can purge dead keys. Entries reads and replaces the
 * whole map as key/object pairs and rewraps each value when set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Aspose.OmrApi;

[Category(CategoryKind.MarkAll)]
internal sealed class WeakDictionary<TKey, TValue> : IDictionary<TKey, TValue> where TValue : class
{
    /// <summary>
    /// Backing store from DictionaryFactory2; every member reads or writes through it, and keys
    /// remain after their targets are collected.
    /// </summary>
    private readonly IDictionary<TKey, WeakReference> entries = DictionaryFactory2<TKey, WeakReference>.d();

    public WeakDictionary()
    {
    }

    /// <summary>
    /// Includes entries whose values were collected; CountLive counts only live ones.
    /// </summary>
    public int Count => entries.Count;

    public bool IsReadOnly => false;

    public ICollection<TKey> Keys => entries.Keys;

    /// <summary>
    /// Wraps the backing value collection so that enumeration unwraps each reference.
    /// </summary>
    public ICollection<TValue> Values => new WeakValueCollection(entries.Values);

    [ArrayProperty]
    public KeyValuePair<TKey, object>[] Entries
    {
        get
        {
            var source = new List<KeyValuePair<TKey, object>>(entries.Count);
            foreach (var target in entries)
            {
                // Target is read once per entry; a collected value appears as null, so the array
                // length matches Count.
                source.Add(new KeyValuePair<TKey, object>(target.Key, target.Value.Target));
            }

            return source.ToArray();
        }
        set => SetEntries(value);
    }

    public TValue this[TKey key]
    {
        // Gives null when the value was collected or is not a TValue.
        get => entries[key].Target as TValue;
        // Wraps the value in a fresh WeakReference that replaces any entry already under the key.
        set => entries[key] = new WeakReference(value);
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        // The Convert delegate is created on first use and cached in the static
        // EntryConverter.Selector, so later enumerations reuse it; Convert turns each
        // key/reference pair into a key/value pair.
        return Sequences.d(entries).B(EntryConverter.Selector ?? (EntryConverter.Selector = new Selector<KeyValuePair<TKey, WeakReference>, KeyValuePair<TKey, TValue>>(EntryConverter.Instance.Convert))).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public void Add(KeyValuePair<TKey, TValue> item)
    {
        // Null is rejected, as in the two-argument Add; a stored null would read back exactly like
        // a collected value.
        if (item.Value == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405842312));
        }

        entries.Add(item.Key, new WeakReference(item.Value));
    }

    public void Clear()
    {
        entries.Clear();
    }

    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
        // Compares by reference identity with the current target, not by Equals; a collected entry
        // matches only a null item.
        return entries.TryGetValue(item.Key, out var target) && target.Target == (object)item.Value;
    }

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
        // Space is checked against Count, which includes collected entries, and each enumerated
        // pair is then written in turn.
        if (array.Length - arrayIndex < Count)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405842033), ResourceStrings.GetString(-1405832407));
        }

        foreach (var keyValuePair in this)
        {
            array[arrayIndex++] = keyValuePair;
        }
    }

    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        // Removes only when the key's current target is the same object as item.Value.
        return Contains(item) && entries.Remove(item.Key);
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
        if (entries.TryGetValue(key, out var target))
        {
            value = target.Target as TValue;
            if (value == null)
            {
                // Purges the collected entry; the pair overload removes the key only while it
                // still maps to this same WeakReference.
                entries.Remove(new KeyValuePair<TKey, WeakReference>(key, target));
            }

            return value != null;
        }

        value = default;
        return false;
    }

    /// <summary>
    /// Dead keys are gathered during the loop and removed only after it, because changing the
    /// backing dictionary while enumerating it would break the enumeration.
    /// </summary>
    public int CountLive(bool purge)
    {
        var target = 0;
        List<TKey> list = null;

        try
        {
            foreach (var keyValuePair in entries)
            {
                if (keyValuePair.Value.Target != null)
                {
                    ++target;
                    continue;
                }

                if (list == null)
                {
                    list = new List<TKey>();
                }

                list.Add(keyValuePair.Key);
            }
        }
        catch (Exception)
        {
            // If enumeration throws, the full Count is returned, and any dead keys already
            // gathered are still purged when asked.
            target = Count;
        }

        // For example, three entries with one collected return 2; with purge true the dead key is
        // removed and Count also becomes 2.
        if (list != null & purge)
        {
            foreach (var target1 in list)
            {
                entries.Remove(target1);
            }
        }

        return target;
    }

    /// <summary>
    /// Clears first, then wraps every value in a new WeakReference; a duplicate key makes Add
    /// throw, leaving the map partly filled.
    /// </summary>
    private void SetEntries(KeyValuePair<TKey, object>[] d)
    {
        entries.Clear();
        foreach (var target in d)
        {
            entries.Add(target.Key, new WeakReference(target.Value));
        }
    }

    [Serializable]
    private sealed class EntryConverter
    {
        public static Selector<KeyValuePair<TKey, WeakReference>, KeyValuePair<TKey, TValue>> Selector;
        public static readonly EntryConverter Instance = new EntryConverter();

        internal KeyValuePair<TKey, TValue> Convert(KeyValuePair<TKey, WeakReference> d)
        {
            // Both a null reference and a collected target give a null value; the key is kept
            // either way.
            return new KeyValuePair<TKey, TValue>(d.Key, d.Value?.Target as TValue);
        }
    }

    /// <summary>
    /// Reads unwrap each reference's target; Add wraps the item in a new WeakReference.
    /// </summary>
    private sealed class WeakValueCollection : ICollection<TValue>
    {
        private readonly ICollection<WeakReference> references;

        public WeakValueCollection(ICollection<WeakReference> d)
        {
            references = d;
        }

        public int Count => references.Count;

        public bool IsReadOnly => references.IsReadOnly;

        public IEnumerator<TValue> GetEnumerator()
        {
            foreach (var target in references)
            {
                yield return target?.Target as TValue;
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Add(TValue item)
        {
            // Goes straight to the wrapped collection, which decides whether adding is allowed;
            // IsReadOnly mirrors it.
            references.Add(new WeakReference(item));
        }

        public void Clear()
        {
            references.Clear();
        }

        public bool Contains(TValue item)
        {
            foreach (var reference in references)
            {
                // Reference identity against each current target; a null item matches collected
                // entries.
                if (reference?.Target == (object)item)
                {
                    return true;
                }
            }

            return false;
        }

        public void CopyTo(TValue[] array, int arrayIndex)
        {
            // Count is read once and end caps the writes: with arrayIndex 2 and count 3, end is 5
            // and indices 2 to 4 are written.
            var count = Count;
            if (array.Length - arrayIndex < count)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405842315), ResourceStrings.GetString(-1405832407));
            }

            var end = arrayIndex + count;
            foreach (var t1 in this)
            {
                array[arrayIndex++] = t1;
                if (arrayIndex >= end)
                {
                    break;
                }
            }
        }

        public bool Remove(TValue item)
        {
            // The stored reference whose target is the item is removed, matched as in Contains.
            foreach (var reference in references)
            {
                if (reference?.Target == (object)item)
                {
                    // Returns after the first match, so only one reference is removed even if
                    // several point to the item.
                    return references.Remove(reference);
                }
            }

            return false;
        }
    }
}
