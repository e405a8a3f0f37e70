using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class TableLayoutBuilder
{
    /// <summary>
    /// Every row, cell and border operation reads this table, and the constructor builds the whole
    /// grid from it.
    /// </summary>
    private readonly Table mTable;
    private readonly Boolean mFormattingEnabled;
    private readonly Boolean mLoadTableBorders;
    private readonly Boolean mUseBaseCellBorders;
    private readonly Boolean mIncludeMergedCells;
    private Boolean mLeftBorder;
    private Boolean mRightBorder;
    private Boolean mTopBorder;
    private Boolean mBottomBorder;
    private Boolean mHorizontalBorders;
    private Boolean mVerticalBorders;
    private Border mBorder;
    private Int32 mRowIndex;
    private Int32 mColumnIndex;
    private bool mHasUnmergedRows;
    private bool mHasEmptyRow;

    internal TableLayoutBuilder(Table table)
        : this(table, 0)
    {
    }

    /// <summary>
    /// Holds grid positions as keys, with null values. Keys are read by index as column boundaries,
    /// and a column's width is the difference between two neighbouring keys. The column count is
    /// therefore one less than the key count.
    /// </summary>
    private readonly IndexedList2<object> mColumns = new IndexedList2<object>();
    /// <summary>
    /// Holds one layout per table row, in row order. Each layout has exactly GetColumnCount()
    /// slots.
    /// </summary>
    private readonly List<RowLayout> mRows = new List<RowLayout>();

    /// <summary>
    /// The steps must run in this order. Columns must be known before CreateGrid sizes each row.
    /// Slots must be filled before spans are counted. Row spans must exist before ProcessRowHeights
    /// turns them into visible spans. Passing 0 as options, as the one-argument constructor does,
    /// leaves both option flags off.
    /// </summary>
    internal TableLayoutBuilder(Table table, TableBuildOptions options)
    {
        mTable = table;
        mFormattingEnabled = true;
        mLoadTableBorders = false;
        mUseBaseCellBorders = (options & TableBuildOptions.UseBaseCellBorders) != 0;
        mIncludeMergedCells = (options & TableBuildOptions.IncludeMergedCells) != 0;

        // ProcessColumnWidth collects the boundaries. Only the columns between them exist, so with
        // a single boundary GetColumnCount() is 0 and the constructor stops here.
        ProcessColumnWidth();

        // If table doesn't have any columns then exit
        if (GetColumnCount() == 0)
            return;

        CreateGrid();
        AdjustHorizontalSpans();
        AdjustVerticalSpans();
        ProcessRowHeights();
        // mHasEmptyRow is set by FillMissingCells during CreateGrid. Outer border handling
        // therefore runs only when some row was padded with empty slots.
        if (mHasEmptyRow)
            ProcessOuterBorders();
        MarkFixedRows();
    }

    internal void ResetRowIndex()
    {
        mRowIndex = 0;
    }

    internal void AdvanceRow()
    {
        mRowIndex += 1;
    }

    /// <summary>
    /// Starting at -1 and advancing once puts the cursor on the first usable column. That is column
    /// 0 when merged cells are included, otherwise the first slot whose properties are not hidden.
    /// </summary>
    internal void ResetColumn()
    {
        mColumnIndex = -1;
        AdvanceColumn();
    }

    internal void AdvanceColumn()
    {
        // With merged cells included, every slot is visited. Otherwise hidden slots are skipped.
        // The loop ends at the first non-hidden slot, or when GetCurrentCell() returns null past
        // the last column or row.
        if (mIncludeMergedCells)
        {
            mColumnIndex += 1;
        }
        else
        {
            do
            {
                mColumnIndex += 1;
            }
            while (GetCurrentCell() != null && GetCurrentCell().GetProperties().IsHidden());
        }
    }

    internal int GetColumnWidth(int start)
    {
        return GetColumnWidth(start, 1);
    }

    /// <summary>
    /// Gives the distance between two boundaries. Example: keys 0, 100, 250 and start 0, span 2
    /// give 250 - 0 = 250.
    /// </summary>
    private int GetColumnWidth(int start, int span)
    {
        return GetGridPosition(start + span) - GetGridPosition(start);
    }

    internal int[] GetColumnWidths()
    {
        // Sized one smaller than the key count, so each entry is the width of one column.
        var result = new int[mColumns.GetCount() - 1];

        for (int i = 0; i < result.Length; i++)
            result[i] = GetColumnWidth(i);

        return result;
    }

    internal int GetGridPosition(int index)
    {
        return mColumns.GetKeyAt(index);
    }

    internal Table GetTable()
    {
        return mTable;
    }

    internal int GetColumnCount()
    {
        return mColumns.GetCount() - 1;
    }

    internal int GetTotalWidth()
    {
        return GetColumnWidth(0, GetColumnCount());
    }

    /// <summary>
    /// Returns null once AdvanceRow has moved past the last row. Callers use that to detect the end
    /// of the table.
    /// </summary>
    internal RowLayout GetCurrentRow()
    {
        if (mRowIndex >= mRows.Count) return null;
        return mRows[mRowIndex];
    }

    internal CellSlot GetCurrentCell()
    {
        // Returns null when there is no current row or the column cursor is past the last column.
        // The skip loop in AdvanceColumn depends on this to stop.
        if (GetCurrentRow() == null || mColumnIndex >= GetColumnCount()) return null;
        return GetCurrentRow().GetCells()[mColumnIndex];
    }

    private void ProcessColumnWidth()
    {
        // Each row adds its start position and then the running end position after each of its
        // cells. Example: a row starting at 0 with cell spans 2 and 1 adds 0, 2, 3. A row starting
        // at 0 with spans 1 and 2 adds 0, 1, 3. Together the grid becomes 0, 1, 2, 3, which is
        // three columns.
        for (Row row = mTable.FirstRow; row != null; row = row.NextRow)
        {
            int colPos = GetColumnPos(row);
            mColumns[colPos] = null;

            foreach (Cell cell in row.Cells)
            {
                colPos += GetCellMergeSpan(cell);
                mColumns[colPos] = null;
            }
        }
    }

    private void CreateGrid()
    {
        RowCollection rows = mTable.Rows;
        int rowCount = rows.Count;
        mHasUnmergedRows = false;

        for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
        {
            // Every slot is filled later by padding, by a real cell or by a shared slot covering a
            // span, so the span passes can read each slot.
            RowLayout layout = new RowLayout(GetColumnCount(), rows[rowIndex]);
            mRows.Add(layout);
            FillMissingCells(layout);

            CellCollection cells = layout.GetRow().Cells;
            int cellCount = cells.Count;
            bool hasSpannedCell = false;

            for (int cellIndex = 0; cellIndex < cellCount; cellIndex++)
            {
                Cell cell = cells[cellIndex];
                CellProperties cellProps = cell.GetCellProperties().GetExpandedProperties();
                int span = GetCellMergeSpan(cell);

                // Hidden cells with a merge span of 0 take no slot. Every other cell goes into the
                // slot at the column where its grid position starts.
                if (!cellProps.IsHidden() || span != 0)
                {
                    CellSlot slot = CellSlot.Create(cellProps, cell);
                    int gridPos = GetColumnPos(layout.GetRow(), cellIndex);
                    int startColumn = mColumns.IndexOfKey(gridPos);
                    // endColumn is the boundary after the cell's span. Example: keys 0..4 and a
                    // cell at position 2 with span 2 give startColumn 2 and endColumn 4.
                    int endColumn = mColumns.IndexOfKey(gridPos + GetCellMergeSpan(cell));
                    layout.GetCells()[startColumn] = slot;

                    Cell lastMergedCell = cell;
                    Cell bottomMergedCell = cell;

                    // For a cell that starts a horizontal merge, the following cells in the row
                    // are scanned while they continue it. The last one supplies the 3140 border.
                    if (cellProps.GetHorizontalMerge() == CellMerge.First)
                    {
                        for (int next = cellIndex + 1; next < cellCount; next++)
                        {
                            Cell nextCell = cells[next];
                            if (nextCell.GetCellProperties().GetExpandedProperties().GetHorizontalMerge() != CellMerge.Previous)
                                break;
                            lastMergedCell = nextCell;
                        }
                    }

                    // For a cell that starts a vertical merge, lower rows are scanned at the same
                    // grid position while they continue it. The last one supplies the 3130 border,
                    // so the merged block takes that edge from its far end.
                    if (cellProps.GetVerticalMerge() == CellMerge.First)
                    {
                        for (int next = rowIndex + 1; next < rowCount; next++)
                        {
                            Cell belowCell = GetCellByPos(rows[next], gridPos);
                            if (belowCell == null || belowCell.GetCellProperties().GetExpandedProperties().GetVerticalMerge() != CellMerge.Previous)
                                break;
                            bottomMergedCell = belowCell;
                        }
                    }

                    CellProperties borders = slot.GetProperties();

                    CopyBorder(borders, cell, 3110);
                    CopyBorder(borders, cell, 3120);
                    CopyBorder(borders, bottomMergedCell, 3130);
                    CopyBorder(borders, lastMergedCell, 3140);
                    CopyBorder(borders, cell, 3150);
                    CopyBorder(borders, cell, 3160);

                    // The same border ids are stored twice: once in the slot's properties above,
                    // and once in the slot's own border store here.
                    CopyBorder(slot, cell, 3110);
                    CopyBorder(slot, cell, 3120);
                    CopyBorder(slot, bottomMergedCell, 3130);
                    CopyBorder(slot, lastMergedCell, 3140);
                    CopyBorder(slot, cell, 3150);
                    CopyBorder(slot, cell, 3160);

                    // These ids are copied with inheritance only when UseBaseCellBorders was
                    // requested. Otherwise only values set directly on the cell are copied.
                    CopyInnerBorder(borders, cell, 3070);
                    CopyInnerBorder(borders, cell, 3090);
                    CopyInnerBorder(borders, cell, 3080);
                    CopyInnerBorder(borders, cell, 3100);

                    // The columns a spanned cell covers after its first one get shared slots built
                    // from the same border properties. In the example above, column 3 gets a
                    // shared slot.
                    for (int col = startColumn + 1; col < endColumn; col++)
                        layout.GetCells()[col] = CellSlot.CreateShared(borders, cell);

                    if (endColumn - startColumn > 1)
                        hasSpannedCell = true;
                }
            }

            // mHasUnmergedRows becomes true as soon as any row has no cell that covers more than
            // one grid column.
            if (!hasSpannedCell)
                mHasUnmergedRows = true;
        }
    }

    private void CopyBorder(CellProperties destBorders, Cell source, int borderType)
    {
        CopyBorder(mFormattingEnabled, destBorders, source, borderType);
    }

    private void CopyBorder(CellSlot destSlot, Cell source, int borderType)
    {
        IItemAccessor sourceProps = source;
        Border border = (Border)sourceProps.GetDirectAttr(borderType);

        // When the cell's own border is missing or none and formatting is on, the inherited value
        // is used instead. The result may still be null and is stored as is.
        if (mFormattingEnabled)
        {
            if (border == null || border.IsNone())
                border = (Border)source.FetchInheritedAttr(borderType);
        }

        destSlot.SetBorder(borderType, border);
    }

    private void CopyInnerBorder(CellProperties destBorders, Cell source, int borderType)
    {
        CopyBorder(mUseBaseCellBorders, destBorders, source, borderType);
    }

    private static void CopyBorder(bool inherited, CellProperties destBorders, Cell sourceCell, int borderType)
    {
        IItemAccessor sourceProps = sourceCell;
        // Only the inherited path reads inherited values. The direct path sees just what is set on
        // the cell itself.
        object border = inherited ? sourceProps.FetchAttr(borderType) : sourceProps.GetDirectAttr(borderType);

        // When the table allows cell spacing and the cell sets no value itself, ids 3110 and 3130
        // come from row attribute 4090, and ids 3120 and 3140 from row attribute 4100. Other ids
        // keep the value fetched above.
        if (inherited && sourceCell.GetTableFormat().AllowCellSpacing && sourceProps.GetDirectAttr(borderType) == null)
        {
            IIndexedAccessor rowProps = sourceCell.ParentRow;

            switch (borderType)
            {
                case 3110:
                case 3130:
                    {
                        border = rowProps.FetchRowAttr(4090);
                        break;
                    }
                case 3120:
                case 3140:
                    {
                        border = rowProps.FetchRowAttr(4100);
                        break;
                    }
            }
        }

        // A null result leaves the destination unchanged, so earlier values are not cleared.
        if (border != null) destBorders.SetAttr(borderType, border);
    }

    private void FillMissingCells(RowLayout layout)
    {
        int colIndex;

        // Slots before the row's start position and after its last cell are padded. Example: keys
        // 0..4 with a row spanning 1 to 3 leave slots 0 and 3 empty.
        int startColumn = mColumns.IndexOfKey(GetColumnPos(layout.GetRow()));
        for (colIndex = 0; colIndex < startColumn; colIndex++)
            layout.GetCells()[colIndex] = CellSlot.CreateEmpty();

        int endPos = GetColumnPos(layout.GetRow(), layout.GetRow().Cells.Count);
        int endColumn = mColumns.IndexOfKey(endPos);
        for (colIndex = endColumn; colIndex < GetColumnCount(); colIndex++)
            layout.GetCells()[colIndex] = CellSlot.CreateEmpty();

        // Once set, this flag stays true for the rest of the build.
        if (startColumn > 0 || endColumn < GetColumnCount())
            mHasEmptyRow = true;
    }

    /// <summary>
    /// Each row is scanned from right to left. Each continuation slot adds one to the count, and
    /// the first slot that is not a continuation takes the accumulated span and its width. Example:
    /// First, Previous, Previous, None gives the None slot span 1. The First slot gets span 3 and
    /// width GetGridPosition(3) - GetGridPosition(0). Any other merge value throws.
    /// </summary>
    private void AdjustHorizontalSpans()
    {
        for (var rowIndex = 0; rowIndex < mRows.Count; rowIndex++)
        {
            var span = 1;

            for (var colIndex = GetColumnCount() - 1; colIndex >= 0; colIndex--)
            {
                CellSlot cell = mRows[rowIndex].GetCells()[colIndex];

                switch (cell.GetProperties().GetHorizontalMerge())
                {
                    case CellMerge.None:
                    case CellMerge.First:
                        cell.GetProperties().SetWidth(GetColumnWidth(colIndex, span));
                        cell.SetColumnSpan(span);
                        span = 1;
                        break;

                    case CellMerge.Previous:
                        span += 1;
                        break;

                    default:
                        throw new InvalidOperationException(StringTable2.Lookup(-2076320981));
                }
            }
        }
    }

    /// <summary>
    /// Works the same way as AdjustHorizontalSpans, but per column and from the bottom row upward.
    /// A span only counts rows below the slot, so it never reaches past the last row.
    /// </summary>
    private void AdjustVerticalSpans()
    {
        for (var colIndex = 0; colIndex < GetColumnCount(); colIndex++)
        {
            var span = 1;

            for (var rowIndex = mRows.Count - 1; rowIndex >= 0; rowIndex--)
            {
                CellSlot cell = mRows[rowIndex].GetCells()[colIndex];

                switch (cell.GetProperties().GetVerticalMerge())
                {
                    case CellMerge.None:
                    case CellMerge.First:
                        cell.SetRowSpan(span);
                        span = 1;
                        break;

                    case CellMerge.Previous:
                        span += 1;
                        break;

                    default:
                        throw new InvalidOperationException(StringTable2.Lookup(-2076320981));
                }
            }
        }
    }

    private void ProcessOuterBorders()
    {
        // When table borders are loaded, mBorder is created only if at least one edge or inner
        // flag is set. With mBorder null, ProcessBorderCell still copies borders from the rows
        // above and below, but does nothing else.
        if (mLoadTableBorders)
        {
            TableProperties tableProps = mTable.FirstRow.GetRowProperties().GetTableProperties();
            mLeftBorder = tableProps.HasBorder(4060);
            mRightBorder = tableProps.HasBorder(4080);
            mTopBorder = tableProps.HasBorder(4050);
            mBottomBorder = tableProps.HasBorder(4070);
            mHorizontalBorders = tableProps.HasBorder(4090);
            mVerticalBorders = tableProps.HasBorder(4100);

            bool hasBorders = mLeftBorder || mRightBorder || mTopBorder || mBottomBorder || mHorizontalBorders || mVerticalBorders;
            mBorder = hasBorders ? new Border(LineStyle.None, 0, ColorValue2.Empty) : null;
        }

        for (int rowIndex = 0; rowIndex < mRows.Count; rowIndex++)
        {
            RowLayout layout = mRows[rowIndex];

            // This walks inward from the left edge while slots are empty, then from the right
            // edge. It stops at the first present slot, so only the leftmost and rightmost present
            // cells on each row are updated.
            for (int colIndex = 0; colIndex < GetColumnCount() && !ProcessBorderCell(layout.GetCells()[colIndex], rowIndex, colIndex); colIndex++)
            {
            }

            // Run from the right edge, this stops at the rightmost present slot. When a row has
            // only one present slot, that slot is processed by both scans.
            for (int colIndex = GetColumnCount() - 1; colIndex >= 0 && !ProcessBorderCell(layout.GetCells()[colIndex], rowIndex, colIndex); colIndex--)
            {
            }
        }
    }

    /// <summary>
    /// Returns whether the slot is present, which ends the scans in ProcessOuterBorders. A present
    /// slot takes id 3130 of the row above as its 3110, and id 3110 of the row below as its 3130.
    /// </summary>
    private bool ProcessBorderCell(CellSlot slot, int rowIndex, int colIndex)
    {
        var hasCell = slot.IsPresent();

        if (hasCell)
        {
            CellProperties borders = slot.GetProperties();
            bool firstRow = rowIndex == 0;
            bool lastRow = rowIndex == mRows.Count - 1;

            var attachPrevRow = !firstRow && TransformBorder(borders, 3110, mRows[rowIndex - 1].GetCells()[colIndex].GetProperties(), 3130);
            var attachNextRow = !lastRow && TransformBorder(borders, 3130, mRows[rowIndex + 1].GetCells()[colIndex].GetProperties(), 3110);

            // On each side, an outer edge gets mBorder when the matching table flag is set. An
            // inner side gets it only when the inner flag is set and no border was taken from the
            // neighbour. Borders from the neighbouring columns are copied only inside this branch.
            if (mBorder != null)
            {
                if ((firstRow && mTopBorder) || (!firstRow && mHorizontalBorders && !attachPrevRow))
                    borders.SetTopBorder(mBorder);

                if ((lastRow && mBottomBorder) || (!lastRow && mHorizontalBorders && !attachNextRow))
                    borders.SetBottomBorder(mBorder);

                var firstColumn = colIndex == 0;
                var lastColumn = colIndex == GetColumnCount() - 1;
                var attachPrevColumn = !firstColumn && TransformBorder(borders, 3120, mRows[rowIndex].GetCells()[colIndex - 1].GetProperties(), 3140);
                var attachNextColumn = !lastColumn && TransformBorder(borders, 3140, mRows[rowIndex].GetCells()[colIndex + 1].GetProperties(), 3120);

                if ((firstColumn && mLeftBorder) || (!firstColumn && mVerticalBorders && !attachPrevColumn))
                    borders.SetLeftBorder(mBorder);

                if ((lastColumn && mRightBorder) || (!lastColumn && mVerticalBorders && !attachNextColumn))
                    borders.SetRightBorder(mBorder);
            }
        }

        return hasCell;
    }

    /// <summary>
    /// Copies the neighbour's srcId attribute into dstId when it has one. Returns whether a value
    /// was copied, so a null neighbour value leaves thisBorders unchanged and returns false.
    /// </summary>
    private static bool TransformBorder(CellProperties thisBorders, int dstId, CellProperties otherBorders, int srcId)
    {
        var destBorder = otherBorders.GetAttr(srcId);
        var isAttach = destBorder != null;

        if (destBorder != null)
            thisBorders.SetAttr(dstId, destBorder);

        return isAttach;
    }

    internal bool IsPaddingNeeded()
    {
        return mHasEmptyRow;
    }

    internal bool HasUnmergedRows()
    {
        return mHasUnmergedRows;
    }

    /// <summary>
    /// The three steps depend on each other. The merged-row counts feed both the height merge and
    /// the visible spans.
    /// </summary>
    private void ProcessRowHeights()
    {
        MarkMergedRows();
        MergeRowHeights();
        AdjustVisibleRowSpans();
    }

    /// <summary>
    /// A row is fully merged when every slot continues a vertical merge. mergedCount is a running
    /// total that includes the current row. Example: normal, fully merged, normal rows get counts
    /// 0, 1, 1.
    /// </summary>
    private void MarkMergedRows()
    {
        int mergedCount = 0;
        bool isMerged;

        foreach (RowLayout layout in mRows)
        {
            isMerged = true;

            foreach (CellSlot slot in layout.GetCells())
            {
                if (slot.GetProperties().GetVerticalMerge() != CellMerge.Previous)
                {
                    isMerged = false;
                    break;
                }
            }

            if (isMerged)
                mergedCount++;

            layout.SetIsFullyMerged(isMerged);
            layout.SetMergedRowCount(mergedCount);
        }
    }

    /// <summary>
    /// The heights of consecutive fully merged rows are added to the last row before them that is
    /// not fully merged. Example: heights 20, 15 (merged), 10 give the first row 15 + 20 = 35. The
    /// check after the loop handles merged rows at the end of the table.
    /// </summary>
    private void MergeRowHeights()
    {
        double mergedHeight = 0d;
        RowLayout targetRow = mRows[0];

        foreach (RowLayout layout in mRows)
        {
            if (layout.IsFullyMerged())
            {
                mergedHeight += GetRowHeight(layout.GetRow());
            }
            else
            {
                if (mergedHeight > 0d)
                    targetRow.SetHeight(mergedHeight + GetRowHeight(targetRow.GetRow()));

                targetRow = layout;
                mergedHeight = 0d;
            }
        }

        if (mergedHeight > 0d)
            targetRow.SetHeight(mergedHeight + GetRowHeight(targetRow.GetRow()));
    }

    /// <summary>
    /// The fully merged rows inside a span are subtracted from it. Example: a span of 3 starting at
    /// a row with count 0 and ending at a row with count 1 becomes a visible span of 2.
    /// </summary>
    private void AdjustVisibleRowSpans()
    {
        for (int rowIndex = 0; rowIndex < mRows.Count; rowIndex++)
        {
            RowLayout layout = mRows[rowIndex];

            foreach (CellSlot slot in layout.GetCells())
            {
                if (slot.GetRowSpan() > 1)
                {
                    RowLayout endRow = mRows[rowIndex + slot.GetRowSpan() - 1];
                    slot.SetVisibleRowSpan(slot.GetRowSpan() - (endRow.GetMergedRowCount() - layout.GetMergedRowCount()));
                }
            }
        }
    }

    /// <summary>
    /// Takes the larger of the row's format height and the line spacing of the first cell's first
    /// paragraph break font at regular style. Rows without a first cell or paragraph use only the
    /// format height.
    /// </summary>
    private static double GetRowHeight(Row row)
    {
        double fontHeight = 0d;

        if (row.FirstCell != null && row.FirstCell.FirstParagraph != null)
        {
            Font font = row.FirstCell.FirstParagraph.ParagraphBreakFont;
            fontHeight = row.Document.GetFontProvider().GetFont(font.Name, (float)font.Size, System.Drawing.FontStyle.Regular).GetLineSpacing();
        }

        return Math.Max(row.RowFormat.Height, fontHeight);
    }

    /// <summary>
    /// A row's starting grid position is the table's grid offset plus the row's cell width value
    /// from its table properties.
    /// </summary>
    private static int GetColumnPos(Row row)
    {
        var pos = row.GetRowProperties().GetTableProperties();

        return row.ParentTable.GetGridOffset() + pos.GetCellWidthValue();
    }

    /// <summary>
    /// Adds the merge spans of the first index cells to the row's start position. With index equal
    /// to the cell count, this gives the row's end position.
    /// </summary>
    private static int GetColumnPos(Row row, int index)
    {
        var position = GetColumnPos(row);

        CellCollection cells = row.Cells;
        for (int i = 0; i < index; i++)
            position += GetCellMergeSpan(cells[i]);

        return position;
    }

    /// <summary>
    /// Walks the cells and returns the first one whose start equals index. Returns null when the
    /// row starts after index or no cell starts exactly there. A zero-span cell shares its start
    /// with the next cell, so it is found first.
    /// </summary>
    private static Cell GetCellByPos(Row row, int index)
    {
        int rowPosition = GetColumnPos(row);

        if (rowPosition <= index)
        {
            foreach (Cell cell in row.Cells)
            {
                if (rowPosition == index)
                    return cell;

                rowPosition += GetCellMergeSpan(cell);
            }
        }

        return null;
    }

    /// <summary>
    /// A zero grid span means one column for a visible cell, but zero for a hidden cell. That is
    /// why hidden cells with no span add no width.
    /// </summary>
    private static int GetCellMergeSpan(Cell cell)
    {
        CellProperties cellformat = cell.GetCellProperties().GetExpandedProperties();

        int span = cellformat.GetGridSpan();
        if (span == 0 && !cellformat.IsHidden()) span = 1;

        return span;
    }

    /// <summary>
    /// A row is fixed only when every earlier row is fixed and IsFixedRow agrees, so fixed rows
    /// form a leading run. A group starts at the first row and where fixed status changes. Example:
    /// fixed, fixed, normal, normal start groups at rows 0 and 2. When the first row is not fixed,
    /// no group is marked.
    /// </summary>
    private void MarkFixedRows()
    {
        bool started = false;
        RowLayout previousRow = null;

        foreach (RowLayout layout in mRows)
        {
            layout.SetIsFixed((previousRow == null || previousRow.IsFixed()) && IsFixedRow(layout.GetRow()));

            if (layout.IsFixed())
                started = true;

            if (started)
            {
                if (previousRow == null || previousRow.IsFixed() != layout.IsFixed())
                    layout.SetStartsGroup(true);
            }

            previousRow = layout;
        }
    }

    /// <summary>
    /// A row whose own layout is not fixed still counts as fixed when the row before it is fixed
    /// and at least one of its cells continues a vertical merge. This check reads the cell
    /// properties directly, without expanding them.
    /// </summary>
    private static bool IsFixedRow(Row row)
    {
        bool result = row.GetRowProperties().GetTableProperties().GetIsLayoutFixed();

        if (!result && row.PreviousRow != null && row.PreviousRow.GetRowProperties().GetTableProperties().GetIsLayoutFixed())
        {
            for (Cell cell = row.FirstCell; cell != null; cell = cell.NextCell)
            {
                if (cell.GetCellProperties().GetVerticalMerge() == CellMerge.Previous)
                {
                    result = true;
                    break;
                }
            }
        }

        return result;
    }
}

