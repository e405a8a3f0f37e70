/*
 * Builds a table row's horizontal layout: a left edge for grid-before, a right edge for
 * grid-after, an ordered list of cell edges, and a running total width. One constructor reads a
 * Row, widening the edge of a vertically merged group instead of adding a new edge. The other
 * reads a CellContext. SetLeftEdgeWidth keeps the total in step with the left edge. Equality
 * compares the edges, the total and the cells in order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ZenbeMex.Tables;

internal sealed class RowLayout
{
    internal RowLayout(Row row, bool usePreferredRowWidth)
    {
        if (row == null)
            throw new ArgumentNullException(StringTable.GetString(1247351603));

        PreferredWidth preferredWidth;
        RowFormat rowFormat = row.GetRowFormat();

        bool isLineTable = TableHelper.IsLineTable(row.ParentTable);

        //Only tables other than presentation insertion/devision line tables will respect preferred row width.
        preferredWidth = (usePreferredRowWidth && !isLineTable) ? rowFormat.GetWidthAttr(4251) : rowFormat.GetWidthAttr(4250);

        // A grid-before of zero or less drops the preferred width. A positive absolute width in
        // twips is rebuilt through FromTwips.
        int gridBefore = rowFormat.GetGridBefore();
        // Allowed values are 0 and 1 + positive whole number
        if (gridBefore <= 0)
            preferredWidth = null;
        else if (preferredWidth != null && preferredWidth.IsAbsolute() && (preferredWidth.GetTwips() > 0))
            preferredWidth = PreferredWidth.FromTwips(preferredWidth.GetTwips()); //In case of row width has inconsistency update row data.
        leftEdge = new ColumnEdge(gridBefore, preferredWidth);

        // The total starts from the left edge's width. In this constructor the right edge's width
        // is never added to it.
        SetTotalWidth(GetLeftEdge().GetWidth());

        PreferredWidth rightWidth = row.GetRowFormat().GetWidthAttr(4260);
        rightEdge = new ColumnEdge(rowFormat.GetGridAfter(), rightWidth);


        // This holds the edge of the current merge group. A None cell ends the group, and a First
        // cell starts a new one.
        ColumnEdge mergingCell = null;

        foreach (Cell c in row.Cells)
        {
            CellFormatting cellFormat = c.GetCellFormatting();

            // All widths participate in calculations, even for cells that are being vertically merged.
            SetTotalWidth(GetTotalWidth() + cellFormat.GetWidth());

            // Only first cell in merging row should be inserted
            // another just must increase width.
            switch (cellFormat.GetVerticalMerge())
            {
                case CellMerge.None:
                    mergingCell = null;
                    cells.Add(new ColumnEdge(c));
                    break;
                case CellMerge.First:
                    mergingCell = new ColumnEdge(c);
                    cells.Add(mergingCell);
                    break;
                case CellMerge.Previous:
                    // A Previous cell with no open group gets its own edge, as if it were
                    // unmerged.
                    if (mergingCell != null)
                        mergingCell.SetWidth(mergingCell.GetWidth() + cellFormat.GetWidth());
                    else
                        cells.Add(new ColumnEdge(c));

                    break;
                default:
                    // Any merge value other than these three aborts the whole layout.
                    throw new InvalidOperationException(StringTable.GetString(1246943988));
            }
        }
    }

    internal RowLayout(CellContext context)
    {
        if (context == null)
            throw new ArgumentNullException(StringTable.GetString(1247351592));

        leftEdge = new ColumnEdge(context.GetGridBefore(), context.GetWidthBefore());
        SetTotalWidth(GetLeftEdge().GetWidth());
        rightEdge = new ColumnEdge(context.GetGridAfter(), context.GetWidthAfter());

        // The loop stops before the cell whose IsLast() is true, so that cell adds no edge and no
        // width.
        for (TableCell cell = context.GetFirstCell(); cell != null && (!cell.IsLast()); cell = cell.GetNext())
        {
            // The value from GetColumnIndex is added to the total and passed to the edge. The
            // edge's width is then overwritten from the borders.
            int width = cell.GetColumnIndex();
            SetTotalWidth(GetTotalWidth() + width);
            BorderSet borders = cell.GetBorders();
            ColumnEdge edge = new ColumnEdge(width, borders.GetPreferredWidth(), cell.GetBorderInfo());
            edge.SetWidth(borders.GetWidth());
            edge.SetVisible(!borders.IsHidden());
            cells.Add(edge);
        }
    }

    internal ColumnEdge GetLeftEdge()
    {
        return leftEdge;
    }

    /// <summary>
    /// The total is shifted by the change in width. For example, if the left edge is 300 and the
    /// total is 1000, setting it to 0 makes the total 700. If the old preferred width had positive
    /// twips, it also becomes Auto.
    /// </summary>
    internal void SetLeftEdgeWidth(int width)
    {
        int value = GetLeftEdge().GetWidth();
        if (width == 0 && GetLeftEdge().GetPreferredWidth().GetTwips() > 0)
            GetLeftEdge().SetPreferredWidth(PreferredWidth.Auto);

        GetLeftEdge().SetWidth(width);
        SetTotalWidth(GetTotalWidth() + (width - value));
    }

    internal ColumnEdge GetRightEdge()
    {
        return rightEdge;
    }

    internal int GetTotalWidth()
    {
        return totalWidth;
    }

    internal void SetTotalWidth(int width)
    {
        totalWidth = width;
    }

    /// <summary>
    /// The live list is returned, so changes made by a caller alter this layout.
    /// </summary>
    internal System.Collections.Generic.IList<ColumnEdge> GetCells()
    {
        return cells;
    }

    /// <summary>
    /// On a row with no cell edges, this and GetLastCell throw from the list indexer.
    /// </summary>
    internal ColumnEdge GetFirstCell()
    {
        return cells[0];
    }

    internal ColumnEdge GetLastCell()
    {
        return cells[cells.Count - 1];
    }


    /// <summary>
    /// ColumnEdge's own Equals decides edge equality. Cells must match pairwise in the same order.
    /// </summary>
    private bool IsEqual(RowLayout other)
    {
        if(!object.Equals(GetLeftEdge(), other.GetLeftEdge()))
            return false;
        if (!object.Equals(GetRightEdge(), other.GetRightEdge()))
            return false;
        if (GetTotalWidth() != other.GetTotalWidth()) 
            return false;
        if (GetCells().Count != other.GetCells().Count)
            return false;
        for (int i = 0; i < GetCells().Count; i++)
            if (!object.Equals(GetCells()[i], other.GetCells()[i]))
                return false;
        return true;
    }

    public override bool Equals(System.Object obj)
    {
        // If parameter is null, return false.
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj)) return true;
        // Only an exact runtime type match can be equal.
        if (obj.GetType() != GetType()) return false;
        return IsEqual((RowLayout)obj);
    }

    /// <summary>
    /// The 397 multiplier wraps silently in the unchecked block. The total width is left out, but
    /// layouts that are equal still hash the same.
    /// </summary>
    public override int GetHashCode()
    {
        unchecked
        {
            int result = leftEdge != null ? leftEdge.GetHashCode() : 0;
            if (rightEdge != null)
                result = (result * 397) ^ rightEdge.GetHashCode();
            
            foreach (ColumnEdge edge in cells)
                result = (result * 397) ^ edge.GetHashCode();
            
            return result;
        }
    }

    private readonly ColumnEdge leftEdge;
    private readonly ColumnEdge rightEdge;
    private int totalWidth;
    private readonly System.Collections.Generic.List<ColumnEdge> cells = new System.Collections.Generic.List<ColumnEdge>();
}
