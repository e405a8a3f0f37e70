/*
 * Adapts any IList to the ObjectListBase contract by forwarding each shown member to the wrapped
 * list. Contents are not copied, so later changes to the inner list show through. The wrapper
 * holds whatever list it is given and does no checks of its own.
 */
using System;
using System.Collections;
using System.Diagnostics;

/// <summary>
/// Exposes a plain list through the object list base.
/// </summary>
internal sealed class ListWrapper : ObjectListBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IList innerList;

    public ListWrapper(IList list)
    {
        innerList = list;
    }

    public override bool Contains(object value)
    {
        return innerList.Contains(value);
    }

    public override void CopyTo(Array array, int index)
    {
        innerList.CopyTo(array, index);
    }

    public override int Count
    {
        get { return innerList.Count; }
    }

    public override IEnumerator GetEnumerator()
    {
        return innerList.GetEnumerator();
    }

    public override int IndexOf(object value)
    {
        return innerList.IndexOf(value);
    }

    public override bool IsFixedSize
    {
        get { return innerList.IsFixedSize; }
    }

    public override bool IsSynchronized
    {
        get { return innerList.IsSynchronized; }
    }

    public override object SyncRoot
    {
        get { return innerList.SyncRoot; }
    }

    /// <summary>
    /// Supplies elements to the base class by index through the inner list's indexer.
    /// </summary>
    protected override object GetElement(int index)
    {
        return innerList[index];
    }
}