/// <summary>
/// An exception type with only a default constructor and a message constructor. It adds no state.
/// </summary>
internal sealed class SimpleToken : DocumentException2
{
    public SimpleToken()
    {
    }

    public SimpleToken(string message)
        : base(message)
    {
    }
}

internal class RomanNumberingFormat : NumberParserBase
{
    private readonly char[] mFormatChars;
    private readonly char mFormatChar;
    private readonly Regex regex;
    private readonly NumberStyle mStyle;

    /// <summary>
    /// A null character set throws. Any style other than the two Roman styles also throws, so every
    /// instance has a regex.
    /// </summary>
    internal RomanNumberingFormat(char[] formatChars, char formatChar, NumberStyle style)
        : base(false, false, style)
    {
        if (formatChars == null)
            throw new ArgumentNullException(StringTable2.Lookup(-2076667406));

        mFormatChars = formatChars;
        mFormatChar = formatChar;
        mStyle = style;

        if (style == NumberStyle.UppercaseRoman)
            regex = new Regex(StringTable2.Lookup(-2076667871), RegexOptions.Compiled);
        else if (style == NumberStyle.LowercaseRoman)
            regex = new Regex(StringTable2.Lookup(-2076667409), RegexOptions.Compiled);
        else
            throw new ArgumentException(StringTable2.Lookup(-2076667749));
    }

