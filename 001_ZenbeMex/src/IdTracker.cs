/*
 * Joins runs of adjacent, compatible tables under one parent into a single table. Tables come in
 * one at a time. One that can merge with its next sibling table is parked in the newest group on
 * mPrecedingTables, and null is returned. The table that ends a group joins it; the group's column
 * boundaries are pooled into one set of positions that rewrites every row's spans and widths, and
 * the later tables' rows move into the first table, which is returned.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class IdTracker
{
    private bool mNormalStyleMissing;
    private bool mIndentRequired;
    private static readonly int[] sRowKeys;
    private static readonly int[] sExtraKeys;
    private static readonly int[] sAllKeys;

    /// <summary>
    /// Both arrays end sorted ascending, and sAllKeys holds the keys of both. CanMerge passes one
    /// of them to EqualsExcept, so editing a list changes the key set used when first rows are
    /// compared.
    /// </summary>
    static IdTracker()
    {
        sRowKeys = new int[] { 4020, 4040, 4050, 4060, 4070, 4080, 4090, 4100, 4120, 4230, 4250, 4260, 4320, 4360, 4400, 5105, 5106, 5107 };
        sExtraKeys = new int[] { 4005, 4010, 4140, 4251, 4261, 4330, 4340, 5104 };
        Array.Sort(sRowKeys);
        sAllKeys = new int[sRowKeys.Length + sExtraKeys.Length];
        Array.Copy(sRowKeys, sAllKeys, sRowKeys.Length);
        Array.Copy(sExtraKeys, 0, sAllKeys, sRowKeys.Length, sExtraKeys.Length);
        Array.Sort(sAllKeys);
    }

    private readonly Stack<List<Table>> mPrecedingTables = new Stack<List<Table>>();

    /// <summary>
    /// Strict entry: refreshes the missing-style flag, compares with sAllKeys, and always rebuilds
    /// the shared grid when a group closes.
    /// </summary>
    internal Table MergeTable(Table table)
    {
        DetectMissingNormalStyle(table);
        return MergeTableCore(table, true);
    }

    /// <summary>
    /// Loose entry: uses sAllKeys only when both tables have a grid pattern and rebuilds the grid
    /// only when every grouped table has one; otherwise the first table's pattern is marked
    /// Invalidated.
    /// </summary>
    internal Table MergeTableLoose(Table table)
    {
        return MergeTableCore(table, false);
    }

    private Table MergeTableCore(Table table, bool applyPairwiseUnition)
    {
        if (IsMergeableWithNext(table, applyPairwiseUnition))
        {
            PairwiseAutofit(table);
            return null;
        }
        // Only a table whose parent matches the top group's first table closes that group; any
        // other table is returned unchanged.
        if (!IsPrecedingSiblingUnited(table))
        {
            return table;
        }
        List<Table> tables = mPrecedingTables.Pop();
        Table firstTable = tables[0];
        tables.Add(table);
        bool bForceTableWide = true;
        foreach (Table t in tables)
        {
            bForceTableWide = bForceTableWide && t.HasGridPattern();
        }
        if (applyPairwiseUnition || bForceTableWide)
        {
            IndexedList2<object> equalPoints = GetEqualPoints(tables);
            ApplyEqualPoints(tables, equalPoints);
            ValueWrapper colWidth = new ValueWrapper(ConvertToColWidths(equalPoints));
            // The merged widths become the first table's 5107 value, which GetGridColumns reads
            // for tables without a grid pattern.
            firstTable.GetTableProperties().SetValue(5107, colWidth);
        }
        else
        {
            LayoutResult gridPattern = firstTable.GetTableProperties().GetShadingPattern();
            if (gridPattern != null)
            {
                gridPattern.SetKind(LayoutMode3.Invalidated);
            }
        }
        // Uniting comes last because ApplyEqualPoints needs each table's own rows, grid and edge
        // before rows move.
        UniteTables(tables);
        return firstTable;
    }

    private void PairwiseAutofit(Table table)
    {
        if (!IsPrecedingSiblingUnited(table))
        {
            mPrecedingTables.Push(new List<Table>());
        }
        mPrecedingTables.Peek().Add(table);
    }

    private bool IsPrecedingSiblingUnited(Table table)
    {
        if (mPrecedingTables.Count == 0)
        {
            return false;
        }
        return mPrecedingTables.Peek()[0].ParentNode == table.ParentNode;
    }

    /// <summary>
    /// Both tables must be simple. Their first rows need equal GetIndent values, must pass
    /// EqualsExcept with the chosen keys, and must share a layout. NormalizeTableStyle runs on both
    /// before any comparison.
    /// </summary>
    private static bool CanMerge(Table table, Table nextTable, bool useAllKeys)
    {
        if (!table.IsSimple() || !nextTable.IsSimple())
        {
            return false;
        }
        NormalizeTableStyle(table);
        NormalizeTableStyle(nextTable);
        Row firstRow = table.FirstRow;
        Row nextFirstRow = nextTable.FirstRow;
        if (firstRow.GetRowProperties().GetIndent() != nextFirstRow.GetRowProperties().GetIndent())
        {
            return false;
        }
        int[] keys = ((table.HasGridPattern() && nextTable.HasGridPattern()) || useAllKeys) ? sAllKeys : sRowKeys;
        if (!firstRow.GetRowProperties().EqualsExcept(nextFirstRow.GetRowProperties(), keys))
        {
            return false;
        }
        if (!firstRow.HasSameLayout(nextFirstRow))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// If the first row has key 4005, looks up a style by the row's GetIndent value; when one is
    /// found and is not a table style, 4005 is set to 11.
    /// </summary>
    private static void NormalizeTableStyle(Table table)
    {
        TableProperties rowProps = table.FirstRow.GetRowProperties();
        if (rowProps.ContainsKey(4005))
        {
            Style style = table.Document.Styles.FindByIdentifier(rowProps.GetIndent(), false);
            if (style != null && style.Type != StyleType.Table)
            {
                rowProps.SetValue(4005, 11);
            }
        }
    }

    private static bool IsMergeableWithNext(Table table, bool applyPairwiseUnition)
    {
        Node next = table.GetNextSiblingSkippingEmpty();
        return next != null && next.NodeType == NodeType.Table && CanMerge(table, (Table)next, applyPairwiseUnition);
    }

    /// <summary>
    /// Each later table still in the tree hands its range markers, then its children one at a time,
    /// to the table before it and is removed, so rows collect in the first table in group order.
    /// </summary>
    private static void UniteTables(List<Table> tables)
    {
        for (int i = 1; i < tables.Count; i++)
        {
            Table curTable = tables[i];
            if (curTable.ParentNode != null)
            {
                Table previousTable = curTable.GetPreviousSiblingSkippingEmpty() as Table;
                if (previousTable != null)
                {
                    previousTable.MoveRangeMarkers(previousTable.NextSibling, curTable, previousTable.LastChild);
                    while (curTable.FirstChild != null)
                    {
                        previousTable.AppendChild(curTable.FirstChild);
                    }
                    curTable.Remove();
                }
            }
        }
    }

    /// <summary>
    /// Widths are gaps between neighbouring points, so n points give n − 1 columns: 0, 1000, 1500,
    /// 3000 give 1000, 500, 1500. Zero or one point gives an empty list.
    /// </summary>
    private static IntList ConvertToColWidths(IndexedList2<object> equalPoints)
    {
        IntList colWidth = new IntList(Math.Max(equalPoints.GetCount() - 1, 0));
        for (int i = 1; i < equalPoints.GetCount(); i++)
        {
            int width = equalPoints.KeyAt(i) - equalPoints.KeyAt(i - 1);
            colWidth.Add(width);
        }
        return colWidth;
    }

    /// <summary>
    /// Pools the leftmost table's edge, each table's own edge when indentation is required, and the
    /// running sums of each table's grid widths from its edge, for as many columns as its widest
    /// row spans. Two tables at edge 0 with grids 1000, 2000 and 1500, 1500 give 0, 1000, 1500,
    /// 3000.
    /// </summary>
    private IndexedList2<object> GetEqualPoints(List<Table> tables)
    {
        Table leftmostTable = FindLeftmostTable(tables);
        // Sets the indent flag for this group; it is read below and again by ApplyEqualPoints.
        UpdateIndentRequired(leftmostTable);
        IndexedList2<object> equalPoints = new IndexedList2<object>();
        int leftmostEdge = GetTableLeftEdge(leftmostTable);
        InsertPoint(equalPoints, leftmostEdge);
        foreach (Table table in tables)
        {
            int tableEdge = GetTableLeftEdge(table);
            if (IsIndentRequired())
            {
                InsertPoint(equalPoints, tableEdge);
            }
            int position = tableEdge;
            IntList grid = GetGridColumns(table);
            int spansCount = TableSpansCount(table);
            for (int i = 0; i < spansCount; i++)
            {
                position += GetGridWidth(grid, i);
                InsertPoint(equalPoints, position);
            }
        }
        return equalPoints;
    }

    private static Table FindLeftmostTable(List<Table> tables)
    {
        Table leftmostTable = null;
        int minEdge = int.MaxValue;
        foreach (Table table in tables)
        {
            int edge = GetTableLeftEdge(table);
            if (edge < minEdge)
            {
                minEdge = edge;
                leftmostTable = table;
            }
        }
        return leftmostTable;
    }

    /// <summary>
    /// Once the style is found missing, the flag stays set and later calls return early. Otherwise,
    /// when the document and its styles exist, records whether TableNormal is absent.
    /// </summary>
    private void DetectMissingNormalStyle(Table table)
    {
        if (IsNormalStyleMissing())
        {
            return;
        }
        if (table.Document == null || table.Document.Styles == null)
        {
            return;
        }
        SetNormalStyleMissing(table.Document.Styles.FindByIdentifier(StyleIdentifier.TableNormal, false) == null);
    }

    private bool IsNormalStyleMissing()
    {
        return mNormalStyleMissing;
    }

    private void SetNormalStyleMissing(bool value)
    {
        mNormalStyleMissing = value;
    }

    /// <summary>
    /// Table edges become boundaries only when the normal table style is missing and the leftmost
    /// table is not left-aligned.
    /// </summary>
    private void UpdateIndentRequired(Table table)
    {
        SetIndentRequired(IsNormalStyleMissing() && table.Alignment != TableAlignment.Left);
    }

    private bool IsIndentRequired()
    {
        return mIndentRequired;
    }

    private void SetIndentRequired(bool value)
    {
        mIndentRequired = value;
    }

    private static void InsertPoint(IndexedList2<object> equalPoints, int point)
    {
        if (!equalPoints.ContainsKey(point))
        {
            equalPoints[point] = null;
        }
    }

    /// <summary>
    /// Columns past the grid count as 360 wide, as in SumGridWidths; both must agree for row
    /// positions to land on pooled points.
    /// </summary>
    private static int GetGridWidth(IntList grid, int index)
    {
        if (index >= grid.GetCount())
        {
            return 360;
        }
        return grid[index];
    }

    /// <summary>
    /// Falls back from the grid pattern to the stored 5107 widths, then to an empty list, where
    /// every column takes the 360 default.
    /// </summary>
    private static IntList GetGridColumns(Table table)
    {
        IntList grid;
        if (table.HasGridPattern())
        {
            grid = table.GetTableProperties().GetShadingPattern().Values();
        }
        else
        {
            ValueWrapper wrapper = (ValueWrapper)table.GetTableProperties().GetValue(5107);
            grid = wrapper == null ? new IntList() : wrapper.inner;
        }
        TableLayoutEngine.NormalizeWidths(grid);
        return grid;
    }

    /// <summary>
    /// Widest row in grid columns: its GetTopCellMargin value plus its cells' grid spans, so a
    /// value of 1 with spans 2 and 1 counts 4.
    /// </summary>
    private static int TableSpansCount(Table table)
    {
        int literalCount = 0;
        foreach (Row row in table.Rows)
        {
            int cellCount = row.GetRowProperties().GetTopCellMargin();
            foreach (Cell cell in row.Cells)
            {
                cellCount += cell.GetCellProperties().GetGridSpan();
            }
            if (literalCount < cellCount)
            {
                literalCount = cellCount;
            }
        }
        return literalCount;
    }

    /// <summary>
    /// startPoint is the last point, in index order, not past the table's edge. Leading columns end
    /// at a point whose index goes into 5104, and also into 4250 and 4251 as a width from the first
    /// point when indentation is required. Each cell's grid span becomes the number of points it
    /// crosses. Any gap up to the last point becomes row width, with its point count in 5105. With
    /// points 0, 1000, 1500, 3000 and grid 1500, 1500, cells get spans 2 and 1.
    /// </summary>
    private void ApplyEqualPoints(List<Table> tables, IndexedList2<object> equalPoints)
    {
        int lastPointIndex = equalPoints.GetCount() - 1;
        int lastPoint = equalPoints.KeyAt(lastPointIndex);
        int firstPoint = equalPoints.KeyAt(0);
        foreach (Table table in tables)
        {
            IntList grid = GetGridColumns(table);
            int tableEdge = GetTableLeftEdge(table);
            int startPoint = 0;
            for (int i = 0; i < equalPoints.GetCount(); i++)
            {
                int point = equalPoints.KeyAt(i);
                if (point > tableEdge)
                {
                    break;
                }
                startPoint = point;
            }
            foreach (Row row in table.Rows)
            {
                int gridIndex = 0;
                int offset = 0;
                int newOffset = 0;
                // Without leading columns the row starts at startPoint, which lies left of the
                // table's edge when that edge was not pooled.
                int position = startPoint;
                int span = row.GetRowProperties().GetTopCellMargin();
                if (span > 0)
                {
                    newOffset = SumGridWidths(grid, gridIndex, offset, span);
                    position = tableEdge + newOffset;
                }
                int pointIndex = IndexOfPoint(equalPoints, position);
                row.GetRowProperties().SetValue(5104, pointIndex);
                if (pointIndex > 0 && IsIndentRequired())
                {
                    PreferredWidth beforeWidth = PreferredWidth.FromTwips(position - firstPoint);
                    row.GetRowProperties().SetValue(4250, beforeWidth);
                    row.GetRowProperties().SetValue(4251, beforeWidth);
                }
                gridIndex += span;
                offset = newOffset;
                int prevPointIndex = pointIndex;
                foreach (Cell cell in row.Cells)
                {
                    span = cell.GetCellProperties().GetGridSpan();
                    newOffset = SumGridWidths(grid, gridIndex, offset, span);
                    position = tableEdge + newOffset;
                    pointIndex = IndexOfPoint(equalPoints, position);
                    int newSpan = pointIndex - prevPointIndex;
                    cell.GetCellProperties().SetGridSpan(newSpan);
                    PreferredWidth preferredWidth = cell.GetCellProperties().GetPreferredWidth();
                    // Fixed, non-percent preferred widths are reset to the cell's new twip width
                    // when the table does not auto-fit.
                    if (!table.AllowAutoFit && preferredWidth.IsSpecified() && preferredWidth.Type != PreferredWidthType.Percent)
                    {
                        cell.GetCellProperties().SetPreferredWidth(PreferredWidth.FromTwips(newOffset - offset));
                    }
                    gridIndex += span;
                    offset = newOffset;
                    prevPointIndex = pointIndex;
                }
                int remainingWidth = lastPoint - position;
                if (remainingWidth > 0)
                {
                    row.GetRowProperties().SetRowWidthValue(remainingWidth);
                    int gridAfter = lastPointIndex - pointIndex;
                    row.GetRowProperties().SetValue(5105, gridAfter);
                }
            }
        }
    }

    /// <summary>
    /// Edge = max(0, first row's GetSpacing) + cell offset. The offset is half the cell spacing
    /// when TableIndentMode is set and GetCellOffset's value otherwise; a first row without cells
    /// adds 0.
    /// </summary>
    private static int GetTableLeftEdge(Table table)
    {
        int spacing = Math.Max(0, table.FirstRow.GetRowProperties().GetSpacing());
        int cellOffset = 0;
        Cell firstCell = table.FirstRow.FirstCell;
        if (firstCell != null)
        {
            cellOffset = table.Document.GetLayoutSettings().TableIndentMode.IsSet() ? GetHalfCellSpacing(firstCell) : GetCellOffset(firstCell);
        }
        return spacing + cellOffset;
    }

    /// <summary>
    /// Auto-padded cells use half the spacing; others move left by the larger of left padding and
    /// half spacing, so padding 108 with spacing 40 gives −108.
    /// </summary>
    private static int GetCellOffset(Cell cell)
    {
        int cellOffset;
        if (cell.GetCellFormat().IsAutoPadded())
        {
            cellOffset = GetHalfCellSpacing(cell);
        }
        else
        {
            int leftPadding = TableGeometry2.GetLeftPadding(cell);
            int halfSpacing = GetHalfCellSpacing(cell);
            cellOffset = -Math.Max(leftPadding, halfSpacing);
        }
        return cellOffset;
    }

    private static int GetHalfCellSpacing(Cell cell)
    {
        return MathUtil.Divide(TableGeometry2.GetCellSpacing(cell), 2);
    }

    private static int SumGridWidths(IntList grid, int startIndex, int initialWidth, int count)
    {
        int sum = initialWidth;
        for (int i = 0; i < count; i++)
        {
            int index = startIndex + i;
            bool inGrid = index < grid.GetCount();
            sum += inGrid ? grid[index] : 360;
        }
        return sum;
    }

    private static int IndexOfPoint(IndexedList2<object> equalPoints, int point)
    {
        return equalPoints.IndexOfKey(point);
    }
}
