/*
 * Guards a private Dictionary with one lock, so each member runs as a single atomic step. Keys,
 * Values and enumeration copy the contents under the lock and return the copy, so callers iterate
 * without holding the lock, and later changes neither appear in nor break the iteration. The
 * constructor is private, and the only factory returns a ConcurrentDictionary rather than this
 * type.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

/// <summary>
/// Implements thread safe dictionary
/// </summary>
/// <typeparam name="TKey">Type of keys.</typeparam>
/// <typeparam name="TValue">Type of values.</typeparam>
internal sealed class SynchronizedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
{
    private readonly Dictionary<TKey, TValue> list = new Dictionary<TKey, TValue>();
    private readonly object syncRoot = new object();

    private SynchronizedDictionary()
    {
    }

    public static IDictionary<TKey, TValue> CreateConcurrentDictionary()
    {
        return new ConcurrentDictionary<TKey, TValue>();
    }

    public ICollection<TKey> Keys
    {
        get
        {
            // Count is read outside the lock only as the copy's starting capacity, so a stale
            // value merely changes preallocation.
            var copyKeys = new List<TKey>(this.Count);
            lock (syncRoot)
            {
                copyKeys.AddRange(list.Keys);
            }

            return copyKeys;
        }
    }

    public ICollection<TValue> Values
    {
        get
        {
            var copyValues = new List<TValue>(this.Count);
            lock (syncRoot)
            {
                copyValues.AddRange(list.Values);
            }

            return copyValues;
        }
    }

    public int Count
    {
        // Unlike the other members, this getter takes no lock.
        get { return list.Count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public TValue this[TKey key]
    {
        get
        {
            lock (syncRoot)
            {
                // Throws KeyNotFoundException for a missing key, as Dictionary does; TryGetValue
                // avoids that.
                return list[key];
            }
        }

        set
        {
            lock (syncRoot)
            {
                list[key] = value;
            }
        }
    }

    public void Add(TKey key, TValue value)
    {
        lock (syncRoot)
        {
            // Throws ArgumentException on a duplicate key, whereas the indexer setter overwrites.
            list.Add(key, value);
        }
    }

    public void Add(KeyValuePair<TKey, TValue> item)
    {
        Add(item.Key, item.Value);
    }

    public void Clear()
    {
        lock (syncRoot)
        {
            list.Clear();
        }
    }

    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
        lock (syncRoot)
        {
            // Finds the key and then compares the value with the default equality comparer;
            // Remove(KeyValuePair) follows the same rule and removes only on a full match.
            return ((ICollection<KeyValuePair<TKey, TValue>>)list).Contains(item);
        }
    }

    public bool ContainsKey(TKey key)
    {
        lock (syncRoot)
        {
            return list.ContainsKey(key);
        }
    }

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
        lock (syncRoot)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)list).CopyTo(array, arrayIndex);
        }
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        var copyList = new List<KeyValuePair<TKey, TValue>>(this.Count);
        lock (syncRoot)
        {
            // The snapshot is taken under the lock, and the returned enumerator walks the copy
            // without it.
            copyList.AddRange(list);
        }

        return copyList.GetEnumerator();
    }

    public bool Remove(TKey key)
    {
        lock (syncRoot)
        {
            return list.Remove(key);
        }
    }

    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        lock (syncRoot)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)list).Remove(item);
        }
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        lock (syncRoot)
        {
            return list.TryGetValue(key, out value);
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
