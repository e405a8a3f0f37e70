/*
 * Holds an ordered list of layout items, usually one chain of columns, and applies flags, heights,
 * reset events and solver regrouping to all of them. It also measures the first item and computes
 * an offset from the first column with content or a footnote area.
 */
using System;
using System.Collections.Generic;
internal sealed class NodeRunSet
{
    private readonly IList<LayoutItem4> items;

    internal IList<LayoutItem4> GetItems()
    {
        return items;
    }

    internal NodeRunSet(ColumnNode column)
        : this(CollectColumns(column))
    {
    }

    internal NodeRunSet(IEnumerable<LayoutItem4> items)
    {
        this.items = new List<LayoutItem4>(items);
    }

    internal void Justify()
    {
        SetJustified(true);
    }

    internal void ResetJustify()
    {
        SetJustified(false);
    }

    internal void SetIndent(int value)
    {
        foreach (LayoutItem4 item in items)
        {
            item.SetHeight(value);
        }
    }

    /// <summary>
    /// Whenever the solver reports a change, the scan restarts at index 0, so it ends only after a
    /// full pass with no change; every item must be a ColumnNode.
    /// </summary>
    internal void Regroup()
    {
        LayoutSolver solver = new LayoutSolver();
        int next;
        for (int i = 0; i < items.Count; i = next)
        {
            ColumnNode column = (ColumnNode)(object)items[i];
            bool changed = solver.fale(column, column.Height());
            next = changed ? 0 : (i + 1);
        }
    }

    internal void ResetLevel()
    {
        foreach (LayoutItem4 item in items)
        {
            item.RaiseEvent(NodeKind5.Reset);
        }
    }

    internal int GetWidth()
    {
        ColumnNode column = items[0] as ColumnNode;
        return column.eiwm().epqp() - column.Y();
    }

    internal int MeasureColumnWidth(bool includeAll)
    {
        return ColumnBalancePass.GetMaxExtent((ColumnNode)(object)items[0], includeAll);
    }

    /// <summary>
    /// Stops at the first column with a footnote area on its page, with children, or empty but with
    /// a non-empty blbe; the area cases add that area's total height to its first child's measure,
    /// and no match gives 0.
    /// </summary>
    internal int ComputeOffset()
    {
        _ = (ColumnNode)(object)items[0];
        int offset = 0;
        foreach (ColumnNode column in items)
        {
            if (FootnoteArea.IsFootnoteOnPage(column))
            {
                offset = MeasureEntity(column.blbd().GetFirstElement().FirstChild()) + column.blbd().GetTotalHeight();
                break;
            }
            if (column.HasNoChildren())
            {
                if (column.blbe() != null && !column.blbe().HasNoChildren())
                {
                    offset = MeasureEntity(column.blbe().GetFirstElement().FirstChild()) + column.blbe().GetTotalHeight();
                    break;
                }
                continue;
            }
            offset = MeasureColumn(column);
            break;
        }
        return offset;
    }

    private static int MeasureColumn(ColumnNode column)
    {
        if (column.HasNoChildren())
        {
            return 0;
        }
        int extent = 0;

        LayoutCell cell = column.cqvl();
        // MeasureCell moves cell forward by reference, so the loop ends once it steps past the
        // last cell; the largest extent wins.
        while (cell != null)
        {
            extent = Math.Max(extent, MeasureCell(ref cell));
        }
        return extent;
    }

    private static int MeasureCell(ref LayoutCell cell)
    {
        if (cell == null)
        {
            return 0;
        }
        LayoutCell next = (LayoutCell)(object)cell.NextEntity();
        int extent;
        // A column-owned cell with a successor spans to the end of the successor's measure,
        // recursing and moving cell to the last cell reached. Example: cell at Y 100, next at Y
        // 130 with extent 20 gives 130 + 20 − 100 = 50.
        if (ColumnSelectionRules.IsOwnedByColumn(cell) && next != null)
        {
            extent = next.Y() + MeasureCell(ref next) - cell.Y();
        }
        else
        {
            extent = MeasureEntity(cell);
        }
        cell = next;
        return extent;
    }

    /// <summary>
    /// Only rows and lines can be measured; any other kind throws InvalidOperationException.
    /// </summary>
    private static int MeasureEntity(LayoutEntity entity)
    {
        DocumentPartKinds kind = entity.Kind();
        if (kind != DocumentPartKinds.Row)
        {
            if (kind == DocumentPartKinds.Line)
            {
                return LayoutMeasurer.GetShapeExtent((LayoutCell)(object)entity, false);
            }
        }
        else
        {
            return ((RowNode)(object)entity).baio();
        }
        throw new InvalidOperationException(StringTable.cgza(1246952410));
    }

    /// <summary>
    /// Starts at eiwj of the given column and follows eiwk while each column reports that same
    /// eiwj, so any column of one chain yields the same list; the walk stops at null or a column of
    /// another chain.
    /// </summary>
    private static IEnumerable<LayoutItem4> CollectColumns(ColumnNode column)
    {
        List<LayoutItem4> list = new List<LayoutItem4>();
        ColumnNode first = column.eiwj();
        column = first;
        while (column != null && column.eiwj() == first)
        {
            list.Add((LayoutItem4)column);
            column = column.eiwk();
        }
        return list;
    }

    private void SetJustified(bool justified)
    {
        foreach (LayoutItem4 item in items)
        {
            item.cqvt(justified);
        }
    }
}
