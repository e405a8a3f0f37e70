/*
 * Computes table column widths from cell margins and preferred widths, then writes each cell's
 * final width. Layout runs four passes over one shared LayoutState8: per-column bounds from
 * single-column cells, adjustment for cells spanning several columns, table totals, and final
 * assignment through TableColumnWidthCalculator; ResetWidths runs only the first three.
 * CollectColumnWidths must come before ApplySpannedCells, since it fills the list of spanning
 * cells and the column values that ApplySpannedCells copies into working fields. Widths are capped
 * at 31680, and a column with any non-bordered cell gets at least 20.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Tables;

internal sealed class ColumnLayout2
{
    private readonly LayoutState8 state;

    internal ColumnLayout2(TableLayoutNode node)
    {
        state = new LayoutState8(node);
    }

    internal int ColumnCount()
    {
        return state.dxzs();
    }

    internal ColumnWidthState GetColumn(int index)
    {
        return state.dxzr(index);
    }

    internal int TotalWidth()
    {
        return state.dxzl;
    }

    internal int ResolvedWidth()
    {
        return state.dxzk;
    }

    internal void Layout()
    {
        CollectColumnWidths(state);
        ApplySpannedCells(state);
        ComputeTableWidth(state);
        AssignCellWidths(state);
    }

    internal void ResetWidths()
    {
        CollectColumnWidths(state);
        ApplySpannedCells(state);
        ComputeTableWidth(state);
    }

    private static void CollectColumnWidths(LayoutState8 d)
    {
        // A fresh spanning-cell list each pass keeps cells from an earlier run from being
        // processed again.
        d.dxzm = new List<CellEdgeInfo>();
        // allFixed stays true only if every column ends with a positive fitz preference; then coyi
        // is raised to fitv() and coyh below.
        bool allFixed = true;
        for (int column = 0; column < d.dxzs(); column++)
        {
            ColumnWidthState columnState = d.dxzr(column);
            CellEdgeInfo fixedCell = null;
            CellEdgeInfo widestCell = null;
            for (int row = 0; row < d.dxzr(); row++)
            {
                // Cells are fetched with a negated column index; null slots and bordered cells add
                // nothing to the column.
                CellEdgeInfo cell = d.dxzr(row, -column);
                if (cell != null && !cell.HasBorder)
                {
                    columnState.coyh = Math.Max(columnState.coyh, 20);
                    columnState.coyi = Math.Max(columnState.coyi, 20);
                    // Only single-column cells set the column's own bounds, while spanning cells
                    // wait for ApplySpannedCells; widestCell is the cell that last raised coyi.
                    if (cell.Position <= 1)
                    {
                        columnState.coyh = Math.Max(cell.LeftMargin, columnState.coyh);
                        if (cell.RightMargin > columnState.coyi)
                        {
                            columnState.coyi = cell.RightMargin;
                            widestCell = cell;
                        }
                        PreferredWidth width = cell.WidthType;
                        // Out-of-range preferences are clamped: above 31680 becomes 31680 points,
                        // and a negative value becomes Auto.
                        if (width.fitu() > 31680)
                        {
                            width = PreferredWidth.fits(31680);
                        }
                        if (width.fitu() < 0)
                        {
                            width = PreferredWidth.Auto;
                        }
                        switch (width.Type)
                        {
                            case PreferredWidthType.Points:
                                if (width.fitu() > 0 && !columnState.PreferredWidth.fiua())
                                {
                                    // The fixed width is never below the cell's side spaces: width
                                    // 100, left border 10, left space 8, right border 4, right
                                    // space 6 gives max(100, max(5, 8) + max(2, 6)) = 100.
                                    int points = Math.Max(width.fitu(),
                                        Math.Max(cell.LeftBorderHalfWidth / 2, cell.LeftSpace) + Math.Max(cell.RightBorderHalfWidth / 2, cell.RightSpace));
                                    // A larger fixed width wins, and on a tie it is taken only
                                    // from the widest cell, which the check after the row loop
                                    // relies on.
                                    if (!columnState.PreferredWidth.fitz() || points > columnState.PreferredWidth.fitu() ||
                                        points == columnState.PreferredWidth.fitu() && ReferenceEquals(widestCell, cell))
                                    {
                                        columnState.PreferredWidth = PreferredWidth.fits(points);
                                        fixedCell = cell;
                                    }
                                }
                                break;
                            case PreferredWidthType.Percent:
                                // Any percent cell sets dxzn, which is later passed to the
                                // calculator; among percent cells the largest value is kept.
                                d.dxzn = true;
                                if (width.fitu() > 0 && (!columnState.PreferredWidth.fiua() || width.fitu() > columnState.PreferredWidth.fitu()))
                                {
                                    columnState.PreferredWidth = width;
                                }
                                break;
                        }
                    }
                    else
                    {
                        d.dxzm.Add(cell);
                    }
                }
            }
            // A fixed preference narrower than the column's content is dropped to Auto unless it
            // came from the same cell that set that content width.
            if (columnState.PreferredWidth.fitz() && columnState.PreferredWidth.fitu() < columnState.coyi && !ReferenceEquals(fixedCell, widestCell))
            {
                columnState.PreferredWidth = PreferredWidth.Auto;
            }
            // coyi is kept at least coyh and then raised to any fixed preference, so a fixed 150
            // over content of 120 gives coyi 150.
            columnState.coyi = Math.Max(columnState.coyi, columnState.coyh);
            if (columnState.PreferredWidth.fitz() && columnState.PreferredWidth.fitu() > columnState.coyi)
            {
                columnState.coyi = columnState.PreferredWidth.fitu();
            }
            if (!columnState.PreferredWidth.fitz() || columnState.PreferredWidth.fitu() <= 0)
            {
                allFixed = false;
            }
        }
        if (allFixed)
        {
            for (int column = 0; column < d.dxzs(); column++)
            {
                ColumnWidthState fixedColumn = d.dxzr(column);
                fixedColumn.coyi = Math.Max(fixedColumn.coyi, fixedColumn.PreferredWidth.fitv());
                fixedColumn.coyi = Math.Max(fixedColumn.coyi, fixedColumn.coyh);
            }
        }
    }

    private static void ApplySpannedCells(LayoutState8 d)
    {
        // coym, coyk and coyl are reset from the first pass's values, so repeated runs start from
        // the same base.
        ResetColumns(d);
        d.dxzm.Sort();
        var widths = new WidthState();
        int percentTableWidth = 0;
        for (int i = 0; i < d.dxzm.Count; i++)
        {
            CellEdgeInfo cell = d.dxzm[i];
            if (cell.WidthType.fitu() == 0)
            {
                cell.WidthType = PreferredWidth.Auto;
            }
            int first = cell.Index;
            // last is exclusive and clipped to the column count, so a span reaching past the table
            // only touches existing columns.
            int last = Math.Min(first + cell.Position, d.dxzs());
            MeasureSpan(d, cell, widths);
            if (cell.WidthType.fiua())
            {
                DistributePercent(d, cell, first, last, widths.euyl, widths.euyj, widths.euyp,
                     widths.euyn, ref percentTableWidth);
            }
            // euyo is cleared by every spanned column except a Points one whose fitx() holds; when
            // it survives, minimum widths follow preferences, otherwise an Auto column in the span
            // sends the cell to DistributeMinWidths.
            if (widths.euyo)
            {
                DistributeByPreferred(d, first, last, widths.euyi, widths.euyk, widths.euym);
            }
            else if (widths.euyq)
            {
                DistributeMinWidths(d, first, last, widths.euyi, widths.euyj, widths.euyk,
                     widths.euym);
            }
            if (cell.WidthType.fiua())
            {
                for (int column = first; column < last; column++)
                {
                    d.dxzr(column).UpdateMaxWidth();
                }
            }
            else if (widths.euyl > widths.euyj)
            {
                for (int column = first;
                     widths.euyj >= 0 && column < last;
                     column++)
                {
                    ColumnWidthState columnState = d.dxzr(column);
                    int width = Math.Max(columnState.coyl, widths.euyj != 0 ? (int)((float)widths.euyl*(float)columnState.coyl/(float)widths.euyj) : (int)widths.euyl);
                    widths.euyj -= columnState.coyl;
                    widths.euyl -= width;
                    columnState.coyl = width;
                }
            }
        }
        // The percent-derived table width is kept in dxzk for ComputeTableWidth, capped at 31680.
        d.dxzk = Math.Min(percentTableWidth, 31680);
    }

    private static void ComputeTableWidth(LayoutState8 d)
    {
        // dxzk enters holding the percent-derived width from ApplySpannedCells, and the column sum
        // replaces it only if larger.
        int previousWidth = d.dxzk;
        d.dxzk = 0;
        d.dxzl = 0;
        for (int column = 0; column < d.dxzs(); column++)
        {
            ColumnWidthState columnState = d.dxzr(column);
            d.dxzl += columnState.coyk;
            d.dxzk += columnState.coyl;
        }
        d.dxzk = Math.Max(d.dxzk, previousWidth);
        int extra = d.dxzj;
        d.dxzl += extra;
        d.dxzk += extra;
        PreferredWidth tableWidth = d.dxzi;
        // A table preference with fitz and fitx raises dxzl to at least that width and then sets
        // dxzk equal to it.
        if (tableWidth.fitz() && tableWidth.fitx())
        {
            d.dxzl = Math.Max(d.dxzl, tableWidth.fitu());
            d.dxzk = d.dxzl;
        }
    }

    private static void AssignCellWidths(LayoutState8 d)
    {
        // The calculator sets each column's coyg from the chosen width, and cell widths are read
        // from coyg afterwards, so this order is required.
        int tableWidth = d.dxzs(d.dxzl, d.dxzk);
        var calculator = new TableColumnWidthCalculator();
        calculator.DistributeWidths(d, d.dxzn, tableWidth);
        for (int row = 0; row < d.dxzr(); row++)
        {
            for (int column = 0; column < d.dxzs(); column++)
            {
                CellEdgeInfo cell = d.dxzr(row, -column);
                if (cell != null)
                {
                    int width = Math.Min(GetCellWidth(d, cell),
                                        31680);
                    cell.Padding = width;
                }
            }
        }
    }

    private static int GetCellWidth(LayoutState8 d, CellEdgeInfo cell)
    {
        if (cell.Position <= 1)
        {
            return d.dxzr(cell.Index).coyg;
        }
        int width = 0;
        // A spanning cell's width is the sum of coyg over its columns, stopping at the table's
        // last column.
        for (int i = 0; i < cell.Position && cell.Index + i < d.dxzs(); i++)
        {
            width += d.dxzr(cell.Index + i).coyg;
        }
        return width;
    }

    private static void DistributeByPreferred(LayoutState8 d, int first, int last, int currentMin, int targetMin,
                             int preferredTotal)
    {
        int remaining = targetMin;
        int remainingPreferred = preferredTotal;
        // Nothing changes when the current minimum already meets the target.
        if (remaining <= currentMin)
        {
            return;
        }
        for (int column = first; column < last && remainingPreferred > 0; column++)
        {
            ColumnWidthState columnState = d.dxzr(column);
            // Shares follow preference over what remains, so the last column absorbs rounding:
            // target 300 with preferences 100 and 200 gives 100, then 200, each at least the
            // column's current coyk.
            int width = Math.Max(columnState.coyk, remaining*columnState.PreferredWidth.fitu()/remainingPreferred);
            remainingPreferred -= columnState.PreferredWidth.fitu();
            remaining -= width;
            columnState.coyk = width;
        }
    }

    private static void DistributeMinWidths(LayoutState8 d, int first, int last, int currentMin, int maxTotal, int targetMin, int fixedTotal)
    {
        if (targetMin <= currentMin)
        {
            return;
        }
        // Fixed-preference columns first get their preferred width, until the fixed total exceeds
        // the remaining target, and each is subtracted from the running totals.
        for (int column = first; maxTotal >= 0 && column < last; column++)
        {
            ColumnWidthState columnState = d.dxzr(column);
            if (!columnState.PreferredWidth.fitz())
            {
                continue;
            }
            if (fixedTotal > targetMin)
            {
                break;
            }
            int width = Math.Max(columnState.coyk, columnState.PreferredWidth.fitu());
            fixedTotal -= columnState.PreferredWidth.fitu();
            currentMin -= columnState.coyk;
            maxTotal -= columnState.coyl;
            targetMin -= width;
            columnState.coyk = width;
        }
        // Other columns then grow by coyl share but never by more than targetMin - currentMin:
        // coyk 50 and coyl 100 on two columns, target 200, current 100, maxTotal 200 gives 100 to
        // each.
        for (int column = first;
             column < last && (0 <= maxTotal && currentMin < targetMin);
             column++)
        {
            ColumnWidthState columnState = d.dxzr(column);
            if (columnState.PreferredWidth.fitz())
            {
                continue;
            }
            if (targetMin < fixedTotal)
            {
                break;
            }
            int width = Math.Max(columnState.coyk,
                                maxTotal != 0
                                    ? (int)((float)targetMin*columnState.coyl/maxTotal)
                                    : targetMin);
            width = Math.Min(columnState.coyk + (targetMin - currentMin), width);
            maxTotal -= columnState.coyl;
            currentMin -= columnState.coyk;
            targetMin -= width;
            columnState.coyk = width;
        }
    }

    private static void DistributePercent(LayoutState8 d, CellEdgeInfo cell, int first, int last, int targetMax, int currentMax,
                             bool hasFixed, int percentTotal, ref int tableWidth)
    {
        // The cell's percent drops to Auto if its columns already claim more than it or hasFixed
        // is set; the bitwise | gives the same result as || here.
        if (percentTotal > cell.WidthType.fitu() | hasFixed)
        {
            cell.WidthType = PreferredWidth.Auto;
            return;
        }
        int maxWidth = Math.Max(currentMax, targetMax);
        // This is the table width this cell needs: maxWidth*5000/percent rounded up, e.g. 200 at
        // 2500 gives 400; the largest over all cells is kept.
        tableWidth = Math.Max(tableWidth, (int)Math.Ceiling(maxWidth*100f*50f/cell.WidthType.fitu()));
        int remainingPercent = cell.WidthType.fitu() - percentTotal;
        int autoTotal = 0;
        for (int column = first; column < last; column++)
        {
            ColumnWidthState columnState = d.dxzr(column);
            if (!columnState.coym.fiua())
            {
                autoTotal += columnState.coyl;
            }
        }
        // The leftover percent is split over columns without a percent coym by coyl, e.g. 1000
        // over coyl 100 and 300 gives 250 and 750; a share that truncates to 0 leaves the column
        // Auto.
        for (int column = first; column < last && autoTotal > 0; column++)
        {
            ColumnWidthState columnState = d.dxzr(column);
            if (!columnState.coym.fiua())
            {
                int percent = (int)((float)remainingPercent*columnState.coyl/autoTotal);
                autoTotal -= columnState.coyl;
                remainingPercent -= percent;
                if (percent > 0)
                {
                    columnState.coym = PreferredWidth.fits(PreferredWidthType.Percent, percent);
                }
                else
                {
                    columnState.coym = PreferredWidth.Auto;
                }
            }
        }
    }

    private static void MeasureSpan(LayoutState8 d, CellEdgeInfo cell, WidthState widths)
    {
        widths.euyr();
        // The cell's own margins are the targets: euyk from LeftMargin, euyl from RightMargin.
        widths.euyk = cell.LeftMargin;
        widths.euyl = cell.RightMargin;
        int columnCount = d.dxzs();
        int column = cell.Index;
        int remaining = cell.Position;
        // Walks at most Position columns from Index, adding percent and fixed totals and each
        // column's coyk and coyl into euyi and euyj.
        while (column < columnCount && remaining > 0)
        {
            ColumnWidthState columnState = d.dxzr(column);
            switch (columnState.PreferredWidth.Type)
            {
                case PreferredWidthType.Percent:
                    widths.euyn += columnState.PreferredWidth.fitu();
                    widths.euyo = false;
                    break;
                case PreferredWidthType.Points:
                    if (columnState.PreferredWidth.fitx())
                    {
                        widths.euym += columnState.PreferredWidth.fitu();
                        widths.euyp = false;
                    }
                    else
                    {
                        AccumulatePercent(columnState, widths);
                    }
                    break;
                case PreferredWidthType.Auto:
                    widths.euyq = true;
                    AccumulatePercent(columnState, widths);
                    break;
                default:
                    AccumulatePercent(columnState, widths);
                    break;
            }
            remaining--;
            widths.euyi += columnState.coyk;
            widths.euyj += columnState.coyl;
            column++;
        }
    }

    private static void AccumulatePercent(ColumnWidthState columnState, WidthState widths)
    {
        // A column without a percent coym is set to Auto and clears euyp; one with a percent adds
        // it to euyn.
        if (!columnState.coym.fiua())
        {
            columnState.coym = PreferredWidth.Auto;
            widths.euyp = false;
        }
        else
        {
            widths.euyn += columnState.coym.fitu();
        }
        widths.euyo = false;
    }

    private static void ResetColumns(LayoutState8 d)
    {
        int columnCount = d.dxzs();
        for (int column = 0; column < columnCount; column++)
        {
            ColumnWidthState columnState = d.dxzr(column);
            // coym starts as a copy of PreferredWidth so DistributePercent can store derived
            // percents without touching the first pass's preference.
            columnState.coym = columnState.PreferredWidth;
            columnState.coyk = columnState.coyh;
            columnState.coyl = columnState.coyi;
        }
    }
}
