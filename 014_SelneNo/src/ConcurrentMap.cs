/*
 * Wraps a private Dictionary so that each operation touching it runs between enter and exit calls
 * on one lock object, with the exit in a finally block, so an exception from the dictionary (a
 * missing key, a duplicate Add) still releases the lock. Enumeration, Keys and Values return lists
 * copied while the lock is held, so callers iterate a snapshot that later writes do not change.
 * Check-then-act operations such as removing a pair do both steps inside one exclusive section, so
 * no writer can run between them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;

/// <summary>
/// Dictionary wrapper where Count, the indexer, Add, both Remove overloads, Contains, ContainsKey,
/// TryGetValue, CopyTo, and Keys, Values and GetEnumerator (which return copies) run under a spin
/// reader/writer lock. Reads share the lock; mutations take it exclusively.
/// </summary>
internal sealed class ConcurrentMap<TKey, TValue> : System.Collections.Generic.IDictionary<TKey
, TValue>
{
    /// <summary>
    /// Only touched while rwLock is held; the wrapper never hands this instance out, only copies of
    /// its contents.
    /// </summary>
    private readonly Dictionary<TKey , TValue> dictionary = new Dictionary<TKey , TValue>();
    private readonly SpinRwLock rwLock = new SpinRwLock();
    public int Count
    {
        get
        {
            this.rwLock.EnterRead();
            try
            {
                return this.dictionary.Count;
            }
            finally
            {
                this.rwLock.ExitRead();
            }
        }
    }
    public bool IsReadOnly
    {
        get
        {
            return false;
        }
    }
    public ICollection<TKey > Keys
    {
        get
        {
            this.rwLock.EnterRead();
            try
            {
                // ToList copies the keys while the read lock is held; returning the live key
                // collection would let callers read it after the lock is released.
                return this.dictionary.Keys.ToList();
            }
            finally
            {
                this.rwLock.ExitRead();
            }
        }
    }
    public ICollection<TValue > Values
    {
        get
        {
            this.rwLock.EnterRead();
            try
            {
                return this.dictionary.Values.ToList();
            }
            finally
            {
                this.rwLock.ExitRead();
            }
        }
    }
    public TValue this[TKey key]
    {
        get
        {
            TValue result = default(TValue);
            this.rwLock.EnterRead();
            try
            {
                // Throws KeyNotFoundException for a missing key, and the finally still releases
                // the read lock; TryGetValue probes without an exception.
                TValue item = dictionary[key];
                result = item;
                return result;
            }
            finally
            {
                this.rwLock.ExitRead();
            }
        }

        set
        {
            this.rwLock.EnterWrite();
            try
            {
                dictionary[key] = value;
            }
            finally
            {
                this.rwLock.ExitWrite();
            }

        }
    }
    public IEnumerator<KeyValuePair<TKey , TValue>> GetEnumerator()
    {
        this.rwLock.EnterRead();
        try
        {
            // The list is built before the lock is released, so the returned enumerator walks a
            // snapshot and is not invalidated by writes made during enumeration.
            return this.dictionary.ToList().GetEnumerator();
        }
        finally
        {
            this.rwLock.ExitRead();
        }
    }
    IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return ((IEnumerable<KeyValuePair<TKey , TValue>>)this).GetEnumerator();
    }
    public bool Contains(KeyValuePair<TKey , TValue> pair)
    {
        bool result = default(bool);
        // Takes the exclusive lock, so the key check and the value lookup see the same state;
        // values are compared with object.Equals, so two null values match.
        this.rwLock.EnterWrite();
        try
        {
            result = dictionary.ContainsKey(pair.Key) && object.Equals(dictionary[pair.Key], pair.Value);
        }
        finally
        {
            this.rwLock.ExitWrite();
        }

        return result;
    }
    public void CopyTo(KeyValuePair<TKey , TValue> [] array
, int arrayIndex)
    {
        this.rwLock.EnterRead();
        try
        {
            // Rejects the call when the slots from arrayIndex to the end are fewer than the
            // entries: a 10-slot array with arrayIndex 8 leaves 2 slots, so 3 entries throw before
            // anything is written.
            if (array.Length - arrayIndex < this.dictionary.Count)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            foreach (var item in this.dictionary)
            {
                array[arrayIndex++] = item;
            }
        }
        finally
        {
            this.rwLock.ExitRead();
        }

    }
    public bool Remove(KeyValuePair<TKey , TValue> pair)
    {
        bool result = default(bool);
        this.rwLock.EnterWrite();
        try
        {
            // A pair is removed only when the key exists and its stored value equals pair.Value; a
            // matching key with a different value keeps the entry and returns false.
            if (this.dictionary.ContainsKey(pair.Key) == false || !object.Equals(this.dictionary[pair.Key], pair.Value)) { return false; }
            result = dictionary.Remove(pair.Key);
        }
        finally
        {
            this.rwLock.ExitWrite();
        }

        return result;
    }
    public bool ContainsKey(TKey key)
    {
        this.rwLock.EnterRead();
        try
        {
            return dictionary.ContainsKey(key);
        }
        finally
        {
            this.rwLock.ExitRead();
        }
    }
    public void Add(TKey key, TValue value)
    {
        this.rwLock.EnterWrite();
        try
        {
            this.dictionary.Add(key, value);
        }
        finally
        {
            this.rwLock.ExitWrite();
        }

    }
    public bool Remove(TKey key)
    {
        this.rwLock.EnterWrite();
        try
        {
            return dictionary.Remove(key);
        }
        finally
        {
            this.rwLock.ExitWrite();
        }
    }
    public bool TryGetValue(TKey key, out TValue value)
    {
        this.rwLock.EnterRead();
        try
        {
            return dictionary.TryGetValue(key, out value);

        }
        finally
        {
            this.rwLock.ExitRead();
        }
    }
    /// <summary>
    /// Relies on Dictionary.Add throwing ArgumentException for a duplicate key;
    /// ArgumentNullException derives from it, so a null key also yields false instead of an
    /// exception.
    /// </summary>
    public bool TryAdd(TKey key, TValue value)
    {
        try
        {
            this.Add(key, value);
            return    true;

        }
        catch (ArgumentException)
        {
            return     false;
        }
    }
}
