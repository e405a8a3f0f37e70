/*
 * Presents an IItemCollection2 as a SyncCollectionBase by forwarding every override to the wrapped
 * collection. Only the reference is stored, so count, membership, copying, enumeration and the
 * synchronization members reflect the wrapped collection's state at the moment of each call.
 */
using System;
using System.Collections;

internal sealed class CollectionAdapter : SyncCollectionBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]

    private readonly IItemCollection2 _items;

    public CollectionAdapter(IItemCollection2 items)
    {
        // Not null-checked, so a null collection fails only when a member is first used.
        _items = items;
    }

    public override bool Contains(object value) { return _items.ContainsItem(value); }

    public override void CopyTo(Array lArray, int index) { _items.CopyTo(lArray, index); }

    public override int Count { get { return _items.Count; } }

    public override IEnumerator GetEnumerator()
    {
        return _items.GetEnumerator();
    }
    public override bool GetIsFixedSize()
    {
        return _items.IsReadOnly();
    }
    public override bool GetIsReadOnly()
    {
        return _items.IsEmpty();
    }
    public override bool IsSynchronized { get { return _items.IsSynchronized; } }

    public override object SyncRoot { get { return _items.SyncRoot; } }
}
