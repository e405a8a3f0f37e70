/*
 * Keeps the rows of a cell data block in a list and tracks the largest row and column indexes
 * found. The constructor reads initial bounds from fields 322 and 323 of the drawing context's
 * agae() table and then calls ApplyBounds. ApplyBounds passes the collection to agab and stamps
 * the bounds on each row. RecalculateBounds rebuilds the bounds from every value pair. It also
 * clears withinLimits when an index falls outside 0 to 65535.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class RowCollection : CollectionBase
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [Tracked]
    private CellData cellData;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal long maxColumn;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal long maxRow;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal bool withinLimits = true;

    internal RowCollection(CellData data)
    {
        this.cellData = data;
        // A missing field leaves the bound at 0.
        RecordField columnField = this.cellData.GetDrawingContext().agae()[323];
        if (columnField != null)
        {
            this.maxColumn = (long)((int)columnField.GetFieldValue());
        }
        RecordField rowField = this.cellData.GetDrawingContext().agae()[322];
        if (rowField != null)
        {
            this.maxRow = (long)((int)rowField.GetFieldValue());
        }
        this.ApplyBounds();
    }

    public int RowCount()
    {
        return base.InnerList.Count;
    }

    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public Row2 this[int index]
    {
        get
        {
            return (Row2)base.InnerList[index];
        }
    }

    /// <summary>
    /// Both add methods return the new row's index, which is the count minus one.
    /// </summary>
    public int AppendRow()
    {
        Row2 row = new Row2();
        base.InnerList.Add(row);
        return base.InnerList.Count - 1;
    }

    internal int AddRow(Row2 row)
    {
        base.InnerList.Add(row);
        return base.InnerList.Count - 1;
    }

    /// <summary>
    /// The total is the sum of bufu over all rows in list order.
    /// </summary>
    internal int ComputeTotalLength()
    {
        int num = 0;
        for (int i = 0; i < this.RowCount(); i++)
        {
            num += this[i].bufu();
        }
        return num;
    }

    internal void RecalculateBounds()
    {
        this.maxColumn = 0L;
        this.maxRow = 0L;
        this.withinLimits = true;
        for (int i = 0; i < this.RowCount(); i++)
        {
            Row2 row = this[i];
            for (int j = 0; j < row.buft().Count; j++)
            {
                PairCollection pairs = row.buft()[j].aclp();
                if (pairs.Count > 0)
                {
                    for (int k = 0; k < pairs.Count; k++)
                    {
                        ValuePair5 pair = pairs[k];
                        // Any index below zero or above 65535 clears withinLimits; the flag is
                        // set back to true at the start of each rescan.
                        if ((long)pair.GetFirstInt() > 65535L || pair.GetFirstInt() < 0 || (long)pair.GetSecondInt() > 65535L || pair.GetSecondInt() < 0)
                        {
                            this.withinLimits = false;
                        }
                        // The first int of a pair feeds maxRow and the second feeds maxColumn. A
                        // pair (70000, 3) sets maxRow to 70000 and clears withinLimits. Negative
                        // values never raise a bound, because both start at 0.
                        if ((long)pair.GetFirstInt() > this.maxRow)
                        {
                            this.maxRow = (long)pair.GetFirstInt();
                        }
                        if ((long)pair.GetSecondInt() > this.maxColumn)
                        {
                            this.maxColumn = (long)pair.GetSecondInt();
                        }
                    }
                }
            }
        }
    }

    private void ApplyBounds()
    {
        this.cellData.GetDrawingContext().agab(this);
        for (int i = 0; i < this.RowCount(); i++)
        {
            this[i].bufp = this.maxColumn;
            this[i].bufq = this.maxRow;
        }
    }

    /// <summary>
    /// Rows are appended as new Row2 objects filled through bufs, and rows already in the
    /// collection are kept.
    /// </summary>
    internal void CopyRowsFrom(RowCollection other)
    {
        Row2 source = null;
        foreach (Row2 value in other)
        {
            source = value;
            Row2 copy = new Row2();
            copy.bufs(source);
            this.AddRow(copy);
        }
    }
}