    /// <summary>
    /// The leading characters of text must all be in mFormatChars until mFormatChar appears. The
    /// characters before it become the number value, and the prefix up to and including mFormatChar
    /// becomes the numbering text. Empty text, a foreign character or a missing terminator returns
    /// null.
    /// </summary>
    internal override StringList ResolveEntry(string text)
    {
        if (text.Length == 0) return null;

        var sb = new StringBuilder();

        for (var i = 0; i < text.Length; i++)
        {
            var ch = text[i];

            if (ch == mFormatChar)
                return AutoNumber(text, i, sb.ToString());

            if (Array.IndexOf(mFormatChars, ch) == -1)
                return null;
            sb.Append(ch);
        }

        return null;
    }

    private StringList AutoNumber(string text, int i, string numberValue)
    {
        // The collected characters must also match the style's regex, or the entry is rejected.
        if (!IsMatch(numberValue))
            return null;

        var numberingText = text.Substring(0, i + 1);

        return new StringList(numberValue, numberingText.Trim());
    }

    internal override string NormalizeText(string text)
    {
        // Text that does not match gives an empty string. Text that matches gives the next number
        // in the same style.
        return !IsMatch(text) ? string.Empty : AutoNumber(text);
    }

    internal override string FormatIndex(int listLevel)
    {
        return StringTable2.Lookup(-2076746645) + mFormatChar;
    }

