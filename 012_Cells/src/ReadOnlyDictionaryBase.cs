/*
 * Serves as the base for read-only IDictionary types. Add, Clear, Remove and the indexer setter
 * throw NotSupportedException, and IsReadOnly reports true. Indexer reads go to the abstract
 * LookupValue, and the non-generic GetEnumerator forwards to the abstract one that returns an
 * IDictionaryEnumerator.
 */
using System;
using System.Collections;

abstract class ReadOnlyDictionaryBase : IDictionary
{
    public abstract bool Contains(object key);

    public virtual void Add(object obj, object value)
    {
        throw new NotSupportedException();
    }

    public virtual void Clear()
    {
        throw new NotSupportedException();
    }

    public abstract void CopyTo(Array array, int index);

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public virtual void Remove(object obj)
    {
        throw new NotSupportedException();
    }

    public abstract int Count { get; }

    public abstract System.Collections.IDictionaryEnumerator GetEnumerator();

    public abstract bool IsFixedSize { get; }

    public virtual bool IsReadOnly { get { return true; } }

    public abstract bool IsSynchronized { get; }

    public virtual object this[object obj]
    {
        get
        {
            return LookupValue(obj);
        }
        set
        {
            throw new NotSupportedException();
        }
    }

    public abstract object SyncRoot { get; }

    public abstract System.Collections.ICollection Keys { get; }

    public abstract System.Collections.ICollection Values { get; }

    /// <summary>
    /// Supplies the value for every indexer read; subclasses decide what a missing key returns.
    /// </summary>
    protected abstract object LookupValue(object key);
}
