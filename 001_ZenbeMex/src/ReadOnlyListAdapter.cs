/*
 * Exposes an IList<T> through a read-only collection base by forwarding the count, lookup, copy,
 * enumeration and indexing calls to the wrapped list. The list is held by reference, not copied,
 * so later changes to it show through the adapter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ReadOnlyListAdapter<T> : ReadOnlyCollectionBase<T>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IList<T> list;

    internal ReadOnlyListAdapter(IList<T> list)
    {
        // A null list is rejected here, so every forwarded member can use the list without
        // checking.
        if (list == null)
        {
            throw new ArgumentNullException("list");
        }

        this.list = list;
    }

    public override int Count
    {
        get
        {
            return list.Count;
        }
    }

    public override bool Contains(T item)
    {
        return list.Contains(item);
    }

    public override void CopyTo(T[] array, int arrayIndex)
    {
        list.CopyTo(array, arrayIndex);
    }

    public override IEnumerator<T> GetEnumerator()
    {
        return list.GetEnumerator();
    }

    public override int IndexOf(T item)
    {
        return list.IndexOf(item);
    }

    protected override T GetItem(int index)
    {
        return list[index];
    }
}