    internal override bool IsValidText(string text)
    {
        // Only the first character is checked, against the first entry of mFormatChars.
        return text.Length != 0 && text[0] == mFormatChars[0];
    }

    private bool IsMatch(string text)
    {
        return regex.IsMatch(text);
    }

    private string AutoNumber(string text)
    {
        // Parses the numeral, adds one, and formats the result. Example: a value of 14 becomes 15.
        return ConvertFromRoman(AsciiToRoman(text) + 1);
    }

    private static int AsciiToRoman(string theRoman)
    {
        // -------------------------------------- variable decs
        int i;
        int index;
        int returnValue;

        var symbols = new Dictionary<char, int> { { 'I', 1 }, { 'V', 5 }, { 'X', 10 }, { 'L', 50 }, { 'C', 100 }, { 'D', 500 }, { 'M', 1000 } };

        // -------------------------------------- Convert to upper case
        theRoman = theRoman.ToUpper();

        returnValue = 0;
        index = 0;

        for (i = 0; i < theRoman.Length; i++)
        {
            var total = symbols[theRoman[i]] - index;

            if (i < theRoman.Length - 1 && total + index < symbols[theRoman[i + 1]])
            {
                index = total;
            }
            else
            {
                returnValue += total;
                index = 0;
            }
        }

        // -------------------------------------- return a value
        return returnValue;
    }

