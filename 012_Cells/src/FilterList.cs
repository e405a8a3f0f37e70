/*
 * Typed list of CellFormula entries on CollectionBase; AddItem appends and the indexer casts back.
 */
using System.Collections;

internal sealed class FilterList : System.Collections.CollectionBase
{
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public CellFormula this[int a]
    {
        get
        {
            // An out-of-range index throws from the underlying list.
            return (CellFormula)InnerList[a];
        }
    }

    internal void AddItem(CellFormula a)
    {
        InnerList.Add(a);
    }
}
