/*
 * Base class for read-only IDictionary implementations. A subclass supplies membership,
 * enumeration, counts, keys, values and LookupValue, which the indexer getter forwards to. Add,
 * Clear, Remove and the indexer setter throw NotSupportedException, and IsReadOnly returns true,
 * but all are virtual and a subclass may override them.
 */
using System;
using System.Collections;

internal abstract class ReadOnlyLookup : IDictionary
{
    public abstract bool Contains(object p0);
    public abstract void CopyTo(Array p0, int p1);
    public abstract int Count { get; }
    public abstract IDictionaryEnumerator GetEnumerator();
    public abstract bool IsFixedSize { get; }
    public abstract bool IsSynchronized { get; }
    public abstract object SyncRoot { get; }
    public abstract ICollection Keys { get; }
    public abstract ICollection Values { get; }

    protected abstract object LookupValue(object p0);
    public virtual void Add(object a, object b) { throw new NotSupportedException(); }

    public virtual void Clear() { throw new NotSupportedException(); }

    /// <summary>
    /// The non-generic IEnumerable path returns the same IDictionaryEnumerator, so both kinds of
    /// enumeration yield the same entries.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

    public virtual void Remove(object a) { throw new NotSupportedException(); }

    public virtual bool IsReadOnly => true;

    public virtual object this[object a]
    {
        get { return LookupValue(a); }
        set { throw new NotSupportedException(); }
    }
}
