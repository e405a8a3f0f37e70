/// <summary>
/// Wraps a Dictionary so several threads can share it through IDictionary. Lookups take the read
/// side of the SpinReaderWriterLock (Contains takes the write side), changes take the write side,
/// and each release sits in a finally block, so it runs even when the inner call throws. Members
/// that return collections copy them while the lock is held. Missing and duplicate keys behave as
/// in Dictionary.
/// </summary>
internal sealed class LockedDictionary<TKey, TValue> : System.Collections.Generic.IDictionary<TKey, TValue>, System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>, System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<TKey, TValue>>, System.Collections.IEnumerable
{
    private readonly System.Collections.Generic.Dictionary<TKey, TValue> dictionary = new System.Collections.Generic.Dictionary<TKey, TValue>();

    private readonly SpinReaderWriterLock syncLock = new SpinReaderWriterLock();

    public LockedDictionary()
    {
    }

    public int Count
    {
        get
        {
            syncLock.EnterRead();
            try
            {
                return dictionary.Count;
            }
            finally
            {
                syncLock.ExitRead();
            }
        }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public System.Collections.Generic.ICollection<TKey> Keys
    {
        get
        {
            syncLock.EnterRead();
            try
            {
                // Returns a copy, so keys added or removed later do not show up, and reading the
                // copy needs no lock.
                return new System.Collections.Generic.List<TKey>(dictionary.Keys);
            }
            finally
            {
                syncLock.ExitRead();
            }
        }
    }

    public System.Collections.Generic.ICollection<TValue> Values
    {
        get
        {
            syncLock.EnterRead();
            try
            {
                return new System.Collections.Generic.List<TValue>(dictionary.Values);
            }
            finally
            {
                syncLock.ExitRead();
            }
        }
    }

    public TValue this[TKey key]
    {
        get
        {
            syncLock.EnterRead();
            try
            {
                // A missing key throws KeyNotFoundException from the inner dictionary; TryGetValue
                // avoids that.
                return dictionary[key];
            }
            finally
            {
                syncLock.ExitRead();
            }
        }

        set
        {
            syncLock.EnterWrite();
            try
            {
                // Inserts or overwrites, whereas Add rejects a key that already exists.
                dictionary[key] = value;
            }
            finally
            {
                syncLock.ExitWrite();
            }
        }
    }

    public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        syncLock.EnterRead();
        try
        {
            // The enumerator walks a snapshot, so the lock is released before the caller starts
            // iterating; changes made meanwhile are not seen.
            return new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<TKey, TValue>>(dictionary).GetEnumerator();
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(System.Collections.Generic.KeyValuePair<TKey, TValue> item)
    {
        syncLock.EnterWrite();
        try
        {
            dictionary.Add(item.Key, item.Value);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public void Clear()
    {
        syncLock.EnterWrite();
        try
        {
            dictionary.Clear();
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public bool Contains(System.Collections.Generic.KeyValuePair<TKey, TValue> item)
    {
        syncLock.EnterWrite();
        try
        {
            // A pair matches only if the key exists and its stored value is equal by
            // object.Equals; both checks run under one lock.
            return dictionary.ContainsKey(item.Key) && object.Equals(dictionary[item.Key], item.Value);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public void CopyTo(System.Collections.Generic.KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
        syncLock.EnterRead();
        try
        {
            // Room is checked before anything is written: an array of length 5 with arrayIndex 3
            // and 3 entries throws.
            if (array.Length - arrayIndex < dictionary.Count)
            {
                throw new System.ArgumentOutOfRangeException(StringTable.DecodeString(2109676398));
            }

            foreach (System.Collections.Generic.KeyValuePair<TKey, TValue> pair in dictionary)
            {
                array[arrayIndex++] = pair;
            }
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    public bool Remove(System.Collections.Generic.KeyValuePair<TKey, TValue> item)
    {
        syncLock.EnterWrite();
        try
        {
            // The check and the removal share one write lock, so the value cannot change between
            // the comparison and the removal.
            if (!dictionary.ContainsKey(item.Key) || !object.Equals(dictionary[item.Key], item.Value))
            {
                return false;
            }

            return dictionary.Remove(item.Key);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public bool ContainsKey(TKey key)
    {
        syncLock.EnterRead();
        try
        {
            return dictionary.ContainsKey(key);
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    public void Add(TKey key, TValue value)
    {
        syncLock.EnterWrite();
        try
        {
            dictionary.Add(key, value);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public bool Remove(TKey key)
    {
        syncLock.EnterWrite();
        try
        {
            return dictionary.Remove(key);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public bool TryGetValue(TKey key, out TValue value)
    {
        syncLock.EnterRead();
        try
        {
            return dictionary.TryGetValue(key, out value);
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    /// <summary>
    /// A duplicate key makes Dictionary.Add throw ArgumentException, which becomes false here; a
    /// null key throws ArgumentNullException, a subclass of it, so it also returns false.
    /// </summary>
    public bool TryAdd(TKey key, TValue value)
    {
        try
        {
            Add(key, value);
            return true;
        }
        catch (System.ArgumentException)
        {
            return false;
        }
    }
}
