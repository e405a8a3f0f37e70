/*
 * Base for read-only generic dictionaries. Subclasses supply lookup, membership, keys, values,
 * count, copying and enumeration. Every mutating member, including the indexer setter, throws
 * NotSupportedException, and IsReadOnly reports true.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class ReadOnlyMapBase<TKey, TValue> : IDictionary<TKey, TValue>
{
    protected ReadOnlyMapBase()
    {

    }

    public TValue this[TKey key]
    {
        // Reads go to LookupValue with no ContainsKey check first, so a missing key yields
        // whatever the subclass returns or throws.
        get { return LookupValue(key); }
        set { throw new NotSupportedException(); }
    }

    /// <summary>
    /// Non-generic enumeration reuses the subclass's generic enumerator.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #region IDictionary Members


    public abstract bool Contains(KeyValuePair<TKey, TValue> item);

    public abstract bool ContainsKey(TKey key);


    public abstract ICollection<TKey> Keys { get; }

    public void Add(TKey key, TValue value)
    {
        throw new NotSupportedException();
    }

    public bool IsReadOnly
    {
        get { return true; }
    }

    public bool Remove(TKey key)
    {
        throw new NotSupportedException();
    }

    public abstract bool TryGetValue(TKey key, out TValue value);

    public abstract ICollection<TValue> Values { get; }

    #endregion

    #region ICollection Members

    public void Add(KeyValuePair<TKey, TValue> item)
    {
        throw new NotSupportedException();
    }

    public void Clear()
    {
        throw new NotSupportedException();
    }

    public abstract void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex);

    public abstract int Count
    {
        get;
    }

    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        throw new NotSupportedException();
    }

    #endregion

    #region IEnumerable Members

    public abstract IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator();

    protected abstract TValue LookupValue(TKey key);

    #endregion
}