    private string ConvertFromRoman(int roman)
    {
        int[] letternum = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        string[] letterromanu =
        {
            StringTable2.Lookup(-2076887266), StringTable2.Lookup(-2076903753), StringTable2.Lookup(-2076897081),
            StringTable2.Lookup(-2076667767), StringTable2.Lookup(-2076887898), StringTable2.Lookup(-2076667776),
            StringTable2.Lookup(-2076887834), StringTable2.Lookup(-2076667713), StringTable2.Lookup(-2076896503),
            StringTable2.Lookup(-2076667722), StringTable2.Lookup(-2076887202), StringTable2.Lookup(-2076667731),
            StringTable2.Lookup(-2076887810)
        };
        var result = new StringBuilder();

        var i = 0;

        // Greedy conversion: each value is subtracted as often as it fits, and the string paired
        // with it is appended each time. Example: 15 takes 10 once and 5 once. A value of 0 gives
        // an empty string.
        while (i < letternum.Length && roman != 0)
        {
            while (roman >= letternum[i])
            {
                roman = roman - letternum[i];
                result.Append(letterromanu[i]);
            }
            i++;
        }

        // The lookup strings are lowercased here for every style other than UppercaseRoman.
        if (mStyle != NumberStyle.UppercaseRoman)
        {
            return result.ToString().ToLower();
        }

        return result.ToString();
    }
}

