/*
 * Keeps an ordered list of SelectionState3 entries tied to one Worksheet3 owner, filled only
 * through AddNewEntry and read back by index.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class CommentList : CollectionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    internal Worksheet3 owner;

    internal CommentList(Worksheet3 a)
    {
        owner = a;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public SelectionState3 this[int a]
    {
        get
        {
            ArrayList innerList = base.InnerList;
            return (SelectionState3)innerList[a];
        }
    }

    /// <summary>
    /// Appends a new entry and returns its index, which is Count minus one, so the first entry gets
    /// 0.
    /// </summary>
    public int AddNewEntry()
    {
        SelectionState3 value = new SelectionState3();
        base.InnerList.Add(value);
        return base.InnerList.Count - 1;
    }
}
