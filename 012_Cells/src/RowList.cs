/*
 * Holds the CellTag entries of one Worksheet3 in insertion order, allowing additions and
 * insertions only inside the assembly and exposing typed read-only indexing.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class RowList : CollectionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private Worksheet3 owner;

    internal RowList(Worksheet3 sheet)
    {
        owner = sheet;
    }

    internal Worksheet3 GetOwner()
    {
        return owner;
    }

    internal void Add(CellTag tag)
    {
        InnerList.Add(tag);
    }

    internal void Insert(int index, CellTag tag)
    {
        // Out-of-range indexes throw from the underlying ArrayList.
        InnerList.Insert(index, tag);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public CellTag this[int index]
    {
        get
        {
            return (CellTag)InnerList[index];
        }
    }
}
