/*
 * Describes one vertical edge of a table cell: its position, its preferred width kind, its spacing
 * and its half border widths. All of these are set once in the constructor from the cell and the
 * cell's format. Instances sort by position, then by order, then by index, so edges at the same
 * position keep a fixed sequence.
 */
using System;
using System.Diagnostics;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class CellEdgeInfo : IComparable<CellEdgeInfo>
{
    /// <summary>
    /// direction picks which edge is described. 0 uses the cell's left margin, the format's spacing
    /// and both half borders. A negative value uses the table's epey() position, with only the
    /// cell's left border, stored as RightBorderHalfWidth. A positive value uses epfb(), with only
    /// the cell's right border, stored as LeftBorderHalfWidth. HasBorder is true only when the cell
    /// has a previous sibling.
    /// </summary>
    internal CellEdgeInfo(TableCellNode cell, int index, int order, int direction)
    {
        this.Index = index;
        this.order = order;
        this.HasBorder = cell.GetPreviousSibling() != null;

        CellFormat2 cf = cell.GetCellFormat();

        if (direction == 0)
        {
            this.Position = cell.GetLeftMargin();
            this.WidthType = cf.bfbe();
            this.LeftSpace = UnitConverter.dpre(cf.bfay());
            this.RightSpace = UnitConverter.dpre(cf.bfbb());
            // Half widths use integer division after UnitConverter.dpre, so an odd value such as 5
            // becomes 2.
            this.LeftBorderHalfWidth = UnitConverter.dpre(cf.bfbl()[BorderType.Left].cady()) / 2;
            this.RightBorderHalfWidth = UnitConverter.dpre(cf.bfbl()[BorderType.Right].cady()) / 2;
        }
        else if (direction < 0)
        {
            this.Position = cell.Table().epey();
            this.WidthType = PreferredWidth.Auto;
            this.LeftSpace = 0;
            this.RightSpace = 0;
            this.LeftBorderHalfWidth = 0;
            this.RightBorderHalfWidth = UnitConverter.dpre(cf.bfbl()[BorderType.Left].cady()) / 2;
        }
        else
        {
            this.Position = cell.Table().epfb();
            this.WidthType = PreferredWidth.Auto;
            this.LeftSpace = 0;
            this.RightSpace = 0;
            this.LeftBorderHalfWidth = UnitConverter.dpre(cf.bfbl()[BorderType.Right].cady()) / 2;
            this.RightBorderHalfWidth = 0;
        }
    }

    public int CompareToObject(object obj)
    {
        // A null or non-CellEdgeInfo argument returns -1, which orders this instance before it.
        // Otherwise the ordering matches CompareTo.
        if (!(obj is CellEdgeInfo)) return -1;

        CellEdgeInfo r = (CellEdgeInfo)obj;
        if (this.Position != r.Position)
            return this.Position.CompareTo(r.Position);
        else if (this.order != r.order)
            return this.order.CompareTo(r.order);

        return this.Index.CompareTo(r.Index);
    }

    /// <summary>
    /// y must be non-null, because its fields are read directly. Equal positions fall back to
    /// order, then to Index.
    /// </summary>
    public int CompareTo(CellEdgeInfo y)
    {
        if (this.Position != y.Position)
            return this.Position.CompareTo(y.Position);
        else if (this.order != y.order)
            return this.order.CompareTo(y.order);

        return this.Index.CompareTo(y.Index);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int Index;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int Position;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly bool HasBorder;

    /// <summary>
    /// LeftMargin, RightMargin and Padding are writable, and the constructor leaves them at zero.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int LeftMargin;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int RightMargin;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal int Padding;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int LeftBorderHalfWidth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int RightBorderHalfWidth;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int LeftSpace;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly int RightSpace;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int order;

    /// <summary>
    /// Every constructor branch replaces this Auto initializer.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal PreferredWidth WidthType = PreferredWidth.Auto;
}