internal sealed class SpecialCharacterValidator : ValidatorBase2
{
    public SpecialCharacterValidator()
    {
    }

    private static readonly Int32[] s_WordTablesWithBullets =
    {
        2154725, 2154732, 2155753, 2155756, 2155758,
        2155760, 2157040, 2157810, 2157817, 2158053,
        2158057, 2158565, 2158569, 2160869, 2160873,
        2161376, 2161381, 2161385,
        14688484, 14688492, 14688493, 14688506, 14738464, 14738916,
        14740512, 14741024, 14754020, 14754029, 14754042, 14950628,
        14950633, 14950636, 14950637, 14950639, 14950648, 14950650,
        15002656, 15065120, 15066144, 15196192, 15327264, 15327520,
        15328288, 15474916, 15474925, 15474938, 15528480, 15530272,
        15591913, 15591920, 15591928, 15605988, 15605997, 15606010,
        15655200, 15655968, 15918112, 16326884, 16326893, 16326906,
        16376864, 16441376, 16442400, 16442857
    };

    public override string GetValidatorName()
    {
        return StringTable2.Lookup(-2076874585);
    }

    public override DetectionResult Validate(ByteSource4 source)
    {
        // The format string depends only on whether the source is right aligned. The detection
        // itself comes from the decode call.
        string drawingFormat = source.IsRightAligned() ? StringTable2.Lookup(-2076873386) : StringTable2.Lookup(-2076874576);

        int id = DecoderBase.Decode(source, s_WordTablesWithBullets, ValidatorBase2.SignatureBytes);
        // A decode result of 0 means no match, and the method returns null.
        if (id != 0)
            return new DetectionResult(id, drawingFormat, StringTable2.Lookup(-2076874585));
        return null;
    }
}

