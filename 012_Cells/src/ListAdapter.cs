/*
 * Exposes an ErrorList through the EntryCollectionBase interface by forwarding each member to the
 * wrapped list. Count, enumeration, copying and synchronisation go to the same-named members,
 * membership goes to ozo(item), and the read-only and fixed-size flags come from ozp() and ozo().
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ListAdapter : EntryCollectionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ErrorList inner;

    /// <summary>
    /// Keeps the list itself, so every query reads the list's state at the time of the call.
    /// </summary>
    public ListAdapter(ErrorList list)
    {
        this.inner = list;
    }

    public override bool Contains(object item) {
        return this.inner.ozo(item);
    }

    public override void CopyTo(Array array, int index) {
        this.inner.CopyTo(array, index);
    }

    public override int Count {
        get {
            return this.inner.Count;
        }
    }

    public override System.Collections.IEnumerator GetEnumerator() {
        return this.inner.GetEnumerator();
    }

    [SpecialName]
    public override bool IsReadOnly() {
        return this.inner.ozp();
    }

    [SpecialName]
    public override bool IsFixedSize() {
        return this.inner.ozo();
    }

    public override bool IsSynchronized {
        get {
            return this.inner.IsSynchronized;
        }
    }

    public override object SyncRoot {
        get {
            return this.inner.SyncRoot;
        }
    }
}
