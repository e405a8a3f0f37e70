/*
 * Wraps a Dictionary so every access to it, except Count, runs under one private lock. Keys,
 * Values and enumeration return list snapshots copied under that lock, so callers may iterate
 * while other threads change the dictionary, and later changes don't show in the copy. The
 * constructor is private; CreateConcurrent, the only factory here, returns a ConcurrentDictionary,
 * not an instance of this class.
 */
using System.Collections.Generic;

internal sealed class ThreadSafeDictionary<TKey, TValue> : IDictionary<TKey, TValue>
{
    private readonly Dictionary<TKey, TValue> _dictionary = new Dictionary<TKey, TValue>();
    private readonly object _lock = new object();

    #region Properties

    public ICollection<TKey> Keys
    {
        get
        {
            // Count is read outside the lock and only sizes the list; the copy itself is taken
            // under the lock.
            List<TKey> result = new List<TKey>(Count);
            lock (_lock)
            {
                result.AddRange(_dictionary.Keys);
            }

            return result;
        }
    }

    public ICollection<TValue> Values
    {
        get
        {
            List<TValue> result = new List<TValue>(Count);
            lock (_lock)
            {
                result.AddRange(_dictionary.Values);
            }

            return result;
        }
    }

    public int Count
    {
        get
        {return _dictionary.Count;}
    }

    public bool IsReadOnly
    {
        get
        {return false;}
    }

    public TValue this[TKey key]
    {
        get
        {
            lock (_lock)
            {
                // A missing key throws KeyNotFoundException, as in Dictionary; the setter adds or
                // overwrites.
                return _dictionary[key];
            }
        }
        set
        {
            lock (_lock)
            {
                _dictionary[key] = value;
            }
        }
    }

    #endregion

    private ThreadSafeDictionary()
    {}

    public static IDictionary<TKey, TValue> CreateConcurrent()
    {
        return new System.Collections.Concurrent.ConcurrentDictionary<TKey, TValue>();
    }

    #region IDictionary<TKey,TValue> Members

    public void Add(TKey key, TValue value)
    {
        lock (_lock)
        {
            // A duplicate key throws ArgumentException, unlike the indexer setter.
            _dictionary.Add(key, value);
        }
    }

    public void Add(KeyValuePair<TKey, TValue> item)
    {
        Add(item.Key, item.Value);
    }

    public void Clear()
    {
        lock (_lock)
        {
            _dictionary.Clear();
        }
    }

    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
        lock (_lock)
        {
            // Matches only when the key exists and its value is equal under the default comparer
            // for TValue.
            return ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item);
        }
    }

    public bool ContainsKey(TKey key)
    {
        lock (_lock)
        {
            return _dictionary.ContainsKey(key);
        }
    }

    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
        lock (_lock)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).CopyTo(array, arrayIndex);
        }
    }

    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        var result = new List<KeyValuePair<TKey, TValue>>(Count);
        lock (_lock)
        {
            result.AddRange(_dictionary);
        }
        // The enumerator walks the copy, so it never sees changes made after the lock is released.
        return result.GetEnumerator();
    }

    public bool Remove(TKey key)
    {
        lock (_lock)
        {
            return _dictionary.Remove(key);
        }
    }

    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        lock (_lock)
        {
            // Removes only when both key and value match.
            return ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Remove(item);
        }
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        lock (_lock)
        {
            return _dictionary.TryGetValue(key, out value);
        }
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    #endregion
}