internal abstract class KeyedRecordWriter
{
    /// <summary>
    /// Maps a record's hash code to the word offset where its data was stored, so a record with a
    /// seen hash code reuses that data.
    /// </summary>
    private readonly ChangeList mHash;
    private readonly ItemRecord2 mPool;
    private readonly MemoryStream mMemoryStream;
    private readonly BinaryWriter mBinWriter;
    private int mBodyOffset;

    protected abstract object GetSlotValue(int offset);

    /// <summary>
    /// The 512-byte buffer fills from both ends. Entries are written from offset 0 by BuildResult,
    /// record data grows downward from 510, and byte 511 is kept for the item count.
    /// </summary>
    protected KeyedRecordWriter(int tableId)
    {
        mHash = new ChangeList();
        mPool = new ItemRecord2(tableId);
        mMemoryStream = new MemoryStream(512);
        mBinWriter = new BinaryWriter(mMemoryStream, Encoding.Unicode);
        mBodyOffset = 510;
    }

    internal bool TryAddRecord(int iStart, int iEnd, IChecksummable de)
    {
        int key = de.GetHashCode();
        int value = mHash[key];
        // For a hash code that was seen before, only room for one more entry is needed, and the
        // stored offset is reused.
        if (!ChangeList.IsMissing(value))
        {
            if (!CanAdd(0))
                return false;
        }
        else
        {
            value = 0;
            var size = de.GetSerializedSize(true);
            // The size is rounded up to an even number so the offset stays even and mBodyOffset /
            // 2 is a whole word index. Example: size 7 becomes 8, mBodyOffset drops from 510 to
            // 502, and the value is 251.
            if (MathUtil.IsOdd(size))
                ++size;
            if (!CanAdd(size))
                return false;

            // A record with size 0 writes nothing, keeps value 0 and is not stored in mHash.
            if (size > 0)
            {
                mBodyOffset -= size;
                mMemoryStream.Seek(mBodyOffset, SeekOrigin.Begin);
                de.WriteTo(mBinWriter, true);
                value = mBodyOffset / 2;
                mHash[key] = value;
            }
        }

        // Every accepted record adds an entry covering iStart to iEnd. The subclass turns the word
        // offset into the stored slot value.
        mPool.AddWithOffset(iStart, iEnd, GetSlotValue(value));
        return true;
    }

    /// <summary>
    /// Must run after all records are added. The entries are written at the start of the buffer,
    /// and the item count is written as one byte at offset 511.
    /// </summary>
    internal SizedBuffer BuildResult()
    {
        mMemoryStream.Seek(0, SeekOrigin.Begin);
        mPool.WriteEntries(mBinWriter);
        mMemoryStream.Seek(511, SeekOrigin.Begin);
        mBinWriter.Write((byte)mPool.GetItemCount());
        return new SizedBuffer(mPool.GetFirstOffset(), mPool.GetLastOffset(), mMemoryStream.ToArray());
    }

    /// <summary>
    /// The free space is the gap between the lowest data byte and the end of the entries.
    /// </summary>
    internal int GetRemainingSpace()
    {
        return mBodyOffset - mPool.ComputeByteSize();
    }

    /// <summary>
    /// A record fits only if the free space covers its data plus the size mPool.GetSizeWithHeader()
    /// reports.
    /// </summary>
    private bool CanAdd(int dataSize)
    {
        return GetRemainingSpace() >= mPool.GetSizeWithHeader() + dataSize;
    }
}
