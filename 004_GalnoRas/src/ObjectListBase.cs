/*
 * Base for read-only non-generic lists. Every mutating IList member throws NotSupportedException
 * unless a subclass overrides it, and IsReadOnly reports true.
 */
using System;
using System.Collections;

internal abstract class ObjectListBase : IList
{
    public abstract bool Contains(object value);
    public abstract void CopyTo(Array array, int index);
    public abstract int Count { get; }
    public abstract System.Collections.IEnumerator GetEnumerator();
    public abstract int IndexOf(object value);
    public abstract bool IsFixedSize { get; }
    public abstract bool IsSynchronized { get; }
    public abstract object SyncRoot { get; }

    /// <summary>
    /// The indexer getter routes here, so subclasses supply element lookup without overriding the
    /// indexer itself.
    /// </summary>
    protected abstract object GetElement(int index);

    public virtual int Add(object value)
    {
        throw new NotSupportedException();
    }
    public virtual void Clear()
    {
        throw new NotSupportedException();
    }
    public virtual void Insert(int index, object value)
    {
        throw new NotSupportedException();
    }

    public virtual bool IsReadOnly
    {
        get { return true; }
    }

    public virtual void Remove(object value)
    {
        throw new NotSupportedException();
    }
    public virtual void RemoveAt(int index)
    {
        throw new NotSupportedException();
    }

    public virtual object this[int index]
    {
        get { return GetElement(index); }
        // Assigning through the indexer throws unless a subclass overrides it, while reads go to
        // GetElement.
        set { throw new NotSupportedException(); }
    }
}
