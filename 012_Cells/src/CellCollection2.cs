/*
 * Keeps LegendEntryItem objects for a ChartItem, looked up by series index; the indexer creates
 * and appends any missing entry, so reading this[i] can grow the list.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class CellCollection2 : CollectionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [TrackedAttribute]
    private ChartItem chart;

    internal CellCollection2(ChartItem chart)
    {
        this.chart = chart;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [IndexerName("cdhr")]
    public LegendEntryItem this[int index]
    {
        get
        {
            LegendEntryItem comment = this.FindItem(index);
            if (comment == null)
            {
                // For example, with entries for series 3 and 7, this[5] builds a new item from
                // chart.bwra() and appends it at position 2.
                comment = new LegendEntryItem(this.chart.bwra(), index);
                this.InnerList.Add(comment);
            }

            return comment;
        }
    }

    internal LegendEntryItem FindItem(int index)
    {
        foreach (LegendEntryItem comment in this.InnerList)
        {
            if (comment.GetSeriesIndex() == index)
            {
                return comment;
            }
        }

        return null;
    }

    internal LegendEntryItem GetAt(int i)
    {
        // Positional access, unlike the indexer, which matches by series index.
        return ((LegendEntryItem)this.InnerList[i]);
    }

    internal void CopyFrom(CellCollection2 comments)
    {
        this.InnerList.Clear();
        for (int i = 0; i < comments.InnerList.Count; i++)
        {
            LegendEntryItem comment2 = (LegendEntryItem)comments.InnerList[i];
            // Each copy is built on this collection's chart, keeping the source order and series
            // indexes.
            LegendEntryItem comment = new LegendEntryItem(this.chart.bwra(), comment2.GetSeriesIndex());
            comment.CopyFrom(comment2);
            this.InnerList.Add(comment);
        }
    }
}
