/*
 * Base class for read-only dictionaries. Subclasses supply lookup, membership, counting, copying
 * and enumeration. Every mutating member here throws NotSupportedException, and IsReadOnly reports
 * true.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract class ReadOnlyDictionaryBase<T0, T1> : System.Collections.Generic.IDictionary<T0, T1>
{
    /// <summary>
    /// Backs the indexer getter; what happens on a missing key is decided by the subclass.
    /// </summary>
    protected abstract T1 GetValue(T0 key);

    public abstract bool Contains(System.Collections.Generic.KeyValuePair<T0, T1> item);

    public abstract bool ContainsKey(T0 key);

    public abstract void CopyTo(System.Collections.Generic.KeyValuePair<T0, T1>[] array, int arrayIndex);

    public abstract int Count
    {
        get;
    }

    protected ReadOnlyDictionaryBase()
    {
    }

    public abstract System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<T0, T1>> GetEnumerator();

    /// <summary>
    /// Non-generic enumeration forwards to the abstract generic enumerator.
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public T1 this[T0 key]
    {
        get
        {
            return GetValue(key);
        }

        // Assignment through the indexer is refused, like Add and Remove.
        set
        {
            throw new NotSupportedException();
        }
    }

    public abstract System.Collections.Generic.ICollection<T0> Keys
    {
        get;
    }

    public bool IsReadOnly
    {
        get
        {
            return true;
        }
    }

    public void Add(T0 key, T1 value)
    {
        throw new NotSupportedException();
    }

    public void Add(System.Collections.Generic.KeyValuePair<T0, T1> item)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Clear throws as well, so callers cannot empty the dictionary through this interface.
    /// </summary>
    public void Clear()
    {
        throw new NotSupportedException();
    }

    public bool Remove(T0 key)
    {
        throw new NotSupportedException();
    }

    public bool Remove(System.Collections.Generic.KeyValuePair<T0, T1> item)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// TryGetValue is left to subclasses, unlike the indexer, which routes through GetValue.
    /// </summary>
    public abstract bool TryGetValue(T0 key, out T1 value);

    public abstract System.Collections.Generic.ICollection<T1> Values
    {
        get;
    }
}
