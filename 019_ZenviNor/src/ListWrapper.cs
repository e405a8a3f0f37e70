/*
 * Passes every IList and ICollection member straight to the list given in the constructor, with no
 * checks or state of its own. Derived classes can reach that list through the protected field.
 */
using System;
using System.Collections;

internal class ListWrapper : IList, ICollection, IEnumerable
{
    protected readonly IList inner;

    /// <summary>
    /// The list is stored as given, so changes made through the wrapper and through the original
    /// list are seen by both. A null list is accepted here and fails with NullReferenceException
    /// only when a member is first used.
    /// </summary>
    public ListWrapper(IList list)
    {
        inner = list;
    }

    public int Add(object value)
    {
        return inner.Add(value);
    }

    public void Clear()
    {
        inner.Clear();
    }

    public bool Contains(object value)
    {
        return inner.Contains(value);
    }

    public int IndexOf(object value)
    {
        return inner.IndexOf(value);
    }

    public void Insert(int index, object value)
    {
        inner.Insert(index, value);
    }

    public bool IsFixedSize
    {
        get { return inner.IsFixedSize; }
    }

    public bool IsReadOnly
    {
        get { return inner.IsReadOnly; }
    }

    public object this[int index]
    {
        get { return inner[index]; }
        set { inner[index] = value; }
    }

    public void Remove(object value)
    {
        inner.Remove(value);
    }

    public void RemoveAt(int index)
    {
        inner.RemoveAt(index);
    }

    public void CopyTo(Array array, int index)
    {
        inner.CopyTo(array, index);
    }

    public int Count
    {
        get { return inner.Count; }
    }

    public bool IsSynchronized
    {
        get { return inner.IsSynchronized; }
    }

    public object SyncRoot
    {
        get { return inner.SyncRoot; }
    }

    /// <summary>
    /// Enumeration uses the inner list's own enumerator, so changing the list while enumerating
    /// behaves as that list defines.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        return inner.GetEnumerator();
    }
}
