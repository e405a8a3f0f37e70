/*
 * Holds an ordered list of RangeBounds entries. Each Add creates a new entry, either from
 * start/end numbers or by parsing text, and returns its index. Lookup is by index or by a linear
 * search on the entry's range string.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class ExtensionSet : CollectionBase
{
    public int Add(int start, int end)
    {
        RangeBounds newCell = new RangeBounds();
        newCell.RangeStart(start);
        newCell.RangeEnd(end);
        this.InnerList.Add(newCell);
        // The returned index is the new entry's position, which is the count minus one after
        // appending.
        return InnerList.Count - 1;
    }
    public int Add(string text)
    {
        RangeBounds newCell = new RangeBounds();
        newCell.ParseRange(text);
        this.InnerList.Add(newCell);
        return InnerList.Count - 1;
    }

    [IndexerName("RangeItem")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public RangeBounds this[int index]
    {   
        get
        {

            return (RangeBounds)InnerList[index];
        }
    }

    /// <summary>
    /// Returns the first entry whose ToRangeString output equals text exactly, or null if none
    /// match or the set is empty.
    /// </summary>
    public RangeBounds FindByName(string text)
    {   RangeBounds sfound =null;
        foreach(RangeBounds cell in this)
        {
            if (cell.ToRangeString() == text)
            {
                sfound = cell;
                break;
            }
        }
        return sfound;
    }

    /// <summary>
    /// Appends a new RangeBounds built from each source entry's start and end, so the two sets hold
    /// separate objects.
    /// </summary>
    internal void AddRange(ExtensionSet other)
    {
        foreach (RangeBounds target in other)
        {
            this.Add(target.RangeStart(), target.RangeEnd());
        }
    }

   
}
