/*
 * Computes table column widths from per-row cell width data and can write them back to a table.
 * Rows are split into groups whose count of new column boundaries stays within a limit, and each
 * group gets its own measured column set. The constructor fixes the column count and trims
 * unusable columns first. TryAddNextColumnSet then moves the group cursor and creates the next
 * set, and RunLayoutPasses works on whichever group the cursor points at: it collects cell widths,
 * resolves spans and removes redundant columns. The group index, start row, column states and span
 * widths are state shared by every per-group step. ComputeTableWidthRange and BuildTableLayout
 * read all sets at the end, and BuildTableLayout re-expresses row spans in one merged boundary
 * grid.
 */
using System;
using System.Collections.Generic;

internal sealed class TableLayoutEngine
{
    /// <summary>
    /// Widths given to the constructor, or an empty list. They are cut at the first non-positive
    /// entry, then padded or trimmed to the ideal column count. Each new group starts from a copy
    /// of this list.
    /// </summary>
    private readonly IntList initialWidths;
    /// <summary>
    /// Set when a lone first row already passes the group's boundary limit, or when trimming leaves
    /// a cell with zero or fewer columns. TryResolveLayout then returns false.
    /// </summary>
    private bool layoutFailed;
    /// <summary>
    /// In vertical mode the code raises the Preferred limit where horizontal mode raises Minimum,
    /// reads the right and bottom margins of cells, and gives auto cells no grid width.
    /// </summary>
    private readonly bool isVertical;
    /// <summary>
    /// A negative value means no margin: GetCellMargin then yields 0 and HasCellMargin is false.
    /// </summary>
    private int cellMargin;
    /// <summary>
    /// The engine changes the spans and preferred widths of these row entries in place, both during
    /// the passes and in ComputeBoundaries.
    /// </summary>
    private readonly System.Collections.Generic.IList<RowSizing> rows;
    /// <summary>
    /// One state per column of the current group, rebuilt each pass: None, Fixed, Preferred or
    /// Percent, as set by RecordSpanWidth.
    /// </summary>
    private readonly System.Collections.Generic.List<CellState> columnStates;
    /// <summary>
    /// For column c, entry k holds the largest width recorded for a cell that spans k + 1 columns
    /// and ends at c. The array has c + 1 entries, enough for every span that can end there.
    /// </summary>
    private readonly System.Collections.Generic.List<int[]> columnSpanWidths;
    /// <summary>
    /// Set while indents are applied in CollectColumnWidths. DistributeSpanWidths puts them on the
    /// first and last column only when no spanning width raised any column.
    /// </summary>
    private ZenbeMex.Tables.PreferredWidth startIndentWidth;
    private ZenbeMex.Tables.PreferredWidth endIndentWidth;
    /// <summary>
    /// One measured column set per row group, indexed by groupIndex.
    /// </summary>
    private readonly System.Collections.Generic.List<MeasuredItemList> columnSets;
    /// <summary>
    /// Exclusive end row of each group. A new group starts with its start row stored here, which
    /// marks it as not yet sized until PrepareGroupColumns finds the real end.
    /// </summary>
    private readonly IntList groupEndRows;
    /// <summary>
    /// Per-group copy of the initial widths. It is trimmed and merged as columns are removed, so it
    /// stays in step with the group's columns.
    /// </summary>
    private readonly System.Collections.Generic.List<IntList> groupWidths;
    private int groupStartRow;
    /// <summary>
    /// This is -1 before the first AdvanceGroupCursor call. GetCurrentColumnSet,
    /// GetCurrentGroupWidths and GetGroupEndRow index with it, so they need a non-negative value.
    /// </summary>
    private int groupIndex;
    /// <summary>
    /// Selects the full distribution of spanning cells and adds cell margins to column limits. It
    /// also keeps points widths from capping column maximums and limits RunLayoutPasses to a single
    /// pass.
    /// </summary>
    private readonly bool fullAutoFit;
    /// <summary>
    /// When set, end indents that ComputeBoundaries rewrites get an auto width.
    /// </summary>
    private readonly bool autoEndCells;

    /// <summary>
    /// Constructs the layout algorithm with the initial column widths
    /// and the list of rows that want to be laid out.
    /// </summary>
    /// <param name="availableWidths">Initial column widths, may be null.</param>
    /// <param name="rowList">A list of rows that have to be laid out.</param>
    /// <param name="margin">Cell margin, negative when not used.</param>
    /// <param name="vertical">Indicates whether the preferred widths are measured.</param>
    /// <param name="fullFit">Indicates whether to run full-autofit algorithm.</param>
    /// <param name="autoEnd">Indicates whether end cells get an auto width.</param>
    internal TableLayoutEngine(IntList availableWidths, System.Collections.Generic.IList<RowSizing> rowList, int margin, bool vertical, bool fullFit, bool autoEnd)
    {
        isVertical = vertical;
        SetCellMargin(margin);
        autoEndCells = autoEnd;
        // A null list becomes an empty one, so the later counts and padding always have a list to
        // work on.
        initialWidths = availableWidths == null ? new IntList() : availableWidths;
        // Example: [100, 200, 0, 50] becomes [100, 200].
        NormalizeWidths(GetInitialWidths());
        rows = rowList;
        columnStates = new System.Collections.Generic.List<CellState>();
        columnSpanWidths = new System.Collections.Generic.List<int[]>();
        columnSets = new System.Collections.Generic.List<MeasuredItemList>();
        groupEndRows = new IntList();
        groupWidths = new System.Collections.Generic.List<IntList>();
        // With the index at -1, the first AdvanceGroupCursor call moves to group 0 at row 0.
        SetGroupIndex(-1);
        fullAutoFit = fullFit;
        // Runs last because it reads the rows and the normalized initial widths set above.
        InitializeColumns();
    }

    /// <summary>
    /// Cuts the width list at the first width that is not positive.
    /// </summary>
    internal static void NormalizeWidths(IntList widths)
    {
        // A null list is left alone. Everything from the first zero or negative width onward is
        // removed in one call.
        if (widths == null)
            return;

        for (int i = 0; i < widths.GetCount(); i++)
        {
            if (widths[i] <= 0)
            {
                int length = widths.GetCount() - i;
                widths.RemoveRange(i, length);
                return;
            }
        }
    }

    /// <summary>
    /// Runs full-autofit algorithm.
    /// </summary>
    internal void RunLayoutPasses()
    {
        // Each pass rebuilds the current group's columns in a fixed order. It finds the group's
        // rows and columns, collects cell widths, resolves span widths, drops indent widths over
        // merged columns, finalizes limits, and spreads spanning cells. The pass repeats while
        // ShouldIterate reports a removal, so each repeat works on fewer columns.
        do
        {
            GetCurrentColumnSet().ClearItems();
            PrepareGroupColumns();
            CollectColumnWidths();
            DistributeSpanWidths();
            ApplyMergedIndents();
            FinalizeColumns();
            DistributeSpanningCells();
        }
        while (ShouldIterate());
    }

    internal bool TryAddNextColumnSet()
    {
        // The cursor moves first, so the checks below use the new group's start row.
        AdvanceGroupCursor();

        // Example: after group 0 ends at row 7, the cursor is at start row 7 and index 1. A new
        // set is added only if there are more than 7 rows.
        bool added = GetGroupStartRow() < GetRows().Count;
        if (added)
        {
            MeasuredItemList columnSet = new MeasuredItemList(IsVertical());
            GetColumnSets().Add(columnSet);
            IntList widths = new IntList(GetInitialWidths());
            GetGroupWidths().Add(widths);
            // The end row is stored equal to the start row, which makes PrepareGroupColumns
            // compute the real end on the next pass.
            GetGroupEndRows().Add(GetGroupStartRow());
        }

        return added;
    }

    /// <summary>
    /// Moves to the next group of rows.
    /// </summary>
    internal bool AdvanceGroupCursor()
    {
        // The first call goes to group 0 at row 0. Later calls start the next group at the current
        // group's end row.
        if (GetGroupIndex() == -1)
        {
            SetGroupIndex(0);
            SetGroupStartRow(0);
        }
        else if (GetGroupIndex() < GetColumnSets().Count)
        {
            SetGroupStartRow(GetGroupEndRow());
            int next = GetGroupIndex() + 1;
            SetGroupIndex(next);
        }

        return GetGroupIndex() < GetColumnSets().Count;
    }

    internal void ResetGroupCursor()
    {
        // Going back to -1 lets AdvanceGroupCursor walk the existing sets again from group 0.
        SetGroupIndex(-1);
    }

    internal int[] GetMaxCellWidths()
    {
        int i, column;
        // For each start column in the current group, keeps the largest left margin among cells
        // that span more than one column. Columns where no such cell starts keep 0.
        int[] cellWidths = new int[GetCurrentColumnSet().GetCount()];

        for (i = GetGroupStartRow(); i < GetGroupEndRow(); i++)
        {
            RowSizing row = GetRows()[i];
            // The column cursor starts after the row's start indent and moves on by each cell's
            // span.
            column = row.GetStartWidth().GetColumnIndex();

            foreach (CellWidthInfo cell in row.GetCellWidths())
            {
                if (cell.GetColumnIndex() > 1 && cellWidths[column] < cell.GetLeftMargin())
                    cellWidths[column] = cell.GetLeftMargin();

                column += cell.GetColumnIndex();
            }
        }

        return cellWidths;
    }

    /// <summary>
    /// Calculates ideal column count. Adjusts the initial widths accordingly.
    /// </summary>
    private void InitializeColumns()
    {
        // Computed first, because ComputeIdealColumnCount may fold oversized start indents into
        // first cells, which changes the row totals read below.
        int idealCount = ComputeIdealColumnCount();

        // Reading row 0 assumes the row list is not empty.
        System.Collections.Generic.List<CellFlag> columnTypes =
            new System.Collections.Generic.List<CellFlag>(GetRows()[0].GetTotalWidth());

        // With an unlimited boundary count this only fills columnTypes across all rows. The end
        // row it returns is not needed here.
        this.FindGroupEnd(int.MaxValue, 0, columnTypes);

        // Example: ideal count 4 with initial widths [500, 500] appends 360 twice, giving [500,
        // 500, 360, 360]. Ideal count 1 would remove the second entry instead.
        int extraColumns = idealCount - GetInitialWidths().GetCount();

        for (; extraColumns > 0; extraColumns--)
            GetInitialWidths().Add(360);

        if (extraColumns < 0)
            GetInitialWidths().RemoveRange(idealCount, -extraColumns);

        // Removal uses the types of every row, so rows across the whole table lose the same
        // columns.
        this.RemoveUnboundedColumns(0, GetRows().Count, GetInitialWidths(), columnTypes);
    }

    /// <summary>
    /// Removes columns from the given row range which have no boundary
    /// or do not have enough width available on their own.
    /// </summary>
    private void RemoveUnboundedColumns(int startRow, int endRow,
                                IntList widths, System.Collections.Generic.List<CellFlag> cellTypes)
    {
        // The loop stops before the last column, so that column is never removed here.
        int column = 0;

        while (column < widths.GetCount() - 1)
        {
            // A column that no cell edge ends on (None) always goes. A column of width 5 or less
            // goes unless a one-column cell covers it. Example: widths [3, 400, 500], all
            // Boundary: column 0 is trimmed from the rows and its 3 is added to the next column,
            // giving [403, 500].
            bool tooNarrow = (widths[column] <= 5);
            CellFlag cellType = cellTypes[column];

            if (cellType == CellFlag.None || (tooNarrow && cellType != CellFlag.SingleSpan))
            {
                // Rows are adjusted before the width and type lists shrink, so TrimColumn still
                // sees the old index and type list.
                this.TrimColumn(startRow, endRow, column, cellTypes);

                int next = column + 1;
                if (next < widths.GetCount())
                    widths[next] += widths[column];

                // The index is not advanced, so the column that moves into this slot is checked
                // next.
                widths.RemoveAt(column);
                cellTypes.RemoveAt(column);
            }
            else
                column++;
        }
    }

    /// <summary>
    /// Determines the row range and the columns of the current group.
    /// </summary>
    private void PrepareGroupColumns()
    {
        // Runs only while the group's end row still equals its start row. Later passes keep the
        // row range and columns found here.
        if (GetGroupStartRow() < GetGroupEndRow())
            return;

        System.Collections.Generic.List<CellFlag> cellTypes =
            new System.Collections.Generic.List<CellFlag>(GetRows()[GetGroupStartRow()].GetTotalWidth());

        // At most 64 new boundaries are allowed in one group. The end row returned is the first
        // row that would pass that limit.
        int endRow = this.FindGroupEnd(64, GetGroupStartRow(), cellTypes);

        // remember the end row for this part of table
        GetGroupEndRows()[GetGroupIndex()] = endRow;

        // Cells of the group's first row then no longer count as vertical merge continuations, so
        // RecordSpanWidth, ApplyCellToColumn and DistributeSpanningCells take them into account.
        this.ResetMergeFlags(GetRows()[GetGroupStartRow()]);

        // remove superfluous columns
        int superfluousCount = GetCurrentGroupWidths().GetCount() - cellTypes.Count;
        // Group widths beyond the columns found in this group's rows are dropped before unbounded
        // columns are removed.
        if (superfluousCount > 0)
            GetCurrentGroupWidths().RemoveRange(cellTypes.Count, superfluousCount);

        this.RemoveUnboundedColumns(GetGroupStartRow(), GetGroupEndRow(), GetCurrentGroupWidths(), cellTypes);
    }

    /// <summary>
    /// Finds the end row of a table row area and marks the column types.
    /// </summary>
    private int FindGroupEnd(int maxBoundaries, int startRow, System.Collections.Generic.List<CellFlag> cellTypes)
    {
        // boundaries holds columns whose right edge first appears in the current row. singles
        // holds columns covered by a one-column cell not yet marked SingleSpan. Both are applied
        // only after the row passes the limit check, so a rejected row leaves cellTypes unchanged.
        IntList boundaries = new IntList(cellTypes.Count);
        IntList singles = new IntList(cellTypes.Count);
        int total = 0;
        int endRow;

        for (endRow = startRow; endRow < GetRows().Count; endRow++)
        {
            RowSizing row = GetRows()[endRow];
            boundaries.Clear();
            singles.Clear();

            // Grows the type list so every column index of this row is valid.
            for (int remaining = row.GetTotalWidth() - cellTypes.Count; remaining > 0; remaining--)
                cellTypes.Add(CellFlag.None);

            // A start indent ends at its span minus one, and that edge counts as a boundary too.
            if (row.GetStartWidth().GetColumnIndex() > 0)
            {
                int left = row.GetStartWidth().GetColumnIndex() - 1;

                if (cellTypes[left] == CellFlag.None)
                    boundaries.Add(left);
            }

            int column = row.GetStartWidth().GetColumnIndex();
            foreach (CellWidthInfo cell in row.GetCellWidths())
            {
                int span = cell.GetColumnIndex();

                if (span == 1 && cellTypes[column] != CellFlag.SingleSpan)
                    singles.Add(column);

                // Example: a cell starting at column 2 with span 3 has its right edge at column 4.
                int border = column + cell.GetColumnIndex() - 1;

                if (cellTypes[border] == CellFlag.None)
                    boundaries.Add(border);

                column += span;
            }

            //Stop when we pass the set column count boundary.
            if (total + boundaries.GetCount() > maxBoundaries)
            {
                // A row that does not fit ends the group before it. When it is the group's first
                // row, or nothing was counted yet, the layout fails and the range is cut at that
                // row.
                if (total > 0 && endRow > startRow)
                    break;

                SetLayoutFailed(true);
                break;
            }

            //Update the cell type array for this row.
            for (int x = 0; x < boundaries.GetCount(); x++)
                cellTypes[boundaries[x]] = CellFlag.Boundary;

            for (int x = 0; x < singles.GetCount(); x++)
                cellTypes[singles[x]] = CellFlag.SingleSpan;

            total += boundaries.GetCount();
        }

        // Exclusive end row. It equals the row count when all remaining rows fit.
        return endRow;
    }

    private void ResetMergeFlags(RowSizing row)
    {
        foreach (CellWidthInfo cell in row.GetCellWidths())
        {
            cell.SetVerticalMergeContinuation(false);
        }
    }

    /// <summary>
    /// Calculates the maximum column count of the rows.
    /// Adjusts row indentation.
    /// </summary>
    private int ComputeIdealColumnCount()
    {
        // Rows without cells are skipped entirely. The result is the largest row total width.
        int columnCount = 0;

        for (int i = 0; i < GetRows().Count; i++)
        {
            RowSizing row = GetRows()[i];

            if (row.GetCellWidths().Count > 0)
            {
                // A start indent wider than both the running maximum and the given width list is
                // folded into the first cell. Example: start span 4, running maximum 0 and two
                // initial widths: the indent becomes span 0 and auto, and a first cell of span 1
                // becomes span 5.
                if (row.GetStartWidth().GetColumnIndex() > System.Math.Max(columnCount, GetInitialWidths().GetCount()))
                {
                    int extraSpace = row.GetStartWidth().GetColumnIndex();

                    row.GetStartWidth().SetColumnIndex(0);
                    row.GetStartWidth().SetPreferredWidth(ZenbeMex.Tables.PreferredWidth.Auto);

                    CellWidthInfo firstCell = row.GetCellWidths()[0];
                    firstCell.SetColumnIndex(firstCell.GetColumnIndex() + extraSpace);
                }

                columnCount = System.Math.Max(columnCount, row.GetTotalWidth());
            }
        }

        return columnCount;
    }

    /// <summary>
    /// Removes a column from the cells of the given row area.
    /// </summary>
    /// <param name="startRow">Row area to adjust.</param>
    /// <param name="endRow">Row index at area end, not inclusive.</param>
    private void TrimColumn(int startRow, int endRow, int column, System.Collections.Generic.List<CellFlag> cellTypes)
    {
        // With cellTypes, only spans change and a cell left with one column is noted as
        // SingleSpan. Without them, as RemoveColumn calls it, end indents shrink too and a cell
        // left with one column hands its widths to that column.
        bool hasTypes = (cellTypes != null);

        for (int rowIndex = startRow; rowIndex < endRow; rowIndex++)
        {
            RowSizing row = GetRows()[rowIndex];

            // The start indent covers the column, so it is set from its span minus one.
            if (row.GetStartWidth().GetColumnIndex() > column)
            {
                int span = row.GetStartWidth().GetColumnIndex() - 1;
                row.SetStartWidth(span);
            }
            else if (!hasTypes && row.GetTotalWidth() <= column)
            {
                // The row ends before the column, so only its end indent can cover it. An end
                // indent reduced to zero columns gets an auto width.
                if (row.GetEndWidth().GetColumnIndex() > 0)
                {
                    // decrement by one
                    CellWidthInfo endCell = row.GetEndWidth();

                    int span = endCell.GetColumnIndex();
                    endCell.SetColumnIndex(span - 1);

                    if (row.GetEndWidth().GetColumnIndex() == 0)
                        row.GetEndWidth().SetPreferredWidth(CellWidthInfo.AutoWidth);
                }
            }
            else
            {
                int position = row.GetStartWidth().GetColumnIndex();

                foreach (CellWidthInfo cell in row.GetCellWidths())
                {
                    // The first cell whose range reaches past the column covers it. Both that cell
                    // and the row total lose one column.
                    if (position + cell.GetColumnIndex() > column)
                    {
                        // decrement number of columns represented by cell and row
                        int span = cell.GetColumnIndex();
                        cell.SetColumnIndex(span - 1);

                        span = row.GetTotalWidth();
                        row.SetTotalWidth(span - 1);

                        // A cell reduced to no columns marks the layout failed.
                        if (cell.GetColumnIndex() <= 0)
                            SetLayoutFailed(true);

                        // Only a cell left with exactly one column goes on.
                        if (cell.GetColumnIndex() != 1)
                            break;

                        // The remaining column is the cell's start if the cell began before the
                        // removed column, otherwise the column after it. Example: a cell at 2
                        // spanning 2 gives target 3 when column 2 is removed and target 2 when
                        // column 3 is removed.
                        int target = (position < column) ? position : column + 1;

                        if (hasTypes)
                        {
                            cellTypes[target] = CellFlag.SingleSpan;
                            break;
                        }

                        // only spanned by one cell, use it as preferred width
                        LoadGovernor columnInfo = GetCurrentColumnSet()[target];
                        columnInfo.GetLimits().Merge(cell);
                        columnInfo.GetRules().ApplyPreferredWidth(cell.GetPreferredWidth());
                        break;
                    }

                    position += cell.GetColumnIndex();
                }
            }
        }
    }

    /// <summary>
    /// Collects the widths of all cells and indents of the current group.
    /// </summary>
    private void CollectColumnWidths()
    {
        // Both lists are rebuilt in step with the column set through AddColumns, so all three
        // share column indices.
        GetColumnStates().Clear();
        GetColumnSpanWidths().Clear();

        for (int i = GetGroupStartRow(); i < GetGroupEndRow(); i++)
        {
            RowSizing row = GetRows()[i];
            // Makes the set at least as wide as the start indent's span.
            this.EnsureColumns(row.GetStartWidth());

            int column = row.GetStartWidth().GetColumnIndex();
            foreach (CellWidthInfo cell in row.GetCellWidths())
            {
                // In horizontal mode, a cell with neither a percent nor a points width first takes
                // the summed group widths of its columns as its preferred width.
                if (!IsVertical() && !cell.GetPreferredWidth().IsPercent() && !cell.GetPreferredWidth().IsPoints())
                    this.AssignGridWidth(column, cell, row);

                this.EnsureColumns(column, cell);
                column += cell.GetColumnIndex();
            }
        }

        // Both resets run before the second loop. They set the indent widths and decide whether
        // indents are recorded as span widths.
        bool startIndent = ResetStartIndents();
        bool endIndent = ResetEndIndents();

        for (int i = GetGroupStartRow(); i < GetGroupEndRow(); i++)
        {
            RowSizing row = GetRows()[i];
            this.ApplyStartIndent(row.GetStartWidth(), startIndent);

            // Starting one before the first cell makes column the end column of each cell once its
            // span is added, which is the index RecordSpanWidth stores under. Example: start span
            // 2 and spans 1 and 3 give end columns 2 and 5.
            int column = row.GetStartWidth().GetColumnIndex() - 1;
            foreach (CellWidthInfo cell in row.GetCellWidths())
            {
                column += cell.GetColumnIndex();

                if (!cell.IsVerticalMergeContinuation())
                    this.RecordSpanWidth(column, cell);
            }

            this.ApplyEndIndent(row.GetEndWidth(), endIndent);
        }
    }

    private void EnsureColumns(CellWidthInfo cell)
    {
        // Only grows the set to the indent's span. An indent is never applied to a single column
        // here.
        this.EnsureColumns(0, cell, false);
    }

    private void EnsureColumns(int column, CellWidthInfo cell)
    {
        this.EnsureColumns(column, cell, true);
    }

    private void EnsureColumns(int column, CellWidthInfo cell, bool apply)
    {
        // Example: column 3, span 2 and a set of 4 columns add one column. Only one-column cells
        // are then applied to their column.
        int missing = column + cell.GetColumnIndex() - GetCurrentColumnSet().GetCount();
        missing = System.Math.Max(0, missing);
        this.AddColumns(missing);

        if (apply && cell.GetColumnIndex() == 1)
            this.ApplyCellToColumn(cell, column);
    }

    private void AddColumns(int count)
    {
        // Each new column gets state None and a span width array as long as the new count, which
        // is its index plus one.
        for (int i = count; i > 0; i--)
        {
            LoadGovernor columnInfo = new LoadGovernor();
            GetCurrentColumnSet().Add2(columnInfo);
            GetColumnStates().Add(CellState.None);
            GetColumnSpanWidths().Add(new int[GetCurrentColumnSet().GetCount()]);
        }
    }

    /// <summary>
    /// Applies the width of a single column cell to its column.
    /// </summary>
    private void ApplyCellToColumn(CellWidthInfo cell, int column)
    {
        if (cell.GetColumnIndex() != 1)
            return;

        // isPreferred is read before ApplyPreferredWidth changes the rules, so it reflects only
        // earlier cells of the column.
        LoadGovernor columnInfo = GetCurrentColumnSet()[column];
        bool isPreferred = columnInfo.GetRules().HasState(CellState.Preferred);
        if (cell.IsVerticalMergeContinuation())
            return;

        columnInfo.GetRules().ApplyPreferredWidth(cell.GetPreferredWidth());
        columnInfo.GetLimits().Merge(cell);

        switch (cell.GetPreferredWidth().Type)
        {
            case ZenbeMex.Tables.PreferredWidthType.Points:
                // A positive points width raises MaxActive to the raw value. Outside full
                // auto-fit, and when no earlier cell made the column Preferred, the maximum limit
                // is set to SecondaryLimit.
                if (cell.GetPreferredWidth().GetPointsValue() > 0)
                {
                    columnInfo.SetMaxActive(System.Math.Max(columnInfo.MaxActive(), cell.GetPreferredWidth().GetRawValue()));

                    // apply fixed widths to column widths
                    if (!fullAutoFit && !isPreferred)
                        columnInfo.GetLimits().Maximum(columnInfo.SecondaryLimit());
                }
                break;
            case ZenbeMex.Tables.PreferredWidthType.Percent:
                // Percent widths keep the largest raw value seen as the queued count.
                columnInfo.SetQueuedCount(System.Math.Max(columnInfo.QueuedCount(), cell.GetPreferredWidth().GetRawValue()));
                break;
            case ZenbeMex.Tables.PreferredWidthType.Auto:
                // Auto widths act only in vertical mode. There the bottom margin feeds MaxActive
                // for Preferred columns, and the larger of TertiaryLimit and the cell's margin
                // maximum becomes the maximum limit.
                if (IsVertical())
                {
                    if (isPreferred)
                        columnInfo.SetMaxActive(System.Math.Max(columnInfo.MaxActive(), cell.GetBottomMargin()));

                    if (fullAutoFit || !isPreferred)
                        columnInfo.GetLimits().Maximum(System.Math.Max(columnInfo.TertiaryLimit(), cell.GetMargins().Maximum()));
                }
                break;
            default:
                // Any other width type stops the layout with an exception.
                throw new System.InvalidOperationException(StringTable2.Lookup(-2076690105));
        }
    }

    /// <summary>
    /// Sums up group widths from start index. Columns past the
    /// known widths count with a default width.
    /// </summary>
    /// <param name="startColumn">First column to include.</param>
    /// <param name="count">Columns to include.</param>
    private int SumGroupWidths(int startColumn, int count)
    {
        // Example: group widths [100, 200], start 1 and count 3 add 200, then 360 for each of the
        // two missing columns, giving 920. Without a list, every column counts as 360.
        int counted = 0;
        int totalWidth = 0;

        if (GetCurrentGroupWidths() != null)
        {
            for (int x = startColumn; x < GetCurrentGroupWidths().GetCount() && counted < count; counted++, x++)
                totalWidth += GetCurrentGroupWidths()[x];
        }

        return totalWidth + 360 * (count - counted);
    }

    /// <summary>
    /// Records the width a cell wants for the span ending at the given column.
    /// </summary>
    private void RecordSpanWidth(int column, CellWidthInfo cell)
    {
        // In vertical mode, a cell with a set non-percent width only marks a column still at None
        // as Fixed. DistributeSpanWidths skips Fixed columns.
        if (IsVertical() && cell.GetPreferredWidth().IsSet() && cell.GetPreferredWidth().Type != ZenbeMex.Tables.PreferredWidthType.Percent)
        {
            if (GetColumnStates()[column] == CellState.None)
                GetColumnStates()[column] = CellState.Fixed;

            return;
        }

        // Percent wins over Preferred: a percent cell overwrites a Preferred column, a non-percent
        // cell leaves a Percent column alone, and matching states keep the larger width.
        CellState currentState = GetColumnStates()[column];
        CellState columnState = cell.GetPreferredWidth().IsPercent() ?
                            CellState.Percent : CellState.Preferred;

        // ignore columns already percent
        if (columnState != CellState.Percent && currentState == CellState.Percent)
            return;

        int[] spanWidths = GetColumnSpanWidths()[column];

        int width = cell.GetPreferredWidth().GetRawValue();
        // Example: a cell spanning 3 columns that ends at column 5 writes entry 2 of column 5's
        // array.
        int spanIndex = cell.GetColumnIndex() - 1;

        if (columnState == currentState)
        {
            // column types match
            if (spanWidths[spanIndex] < width)
                spanWidths[spanIndex] = width;
        }
        else
        {
            // overwrite type as well
            spanWidths[spanIndex] = width;
            GetColumnStates()[column] = columnState;
        }
    }

    /// <summary>
    /// Resets the start indents of the current group.
    /// </summary>
    private bool ResetStartIndents()
    {
        // Non-positive widths and zero-span indents become auto. The result is true when a row
        // with no start indent has a first cell with a non-auto width that does not continue a
        // vertical merge; ApplyStartIndent then records indents instead of clearing them.
        SetStartIndentWidth(null);
        bool anyIndent = false;

        for (int i = GetGroupStartRow(); i < GetGroupEndRow(); i++)
        {
            RowSizing row = GetRows()[i];
            if (row.GetStartWidth().GetPreferredWidth().GetRawValue() <= 0)
                row.GetStartWidth().SetPreferredWidth(CellWidthInfo.AutoWidth);

            if (row.GetStartWidth().GetColumnIndex() <= 0)
            {
                row.GetStartWidth().SetPreferredWidth(CellWidthInfo.AutoWidth);

                if (row.GetFirstCell().GetPreferredWidth().Type != ZenbeMex.Tables.PreferredWidthType.Auto
                 && !row.GetFirstCell().IsVerticalMergeContinuation())
                    anyIndent = true;
            }
        }

        return anyIndent;
    }

    /// <summary>
    /// Resets the end indents of the current group.
    /// </summary>
    private bool ResetEndIndents()
    {
        SetEndIndentWidth(null);
        bool anyIndent = false;

        for (int i = GetGroupStartRow(); i < GetGroupEndRow(); i++)
        {
            RowSizing row = GetRows()[i];
            // The end indent covers the columns the row leaves unfilled. Example: a set of 5
            // columns and a row total of 3 give an end span of 2, and an auto end indent then
            // takes SumGroupWidths(3, 2).
            row.GetEndWidth().SetColumnIndex(GetCurrentColumnSet().GetCount() - row.GetTotalWidth());

            if (row.GetEndWidth().GetColumnIndex() <= 0)
            {
                row.GetEndWidth().SetPreferredWidth(CellWidthInfo.AutoWidth);

                // As with start indents, a non-auto last cell that does not continue a merge makes
                // end indents count.
                if (row.GetLastCell().GetPreferredWidth().Type != ZenbeMex.Tables.PreferredWidthType.Auto
                 && !row.GetLastCell().IsVerticalMergeContinuation())
                    anyIndent = true;
            }
            else if (row.GetEndWidth().HasAutoWidth())
            {
                int width = this.SumGroupWidths(row.GetTotalWidth(), row.GetEndWidth().GetColumnIndex());
                row.GetEndWidth().SetPreferredWidth(ZenbeMex.Tables.PreferredWidth.FromRawValue(width));
            }
        }

        return anyIndent;
    }

    /// <summary>
    /// Fits the start indent.
    /// </summary>
    private void ApplyStartIndent(CellWidthInfo cell, bool apply)
    {
        // The indent starts at column 0, so this is its last column.
        int column = cell.GetColumnIndex() - 1;

        if (cell.GetColumnIndex() == 1)
        {
            if (apply)
            {
                CellWidthInfo indent = cell;

                // An auto indent is recorded as a new one-column cell with raw width 5, which
                // gives the column a small width.
                if (cell.HasAutoWidth())
                {
                    ZenbeMex.Tables.PreferredWidth minimum =
                        ZenbeMex.Tables.PreferredWidth.FromRawValue(5);
                    indent = new CellWidthInfo(1, minimum);
                }

                this.SetStartIndentWidth(indent.GetPreferredWidth());
                this.RecordSpanWidth(column, indent);
            }
            else
            {
                // avoids overwriting a preset
                cell.SetPreferredWidth(CellWidthInfo.AutoWidth);
            }
        }

        // A multi-column indent with a set width is recorded as a span ending at its last column,
        // whether or not indents apply.
        if (cell.GetColumnIndex() > 1 && !cell.HasAutoWidth())
        {
            // spanning cell
            this.RecordSpanWidth(column, cell);
        }
    }

    /// <summary>
    /// Fits the end indent.
    /// </summary>
    private void ApplyEndIndent(CellWidthInfo cell, bool apply)
    {
        // Rows with no end indent, and end indents that already have a set non-auto width, are
        // left alone.
        if (cell.GetColumnIndex() == 0)
            return;

        if (!cell.HasAutoWidth() && cell.GetPreferredWidth().IsSet())
            return;

        // An end indent always ends at the set's last column, so its width is recorded there.
        int column = GetCurrentColumnSet().GetCount() - 1;

        if (cell.GetColumnIndex() == 1)
        {
            if (apply)
            {
                this.SetEndIndentWidth(cell.GetPreferredWidth());
                this.RecordSpanWidth(column, cell);
            }
            else
            {
                // avoids overwriting a preset
                cell.SetPreferredWidth(CellWidthInfo.AutoWidth);
            }
        }
        else
            this.RecordSpanWidth(column, cell);
    }

    private void ApplyMergedIndents()
    {
        // Runs after DistributeSpanWidths, so the auto width it may set only affects the steps
        // that follow.
        for (int i = GetGroupStartRow(); i < GetGroupEndRow(); i++)
        {
            RowSizing row = GetRows()[i];
            // Checks the end indent's columns, from the row total to the set count, and the start
            // indent's columns, from 0 to its span.
            this.ResetIfMerged(row.GetEndWidth(), row.GetTotalWidth(), GetCurrentColumnSet().GetCount());
            this.ResetIfMerged(row.GetStartWidth(), 0, row.GetStartWidth().GetColumnIndex());
        }
    }

    private void ResetIfMerged(CellWidthInfo cell, int startColumn, int endColumn)
    {
        for (int i = startColumn; i < endColumn; i++)
        {
            if (GetCurrentColumnSet()[i].GetRules().IsHorizontallyMerged())
            {
                // got a horizontal merge, reset the width
                cell.SetPreferredWidth(ZenbeMex.Tables.PreferredWidth.Auto);
                return;
            }
        }
    }

    /// <summary>
    /// Distributes the recorded span widths over the columns.
    /// </summary>
    private void DistributeSpanWidths()
    {
        // Each Preferred or Percent column starts at its one-column width and grows when a wider
        // span ending there needs more than the columns before it already have.
        int column, required, span, other;
        CellState columnState;
        CellState otherState;
        int[] widths;
        int limit;
        LoadGovernor columnInfo;
        bool colSpan = false;

        widths = new int[GetCurrentColumnSet().GetCount()];

        for (column = 0; column < GetCurrentColumnSet().GetCount(); column++)
        {
            columnState = GetColumnStates()[column];
            if (columnState == CellState.None || columnState == CellState.Fixed)
                continue;

            int[] spanWidths = GetColumnSpanWidths()[column];
            limit = spanWidths[0];
            widths[column] = limit;

            // span counts the columns added to the left: span 1 is a cell over this column and the
            // one before it.
            for (span = 1; span <= column; span++)
            {
                int spanCount = span + 1;
                int firstColumn = column - spanCount + 1;
                required = spanWidths[span];

                for (other = column - 1; other >= firstColumn; other--)
                {
                    otherState = GetColumnStates()[other];
                    // Up to 64 columns, every column inside the span must share this column's
                    // state, otherwise the span is ignored. Above 64, None columns also match.
                    bool matches = GetCurrentColumnSet().GetCount() <= 64
                        ? otherState == columnState
                        : otherState == columnState || otherState == CellState.None;

                    if (!matches)
                    {
                        required = 0;
                        break;
                    }

                    int otherWidth = widths[other];
                    required -= otherWidth;
                }

                if (columnState == CellState.Preferred)
                    required -= GetCellMargin() * 2 * (spanCount - 1);		//Minus the cell padding for each, not including the current.

                // Example: margin 10, column 0 width 100, and column 1 with a single width of 150
                // and a two-column span of 400, all Preferred. Then 400 - 100 - 20 = 280, which is
                // above 150, so column 1 becomes 280 and colSpan is set.
                if (required > limit)
                {
                    widths[column] = required;
                    limit = required;
                    colSpan = true;
                }
            }
        }

        // With a span, ApplySpanWidths writes every column. Otherwise only the indent widths reach
        // the first and last column.
        if (colSpan)
        {
            // there was a colspan
            this.ApplySpanWidths(widths);
        }
        else
        {
            // only single columns so far
            columnInfo = GetCurrentColumnSet()[0];
            this.ApplyIndentWidth(columnInfo, GetStartIndentWidth());

            columnInfo = GetCurrentColumnSet()[GetCurrentColumnSet().GetCount() - 1];
            this.ApplyIndentWidth(columnInfo, GetEndIndentWidth());
        }
    }

    /// <summary>
    /// Sets single column sizes using column widths array.
    /// </summary>
    /// <param name="widths">Column widths array.</param>
    private void ApplySpanWidths(int[] widths)
    {
        for (int column = 0; column < GetCurrentColumnSet().GetCount(); column++)
        {
            LoadGovernor columnInfo = GetCurrentColumnSet()[column];
            int current = widths[column];

            // Columns left at 0, such as None or Fixed ones, keep their current values.
            if (current > 0)
            {
                if (GetColumnStates()[column] == CellState.Percent)
                {
                    columnInfo.SetQueuedCount(current);
                }
                else
                {
                    // horizontally merged column should not be smaller than original width
                    if (columnInfo.GetRules().IsHorizontallyMerged() && current < columnInfo.TertiaryLimit())
                    {
                        current = columnInfo.TertiaryLimit();

                        // treat as fixed width
                        columnInfo.GetLimits().Maximum(columnInfo.SecondaryLimit());
                    }

                    columnInfo.SetMaxActive(current);
                    columnInfo.GetRules().SetState(CellState.Preferred);
                }
            }
        }
    }

    /// <summary>
    /// Sets the indent width on an end column if it is bigger than present.
    /// </summary>
    private void ApplyIndentWidth(LoadGovernor columnInfo, ZenbeMex.Tables.PreferredWidth indentWidth)
    {
        // No indent width was found in this pass. Percent widths raise the queued count; others
        // raise MaxActive and make the column Preferred. Neither lowers a value.
        if (indentWidth == null)
            return;

        int width = indentWidth.GetRawValue();

        if (indentWidth.Type == ZenbeMex.Tables.PreferredWidthType.Percent)
        {
            if (columnInfo.QueuedCount() < width)
                columnInfo.SetQueuedCount(width);
        }
        else
        {
            if (columnInfo.MaxActive() < width)
                columnInfo.SetMaxActive(width);

            columnInfo.GetRules().SetState(CellState.Preferred);
        }
    }

    /// <summary>
    /// Gives an auto width cell the width of the grid columns it spans.
    /// </summary>
    private int AssignGridWidth(int column, CellWidthInfo cell, RowSizing row)
    {
        int width;

        // In vertical mode the cell is left unchanged and 0 is returned.
        if (IsVertical())
        {
            width = 0;
        }
        else
        {
            width = this.SumGroupWidths(column, cell.GetColumnIndex());

            // Example: a sum of 920 with margin 10 loses 20 for the cell's own padding, 10 more if
            // it is the row's first cell, and 10 more if it ends the row, but never drops below 1.
            // Without a margin the raw sum is used.
            if (HasCellMargin())
            {
                width -= GetCellMargin() * 2;

                if (column == row.GetStartWidth().GetColumnIndex())
                    width -= GetCellMargin();

                if (column + cell.GetColumnIndex() == row.GetTotalWidth())
                    width -= GetCellMargin();

                width = System.Math.Max(1, width);
            }
            cell.SetPreferredWidth(ZenbeMex.Tables.PreferredWidth.FromRawValue(width));
        }

        return width;
    }

    private bool ShouldIterate()
    {
        // no iterations in full auto-fit
        if (fullAutoFit)
            return false;

        return this.RemoveRedundantColumns(false);
    }

    internal bool TryResolveLayout()
    {
        // The final removal pass. A failed layout reports false even after a removal; otherwise
        // any removal reruns the passes on the current group.
        bool removed = this.RemoveRedundantColumns(true);

        if (HasLayoutFailed())
            return false;

        if (removed)
            this.RunLayoutPasses();

        return removed;
    }

    /// <summary>
    /// Removes the columns that are not needed.
    /// </summary>
    private bool RemoveRedundantColumns(bool finalPass)
    {
        int index, removedWidth;
        LoadGovernor columnInfo;
        bool notFinal = !finalPass;
        // CanStart decides for each column given the pass kind and the margin. The original count
        // is kept for the horizontal result.
        int originalCount = GetCurrentColumnSet().GetCount();
        index = 0;
        removedWidth = 0;

        while (index < GetCurrentColumnSet().GetCount())
        {
            columnInfo = GetCurrentColumnSet()[index];
            if (columnInfo.CanStart(notFinal, finalPass, GetCellMargin()))
            {
                // Final passes count MaxQueue and other passes EffectiveLoadWithSecondary. This
                // sum decides the result in vertical mode.
                removedWidth += finalPass ? columnInfo.MaxQueue() : columnInfo.EffectiveLoadWithSecondary();
                this.RemoveColumn(index);

                // The removed column's group width is added to the next one, so the total stays
                // the same. For the last column it is simply dropped.
                if (GetCurrentGroupWidths() != null && index < GetCurrentGroupWidths().GetCount())  // stay inside boundaries
                {
                    int width = GetCurrentGroupWidths()[index];
                    GetCurrentGroupWidths().RemoveAt(index);
                    if (index < GetCurrentGroupWidths().GetCount())  // make sure it is still in bounds
                        GetCurrentGroupWidths()[index] += width;
                }

                // In full auto-fit the same index is checked again, since the next column has
                // moved into it. Otherwise the index moves on.
                if (!fullAutoFit)
                    index++;
            }
            else
                index++;
        }

        // Horizontal sets report whether the count dropped; vertical sets report whether any width
        // was removed.
        if (!GetCurrentColumnSet().IsVertical())
        {
            return GetCurrentColumnSet().GetCount() < originalCount;
        }
        return 0 < removedWidth;
    }

    /// <summary>
    /// Removes the column at the specified index.
    /// </summary>
    private void RemoveColumn(int column)
    {
        // Row spans are trimmed first, with no types, so a cell left with one column hands its
        // widths to its column before the item goes.
        this.TrimColumn(GetGroupStartRow(), GetGroupEndRow(), column, null);
        GetCurrentColumnSet().RemoveItem(column);
    }

    /// <summary>
    /// Distributes the widths of all spanning cells.
    /// </summary>
    private void DistributeSpanningCells()
    {
        for (int rowIndex = GetGroupStartRow(); rowIndex < GetGroupEndRow(); rowIndex++)
        {
            RowSizing row = GetRows()[rowIndex];
            int column = row.GetStartWidth().GetColumnIndex();

            foreach (CellWidthInfo cell in row.GetCellWidths())
            {
                // Only cells over more than one column that do not continue a vertical merge are
                // spread. column tracks each cell's start.
                if (cell.GetColumnIndex() > 1 && !cell.IsVerticalMergeContinuation())
                    this.DistributeSpanningCell(cell, column);

                column += cell.GetColumnIndex();
            }
        }
    }

    /// <summary>
    /// Distributes the width of a spanning cell over its columns.
    /// </summary>
    /// <param name="cell">The spanning cell.</param>
    /// <param name="column">Start column index of the cell.</param>
    private void DistributeSpanningCell(CellWidthInfo cell, int column)
    {
        int percentTotal = 0;
        int minimumTotal = 0;
        int contentTotal = 0;
        int fixedMinimum = 0;
        int fixedContent = 0;
        bool hasUnknowns = false;

        // Sums over the spanned columns: widths into minimumTotal, and the larger of width and
        // height into contentTotal. Paused columns also add their queued count, width and height
        // to separate totals; any other column sets hasUnknowns.
        for (int i = 0; i < cell.GetColumnIndex(); i++)
        {
            int index = column + i;
            LoadGovernor columnInfo = GetCurrentColumnSet()[index];

            int height = GetCurrentColumnSet().GetHeight(index);
            int width = GetCurrentColumnSet().GetWidth(index);
            minimumTotal += width;
            contentTotal += System.Math.Max(width, height);

            if (columnInfo.IsPaused())
            {
                percentTotal += columnInfo.QueuedCount();
                fixedMinimum += width;
                fixedContent += height;
            }
            else
            {
                hasUnknowns = true;
            }
        }

        // make sure the column(s) do not pass the 5000 limit
        if (percentTotal > 5000)
            percentTotal = 5000;

        // Full auto-fit uses the proportional algorithm. Otherwise percent, minimum and preferred
        // widths are spread one after another.
        if (fullAutoFit)
            this.DistributeSpanFull(cell, column, minimumTotal, contentTotal, fixedMinimum, fixedContent, percentTotal);
        else
            this.DistributeSpanPartial(cell, column, minimumTotal, percentTotal, hasUnknowns);
    }

    private void DistributeSpanPartial(CellWidthInfo cell, int column, int minimumTotal, int percentTotal, bool hasUnknowns)
    {
        // Percent comes first, so the used percentage is known for the shares below.
        percentTotal = this.ApplyPercentWidth(cell, column, percentTotal);

        int contentWidth = this.GetCellContentWidth(cell);
        int available = System.Math.Max(0, contentWidth - minimumTotal);
        // Spreading only happens when the content exceeds the columns' summed widths by 5 or more.
        // The preferred width is applied either way.
        bool needSpread = available >= 5;

        bool isPercent = cell.GetPreferredWidth().IsPercent();
        if (needSpread)
        {
            // Shares are taken of 5000 instead of the percent total only for a non-percent cell
            // over columns that include non-paused ones.
            bool spread = !isPercent & hasUnknowns;
            int used = this.ApplyPercentShares(cell, column, percentTotal, spread);
            available = this.SpreadMinimumWidth(cell, column, used);
            // Whatever SpreadMinimumWidth could not place is added one unit per column from the
            // start.
            AddToColumnRange(GetCurrentColumnSet(), column, cell.GetColumnIndex(), available, WidthTarget.Minimum);
        }
        this.ApplyPreferredSpanWidth(cell, column);
    }

    /// <summary>
    /// Calculates cell margins for the columns a cell spans.
    /// </summary>
    private int GetSpanMargins(CellWidthInfo cell)
    {
        // Padding between spanned columns. Example: span 3 with margin 10 gives 2 * 10 * 2 = 40.
        return (cell.GetColumnIndex() - 1) * GetCellMargin() * 2;
    }

    private int GetCellContentWidth(CellWidthInfo cell)
    {
        // Uses the right margin in vertical mode and the left margin otherwise, minus the span
        // padding.
        return (IsVertical() ? cell.GetRightMargin() : cell.GetLeftMargin()) - this.GetSpanMargins(cell);
    }

    /// <summary>
    /// Distributes the width of a spanning cell in full auto-fit.
    /// </summary>
    private void DistributeSpanFull(CellWidthInfo cell, int column, int minimumTotal, int contentTotal, int fixedMinimum, int fixedContent, int percentTotal)
    {
        // targetWidth is the width the cell wants: its content width, or for a non-percent cell
        // the larger of content and preferred width less padding. The shortfalls measure how far
        // minimums and column heights fall below that.
        int contentWidth = this.GetCellContentWidth(cell);
        int minimumShortfall = System.Math.Max(0, contentWidth - minimumTotal);
        int preferredShortfall = 0;
        int percentExcess = 0;
        int targetWidth = contentWidth;

        if (cell.GetPreferredWidth().IsPercent())
        {
            // A percent cell records how far its own percent exceeds what the paused columns
            // already hold.
            percentExcess = System.Math.Max(0, cell.GetPreferredWidth().GetRawValue() - percentTotal);
        }
        else
        {
            int preferred = IsVertical() && cell.GetPreferredWidth().IsSet()
                ? System.Math.Max(cell.GetPreferredWidthValue(), cell.GetBottomMargin())
                : cell.GetPreferredWidthValue();
            preferred -= this.GetSpanMargins(cell);
            targetWidth = System.Math.Max(contentWidth, preferred);
            preferredShortfall = System.Math.Max(0, targetWidth - contentTotal);
        }

        // percentBase is 5000 when non-paused columns have some minimum width and the cell is not
        // percent; otherwise it is the paused columns' percent total.
        int percentBase = minimumTotal > fixedMinimum && !cell.GetPreferredWidth().IsPercent() ? 5000 : percentTotal;
        int fixedPreferredExtra = 0;
        int freePreferredExtra = 0;
        int fixedMinimumExtra = 0;
        int freeMinimumExtra = 0;

        // With paused columns, each extra is split between paused and free parts by percentTotal
        // and the free percent. Example: target 1000, percentTotal 2000 and base 5000 give the
        // paused part 400, less their content. Without paused columns, all extra goes to free
        // columns.
        if (fixedMinimum > 0)
        {
            int freePercent = percentBase - percentTotal;

            if (preferredShortfall > 0)
            {
                fixedPreferredExtra = percentBase > 0 ? MathUtil.Divide(targetWidth * percentTotal, percentBase) : 0;
                fixedPreferredExtra -= fixedContent;
                if (fixedPreferredExtra < 0)
                    fixedPreferredExtra = 0;

                freePreferredExtra = percentBase > 0 ? MathUtil.Divide(targetWidth * freePercent, percentBase) : targetWidth;
                freePreferredExtra += fixedContent - contentTotal;
                if (freePreferredExtra < 0)
                    freePreferredExtra = 0;
            }

            if (minimumShortfall > 0)
            {
                fixedMinimumExtra = percentBase > 0 ? MathUtil.Divide(contentWidth * percentTotal, percentBase) : 0;
                fixedMinimumExtra -= fixedMinimum;
                if (fixedMinimumExtra < 0)
                    fixedMinimumExtra = 0;

                freeMinimumExtra = percentBase > 0 ? MathUtil.Divide(contentWidth * freePercent, percentBase) : contentWidth;
                freeMinimumExtra += fixedMinimum - minimumTotal;
                if (freeMinimumExtra < 0)
                    freeMinimumExtra = 0;
            }
        }
        else
        {
            freePreferredExtra = preferredShortfall;
            freeMinimumExtra = minimumShortfall;
        }

        int minimumSum = 0;
        int heightSum = 0;
        int fixedHeightSum = 0;
        int freeCount = 0;

        for (int i = 0; i < cell.GetColumnIndex(); i++)
        {
            int index = column + i;
            LoadGovernor columnInfo = GetCurrentColumnSet()[index];
            int height = GetCurrentColumnSet().GetHeight(index);
            int width = GetCurrentColumnSet().GetWidth(index);

            // A percent excess goes to free columns in proportion to their heights. percentBase
            // becomes the cell's own percent for scaling the paused columns below.
            if (percentExcess > 0)
            {
                percentBase = cell.GetPreferredWidth().GetRawValue();
                fixedMinimumExtra = minimumShortfall;

                if (!columnInfo.IsPaused())
                {
                    int freeContent = contentTotal - fixedContent;
                    int share;
                    if (freeContent > 0)
                        share = MathUtil.Divide(height * percentExcess, freeContent);
                    else
                        share = MathUtil.Divide(percentExcess, 1);

                    columnInfo.SetQueuedCount(share);
                }
            }

            int newHeight = 0;
            int newWidth = 0;

            // Paused columns are scaled by their queued count over percentBase. Free columns grow
            // their minimum by a share of freeMinimumExtra.
            if (columnInfo.IsPaused())
            {
                if (fixedPreferredExtra > 0)
                    newHeight = MathUtil.Divide(columnInfo.QueuedCount() * targetWidth, percentBase);

                if (fixedMinimumExtra > 0)
                    newWidth = MathUtil.Divide(columnInfo.QueuedCount() * contentWidth, percentBase);
            }
            else
            {
                freeCount++;

                if (freeMinimumExtra > 0)
                {
                    int freeContent = contentTotal - fixedContent;
                    int freeMinimum = minimumTotal - fixedMinimum;
                    int extra;

                    // Example with no preferred extra: freeMinimumExtra 60, free widths 100 and 50
                    // and heights 200 and 100 give a slack of 150, so the columns gain 40 and 20.
                    if (freePreferredExtra <= 0)
                    {
                        int freeSlack = freeContent - freeMinimum;
                        if (freeSlack > 0)
                        {
                            int slack = height - width;
                            extra = MathUtil.Divide(freeMinimumExtra * slack, freeSlack);
                        }
                        else if (freeMinimum > 0)
                        {
                            extra = MathUtil.Divide(freeMinimumExtra * width, freeMinimum);
                        }
                        else
                        {
                            extra = MathUtil.Divide(freeMinimumExtra, 1);
                        }
                    }
                    else
                    {
                        // With a preferred extra as well, the minimum extra follows the column
                        // heights.
                        extra = MathUtil.Divide(freeMinimumExtra * height, freeContent);
                    }

                    newWidth = width + extra;
                }
            }

            if (newHeight > height)
                columnInfo.SetMaxActive(newHeight);

            if (newWidth > width)
            {
                width = newWidth;

                // Vertical mode raises Preferred and keeps Maximum at least as large; horizontal
                // mode raises Minimum.
                if (IsVertical())
                {
                    columnInfo.GetLimits().Preferred(newWidth);
                    columnInfo.GetLimits().Maximum(System.Math.Max(newWidth, columnInfo.TertiaryLimit()));
                }
                else
                {
                    columnInfo.GetLimits().Minimum(newWidth);
                }
            }

            // Height is read again, since the limits just changed can change it.
            height = GetCurrentColumnSet().GetHeight(index);
            minimumSum += width;
            heightSum += height;

            if (columnInfo.IsPaused())
                fixedHeightSum += height;
        }

        // add what is left of the minimum width to the last column
        int remaining = contentWidth - minimumSum;
        // If the last column's height also grows, the sums take the growth in so the next step
        // does not add it twice.
        if (remaining > 0)
        {
            int lastColumn = column + cell.GetColumnIndex() - 1;
            LoadGovernor lastInfo = GetCurrentColumnSet()[lastColumn];
            int heightBefore = GetCurrentColumnSet().GetHeight(lastColumn);

            if (IsVertical())
            {
                LayoutBounds limits = lastInfo.GetLimits();
                limits.Preferred(limits.Preferred() + remaining);
                lastInfo.GetLimits().Maximum(System.Math.Max(lastInfo.SecondaryLimit(), lastInfo.TertiaryLimit()));
            }
            else
            {
                LayoutBounds limits = lastInfo.GetLimits();
                limits.Minimum(limits.Minimum() + remaining);
            }

            int heightAfter = GetCurrentColumnSet().GetHeight(lastColumn);
            if (heightBefore < heightAfter)
            {
                int growth = heightAfter - heightBefore;
                heightSum += growth;

                if (lastInfo.IsPaused())
                    fixedHeightSum += growth;
            }
        }

        // Example: target 600 over two free columns of heights 200 and 100, none paused, gives
        // freeTarget 600 and freeHeight 300, so the new heights are 400 and 200. Without any
        // height, each free column gets freeTarget / freeCount.
        int shortfall = targetWidth - heightSum;
        if (shortfall > 0)
        {
            if (freeCount > 0)
            {
                int freeHeight = heightSum - fixedHeightSum;
                int freeTarget = targetWidth - fixedHeightSum;
                int averageWidth = freeTarget / freeCount;
                heightSum = 0;

                for (int i = 0; i < cell.GetColumnIndex(); i++)
                {
                    int index = column + i;
                    LoadGovernor columnInfo = GetCurrentColumnSet()[index];
                    int height = GetCurrentColumnSet().GetHeight(index);
                    int newHeight = height;

                    if (!columnInfo.IsPaused())
                    {
                        newHeight = freeHeight > 0 ? MathUtil.Divide(freeTarget * height, freeHeight) : averageWidth;

                        if (newHeight > height)
                        {
                            // In vertical mode, a column without MaxActive takes the value as its
                            // maximum limit instead.
                            if (IsVertical() && columnInfo.MaxActive() <= 0)
                                columnInfo.GetLimits().Maximum(newHeight);
                            else
                                columnInfo.SetMaxActive(newHeight);
                        }
                    }

                    heightSum += newHeight;
                }
            }

            // add mismatch to last column for full fit
            if (targetWidth > heightSum)
            {
                int lastColumn = column + cell.GetColumnIndex() - 1;
                LoadGovernor lastInfo = GetCurrentColumnSet()[lastColumn];
                int height = GetCurrentColumnSet().GetHeight(lastColumn) + targetWidth - heightSum;

                if (IsVertical() && lastInfo.MaxActive() <= 0)
                    lastInfo.GetLimits().Maximum(height);
                else
                    lastInfo.SetMaxActive(height);
            }
        }
    }

    private void FinalizeColumns()
    {
        // Margins are added before the minimum of 5 is enforced, so columns that get margins
        // already pass that check.
        AddCellMargins();
        EnforceMinimumWidths();
    }

    /// <summary>
    /// Adds static left and right cell margins to
    /// the freshly calculated cell widths.
    /// </summary>
    private void AddCellMargins()
    {
        // Only in full auto-fit. Example: with margin 10, a non-paused column with an active value
        // gets at least 21 for Minimum and Preferred; other columns get at least 1.
        if (!fullAutoFit)
            return;

        for (int i = 0; i < GetCurrentColumnSet().GetCount(); i++)
        {
            LoadGovernor columnInfo = GetCurrentColumnSet()[i];
            LayoutBounds limits = columnInfo.GetLimits();
            int minimum = 1;

            if (!columnInfo.IsPaused() && columnInfo.HasActive())
            {
                minimum += GetCellMargin() * 2;
            }

            limits.Minimum(System.Math.Max(limits.Minimum(), minimum));
            limits.Preferred(System.Math.Max(limits.Preferred(), minimum));
        }
    }

    /// <summary>
    /// Raises widths smaller than the minimum of 5 units.
    /// </summary>
    private void EnforceMinimumWidths()
    {
        for (int i = 0; i < GetCurrentColumnSet().GetCount(); i++)
        {
            LoadGovernor columnInfo = GetCurrentColumnSet()[i];
            // Idle columns are skipped.
            if (columnInfo.IsIdle())
                continue;

            if (columnInfo.PrimaryLimit() < 5)
                columnInfo.GetLimits().Minimum(5);

            // alignment between min and max column widths
            if (IsVertical())
            {
                if (columnInfo.SecondaryLimit() < columnInfo.PrimaryLimit())
                    columnInfo.GetLimits().Preferred(columnInfo.PrimaryLimit());

                if (columnInfo.TertiaryLimit() < columnInfo.PrimaryLimit())
                    columnInfo.GetLimits().Maximum(columnInfo.PrimaryLimit());
            }
        }
    }

    /// <summary>
    /// Spreads the minimum width of a spanning cell over the columns
    /// that have no percent width.
    /// </summary>
    /// <param name="cell">The spanning cell.</param>
    /// <param name="column">Start column index of the cell.</param>
    /// <param name="used">Width already used by percent columns.</param>
    /// <returns>Width left over.</returns>
    private int SpreadMinimumWidth(CellWidthInfo cell, int column, int used)
    {
        // Columns with a queued count are fixed and left out; the others are free. The value
        // returned is the width still to place, which the partial path adds one unit per column.
        int freeMinimum = 0;
        int freeHeight = 0;
        int freeCount = 0;
        int fixedHeight = 0;

        for (int i = 0; i < cell.GetColumnIndex(); i++)
        {
            int index = column + i;
            LoadGovernor columnInfo = GetCurrentColumnSet()[index];
            int height = GetCurrentColumnSet().GetHeight(index);
            int width = GetCurrentColumnSet().GetWidth(index);

            if (columnInfo.QueuedCount() > 0)
            {
                fixedHeight += height;
            }
            else
            {
                freeCount++;
                freeMinimum += width;
                freeHeight += height;
            }
        }

        int contentWidth = this.GetCellContentWidth(cell);
        int tolerance = 5;
        // A content width less than 5 above the free heights is snapped to them. Example: heights
        // summing to 300 and a content width of 303 give 300.
        if (freeHeight < contentWidth && contentWidth < freeHeight + tolerance)
            contentWidth = freeHeight;

        int needed = contentWidth - used;
        // With no free columns nothing can grow, so all the needed width is returned.
        if (freeCount == 0)
            return needed;

        // if already enough room
        if (needed <= freeMinimum)
            return 0;

        int remaining = 0;

        // When the content fits within all heights, free columns grow by shares of (width +
        // height) over the total, each capped at its height.
        if (contentWidth <= freeHeight + fixedHeight)
        {
            int total = freeMinimum + freeHeight;
            if (total > 0)
            {
                double divisor = total;
                double[] shares = new double[cell.GetColumnIndex()];

                for (int i = 0; i < cell.GetColumnIndex(); i++)
                {
                    int index = column + i;
                    if (GetCurrentColumnSet()[index].QueuedCount() <= 0)
                    {
                        int height = GetCurrentColumnSet().GetHeight(index);
                        int sum = GetCurrentColumnSet().GetWidth(index) + height;
                        shares[i] = sum / divisor;
                    }
                }

                // split in good shares
                double assignedShare = 0d;
                double overflowShare = 0d;
                double extra = needed - freeMinimum;
                bool[] capped = new bool[cell.GetColumnIndex()];

                // Example: extra 90, free widths 100 and 100, heights 300 and 100, shares 2/3 and
                // 1/3. The second column has no room, so its 1/3 overflows to the first, which
                // takes the whole 90 and reaches 190.
                for (int i = 0; i < cell.GetColumnIndex(); i++)
                {
                    int index = column + i;
                    if (GetCurrentColumnSet()[index].QueuedCount() > 0)
                        continue;

                    int height = GetCurrentColumnSet().GetHeight(index);
                    int width = GetCurrentColumnSet().GetWidth(index);
                    double share = shares[i];

                    if (width + share * extra <= height)
                    {
                        assignedShare += share;
                        capped[i] = false;
                    }
                    else
                    {
                        capped[i] = true;
                        int room = height - width;
                        double cappedShare = room > 0 ? room / extra : 0d;
                        overflowShare += share - cappedShare;
                        shares[i] = cappedShare;
                    }
                }

                // Overflow goes to uncapped columns in proportion to their own shares.
                for (int i = 0; i < cell.GetColumnIndex(); i++)
                {
                    if (!capped[i])
                        shares[i] += overflowShare * shares[i] / assignedShare;
                }

                for (int i = 0; i < cell.GetColumnIndex(); i++)
                {
                    int index = column + i;
                    LoadGovernor columnInfo = GetCurrentColumnSet()[index];
                    if (columnInfo.QueuedCount() > 0)
                        continue;

                    int height = GetCurrentColumnSet().GetHeight(index);
                    int width = GetCurrentColumnSet().GetWidth(index);
                    int addition = (int)(extra * shares[i]);
                    // Truncation and capping can leave some extra, which the loop below adds one
                    // unit at a time.
                    if (width + addition > height)
                        addition = height - width;

                    LayoutBounds limits = columnInfo.GetLimits();
                    if (IsVertical())
                        limits.Preferred(limits.Preferred() + addition);
                    else
                        limits.Minimum(limits.Minimum() + addition);

                    extra -= addition;
                }

                remaining = (int)extra;
                // Each round adds one unit to every column still below its height. A round with no
                // change ends the loop, and the rest is dropped.
                while (remaining > 0)
                {
                    int before = remaining;

                    // adjust by one until the space runs out
                    for (int i = 0; i < cell.GetColumnIndex() && remaining > 0; i++)
                    {
                        int index = column + i;
                        LoadGovernor columnInfo = GetCurrentColumnSet()[index];
                        int width = GetCurrentColumnSet().GetWidth(index);
                        int height = GetCurrentColumnSet().GetHeight(index);

                        if (width < height)
                        {
                            LayoutBounds limits = columnInfo.GetLimits();
                            if (IsVertical())
                            {
                                int value = limits.Preferred();
                                limits.Preferred(value + 1);
                            }
                            else
                            {
                                int value = limits.Minimum();
                                limits.Minimum(value + 1);
                            }
                            remaining--;
                        }
                    }

                    if (remaining == before)
                    {
                        // no progress
                        remaining = 0;
                        break;
                    }
                }
            }
        }
        else
        {
            // When the content exceeds the heights, each free limit is set, not added, to needed *
            // (width + height) / total, or to the average when the total is 0. remaining tracks
            // what is left unassigned.
            int total = freeMinimum + freeHeight;
            remaining = needed;
            int averageWidth = MathUtil.Divide(needed, freeCount);

            for (int i = 0; i < cell.GetColumnIndex(); i++)
            {
                int index = column + i;
                LoadGovernor columnInfo = GetCurrentColumnSet()[index];
                if (columnInfo.QueuedCount() > 0)
                    continue;

                int height = GetCurrentColumnSet().GetHeight(index);
                int width = GetCurrentColumnSet().GetWidth(index);
                int share = total > 0 ? MathUtil.Divide(needed * (width + height), total) : averageWidth;

                if (IsVertical())
                    columnInfo.GetLimits().Preferred(share);
                else
                    columnInfo.GetLimits().Minimum(share);

                remaining -= share;
            }
        }

        return remaining;
    }

    /// <summary>
    /// Adds a width to a column range one unit per column.
    /// </summary>
    internal static void AddToColumnRange(MeasuredItemList columns, int startColumn, int count, int amount, WidthTarget target)
    {
        // Adds one unit to each of the first amount columns and never to more than count columns,
        // so any amount beyond count is not added. Example: amount 5 over 3 columns raises each by
        // 1.
        if (amount <= 0)
            return;

        for (int left = amount, offset = 0; left > 0 && offset < count; left--, offset++)
        {
            LoadGovernor columnInfo = columns[startColumn + offset];
            int value;

            // Maximum raises MaxActive, or in vertical mode the Maximum limit of a column without
            // MaxActive. Minimum raises Preferred in vertical mode and Minimum otherwise. Total
            // raises MaxQueue.
            switch (target)
            {
                case WidthTarget.Maximum:
                    if (columns.IsVertical() && columnInfo.MaxActive() <= 0)
                    {
                        LayoutBounds limits = columnInfo.GetLimits();
                        value = limits.Maximum();
                        limits.Maximum(value + 1);
                    }
                    else
                    {
                        value = columnInfo.MaxActive();
                        columnInfo.SetMaxActive(value + 1);
                    }
                    break;
                case WidthTarget.Minimum:
                    if (columns.IsVertical())
                    {
                        LayoutBounds limits = columnInfo.GetLimits();
                        value = limits.Preferred();
                        limits.Preferred(value + 1);
                    }
                    else
                    {
                        LayoutBounds limits = columnInfo.GetLimits();
                        value = limits.Minimum();
                        limits.Minimum(value + 1);
                    }
                    break;
                case WidthTarget.Total:
                    value = columnInfo.MaxQueue();
                    columnInfo.SetMaxQueue(value + 1);
                    break;
            }
        }
    }

    /// <summary>
    /// Spreads the percent width of a cell over its columns.
    /// </summary>
    private int ApplyPercentWidth(CellWidthInfo cell, int column, int used)
    {
        // A non-percent cell with no percent used returns 0.
        if (!cell.GetPreferredWidth().IsPercent() && used <= 0)
            return 0;

        int percentWidth = 0;
        int freeHeight = 0;
        int freeCount = 0;

        if (cell.GetPreferredWidth().IsPercent())
        {
            // percent unsets all columns
            for (int i = 0; i < cell.GetColumnIndex(); i++)
            {
                int index = column + i;
                LoadGovernor columnInfo = GetCurrentColumnSet()[index];

                if (!columnInfo.IsPaused())
                    columnInfo.SetQueuedCount(0);

                if (columnInfo.QueuedCount() <= 0)
                {
                    int height = GetCurrentColumnSet().GetHeight(index);
                    freeHeight += height;
                    freeCount++;
                }
            }
            // Example: a cell of 3000 with 1000 already used leaves 2000 for free columns. The raw
            // value is capped at 5000 first.
            percentWidth = System.Math.Min(5000, cell.GetPreferredWidth().GetRawValue()) - used;
        }

        int result;

        // spread the percentage width over the columns
        if (percentWidth > 0 && freeCount > 0)
        {
            result = 0;
            int averageWidth = percentWidth / freeCount;

            for (int i = 0; i < cell.GetColumnIndex(); i++)
            {
                int index = column + i;
                LoadGovernor columnInfo = GetCurrentColumnSet()[index];
                int share = columnInfo.QueuedCount();
                int height = GetCurrentColumnSet().GetHeight(index);

                // A column without a queued count takes percentWidth times its height over the
                // free height, or the average when there is no free height. Example: 2000 over
                // free heights 300 and 100 gives 1500 and 500. Existing counts are kept and
                // counted in the result.
                if (share <= 0)
                    share = freeHeight > 0 ? percentWidth * height / freeHeight : averageWidth;

                if (share > columnInfo.QueuedCount())
                    columnInfo.SetQueuedCount(share);

                result += share;
            }
        }
        else
        {
            // With nothing to spread, the used total is returned, capped at 5000.
            result = System.Math.Min(5000, used);
        }

        return result;
    }

    /// <summary>
    /// Spreads the preferred width of a spanning cell over its columns.
    /// </summary>
    private void ApplyPreferredSpanWidth(CellWidthInfo cell, int column)
    {
        // Percent cells are skipped in horizontal mode.
        if (cell.GetPreferredWidth().IsPercent() && !IsVertical())
            return;

        int total = 0;
        bool anyFixed = false;

        for (int i = 0; i < cell.GetColumnIndex(); i++)
        {
            int index = column + i;
            LoadGovernor columnInfo = GetCurrentColumnSet()[index];
            int height = GetCurrentColumnSet().GetHeight(index);

            anyFixed |= columnInfo.IsPaused();
            total += height;
        }

        // The wanted width is the points value; otherwise, in vertical mode, the bottom margin;
        // else 0. The span padding is then subtracted.
        int width = cell.GetPreferredWidth().IsPoints() ? cell.GetPreferredWidth().GetPointsValue() : IsVertical() ? cell.GetBottomMargin() : 0;
        width -= this.GetSpanMargins(cell);

        // don't fit widths that are already larger
        if (width <= total)
            return;

        // Example: width 300 over heights 100 and 50 gives shares 200 and 100. Columns with no
        // height at all share equally, or get 0 when any of them is paused.
        int averageWidth = anyFixed ? 0 : MathUtil.Divide(width, cell.GetColumnIndex());
        int remaining = width;

        for (int i = 0; i < cell.GetColumnIndex(); i++)
        {
            int index = column + i;
            LoadGovernor columnInfo = GetCurrentColumnSet()[index];
            int height = GetCurrentColumnSet().GetHeight(index);

            int share = total > 0 ? MathUtil.Divide(height * width, total) : averageWidth;

            if (IsVertical() && columnInfo.MaxActive() <= 0)
                columnInfo.GetLimits().Maximum(share);
            else
                columnInfo.SetMaxActive(share);

            remaining -= share;
        }

        // add mismatch to last column for full fit
        AddToColumnRange(GetCurrentColumnSet(), column, cell.GetColumnIndex(), remaining, WidthTarget.Maximum);
    }

    /// <summary>
    /// Gives the percent columns of a spanning cell their share of the content width.
    /// </summary>
    private int ApplyPercentShares(CellWidthInfo cell, int column, int percent, bool fitToMax)
    {
        if (percent <= 0)
            return 0;

        // Example: percent 3000, content 600 and queued counts 1000 and 2000 give widths 200 and
        // 400. With fitToMax on a non-percent cell the divisor is 5000, so the first width would
        // be 120.
        int divisor = percent;
        if (fitToMax && !cell.GetPreferredWidth().IsPercent())
            divisor = 5000;

        int contentWidth = this.GetCellContentWidth(cell);
        int available = divisor;
        int used = 0;

        for (int i = 0; i < cell.GetColumnIndex(); i++)
        {
            int index = column + i;
            LoadGovernor columnInfo = GetCurrentColumnSet()[index];
            int share = columnInfo.QueuedCount();

            // available keeps the shares from adding up to more than the divisor.
            if (available < share)
                share = available;

            available -= share;
            int width = contentWidth * share / divisor;
            used += width;

            int current = GetCurrentColumnSet().GetWidth(index);
            // Limits are only raised, never lowered; used counts the computed widths either way.
            if (width > current)
            {
                if (IsVertical())
                    columnInfo.GetLimits().Preferred(width);
                else
                    columnInfo.GetLimits().Minimum(width);
            }
        }

        return used;
    }

    /// <summary>
    /// Calculates the minimum, preferred and maximum width of the table.
    /// </summary>
    internal LayoutBounds ComputeTableWidthRange(ZenbeMex.Tables.PreferredWidth tableWidth)
    {
        int minimum = 0;
        int preferred = 0;
        int maximum = 0;

        foreach (MeasuredItemList columns in GetColumnSets())
        {
            LayoutBounds totals = columns.ComputeTotals();
            // Padding around every column of the set. Example: margin 10 and 3 columns add 2 * 10
            // * 4 = 80. The largest set decides each bound.
            int margins = GetCellMargin() * 2 * (columns.GetCount() + 1);
            minimum = System.Math.Max(minimum, totals.Minimum() + margins);
            preferred = System.Math.Max(preferred, totals.Preferred() + margins);
            maximum = System.Math.Max(maximum, totals.Maximum() + margins);
        }

        // A positive points table width raises preferred to it and fixes maximum at preferred. A
        // non-positive one sets preferred to the maximum.
        if (tableWidth.IsPoints())
        {
            if (tableWidth.GetPointsValue() > 0)
            {
                preferred = System.Math.Max(preferred, tableWidth.GetPointsValue());
                maximum = preferred;
            }
            else
            {
                preferred = maximum;
            }
        }
        else
        {
            // Otherwise the maximum is the widest set by GetMaximumWidth plus padding, and at
            // least the preferred width.
            int widest = 0;
            foreach (MeasuredItemList columns in GetColumnSets())
            {
                int margins = GetCellMargin() * 2 * (columns.GetCount() + 1);
                widest = System.Math.Max(widest, LayoutEngine.GetMaximumWidth(columns) + margins);
            }
            maximum = System.Math.Max(widest, preferred);
        }

        return new LayoutBounds(minimum, preferred, maximum);
    }

    /// <summary>
    /// Builds the grid of the table and optionally applies it to the table.
    /// </summary>
    internal LayoutResult BuildTableLayout(ZenbeMex.Tables.Table table, bool apply)
    {
        // Boundaries are null when the sets and end rows do not match. The result is then
        // Unresolved and the table is not changed.
        int[] boundaries = ComputeBoundaries();

        if (HasCellMargin() && GetCellMargin() > 0)
            AddMarginsToBoundaries(GetCellMargin(), boundaries);

        LayoutResult result = CreateResult(boundaries);

        if (apply && boundaries != null)
            this.ApplyToTable(table, boundaries, result);
        else
            result.SetKind(LayoutMode3.Unresolved);

        return result;
    }

    private static void AddMarginsToBoundaries(int margin, int[] boundaries)
    {
        // Example: margin 10 turns [0, 100, 300] into [0, 130, 350], and the last boundary gets 10
        // more, giving 360. The first boundary stays 0.
        if (boundaries == null || boundaries.Length < 2)
            return;

        int offset = margin;
        int step = margin * 2;

        for (int i = 1; i < boundaries.Length; i++)
        {
            offset += step;
            boundaries[i] += offset;
        }

        boundaries[boundaries.Length - 1] += margin;
    }

    /// <summary>
    /// Merges the column boundaries of all row groups into one grid
    /// and maps the cells of every row onto it.
    /// </summary>
    private int[] ComputeBoundaries()
    {
        // Needs one end row per set and at least one set.
        if (GetColumnSets().Count != GetGroupEndRows().GetCount() || GetColumnSets().Count == 0)
            return null;

        // positions collects every boundary position of every set once, keyed by position,
        // starting with 0.
        IndexedList2<object> positions = new IndexedList2<object>(GetColumnSets().Count * System.Math.Max(64, GetColumnSets()[0].GetCount()));
        positions.Add(0, null);

        int[][] setBoundaries = new int[GetColumnSets().Count][];

        for (int set = 0; set < GetColumnSets().Count; set++)
        {
            MeasuredItemList columns = GetColumnSets()[set];
            int[] bounds = new int[columns.GetCount() + 1];
            bounds[0] = 0;
            setBoundaries[set] = bounds;

            int position = 0;
            int column = 0;
            while (column < columns.GetCount())
            {
                LoadGovernor columnInfo = columns[column];
                // Boundaries are cumulative MaxQueue values of the set's columns.
                position += columnInfo.MaxQueue();

                if (!positions.ContainsKey(position))
                    positions[position] = null;

                column++;
                bounds[column] = position;
            }
        }

        // A single set's boundaries are used as they are, and the rows keep their spans.
        if (GetColumnSets().Count == 1)
            return setBoundaries[0];

        int lastIndex = positions.GetCount() - 1;
        int setIndex = 0;
        int groupEnd = GetGroupEndRows()[0];
        int[] current = setBoundaries[0];

        // With several sets, each row's spans are re-expressed in the merged grid: a cell's new
        // span is the index of its end position minus the index of its start position.
        for (int rowIndex = 0; rowIndex < GetRows().Count; rowIndex++)
        {
            RowSizing row = GetRows()[rowIndex];

            // Passing a group's end row switches to the next set's boundaries.
            if (rowIndex == groupEnd)
            {
                setIndex++;
                current = setBoundaries[setIndex];
                groupEnd = GetGroupEndRows()[setIndex];
            }

            int column = 0;
            int gridColumn = 0;

            if (row.GetStartWidth().GetColumnIndex() > 0)
            {
                int span = row.GetStartWidth().GetColumnIndex();
                int position = current[span];
                gridColumn = positions.IndexOfKey(position);
                row.GetStartWidth().SetColumnIndex(gridColumn);
                column = span;
            }

            foreach (CellWidthInfo cell in row.GetCellWidths())
            {
                int span = cell.GetColumnIndex();
                int endColumn = column + span;
                int position = current[endColumn];
                int gridEnd = positions.IndexOfKey(position);
                cell.SetColumnIndex(gridEnd - gridColumn);
                gridColumn = gridEnd;
                column = endColumn;
            }

            row.SetTotalWidth(gridColumn);

            // The end indent covers the grid columns after the row and is never negative.
            int endSpan = lastIndex - row.GetTotalWidth();
            endSpan = System.Math.Max(endSpan, 0);

            // It is rewritten only when its span changed or its width is unset.
            if (row.GetEndWidth().GetColumnIndex() != endSpan || !row.GetEndWidth().GetPreferredWidth().IsSet())
            {
                row.GetEndWidth().SetColumnIndex(endSpan);

                if (AutoEndCells())
                    row.GetEndWidth().SetPreferredWidth(CellWidthInfo.AutoWidth);
            }
        }

        return KeysToArray(positions);
    }

    private static int[] KeysToArray(IndexedList2<object> positions)
    {
        // Keys come out in the list's index order.
        int[] keys = new int[positions.GetCount()];

        for (int i = 0; i < positions.GetCount(); i++)
            keys[i] = positions.GetKey(i);

        return keys;
    }

    private static IntList ToWidthList(int[] boundaries)
    {
        // Example: [0, 130, 350, 360] gives [130, 220, 10]. Fewer than two boundaries give null.
        if (boundaries == null || boundaries.Length < 2)
            return null;

        IntList widths = new IntList(boundaries.Length - 1);
        int previous = 0;

        for (int i = 1; i < boundaries.Length; i++)
        {
            int boundary = boundaries[i];
            int width = boundary - previous;
            widths.Add(width);
            previous = boundary;
        }

        return widths;
    }

    private static LayoutResult CreateResult(int[] boundaries)
    {
        LayoutResult result;

        // Fewer than two boundaries cannot form a column, so the result is Unresolved.
        if (boundaries != null && boundaries.Length > 1)
        {
            result = new LayoutResult(ToWidthList(boundaries));
        }
        else
        {
            result = new LayoutResult();
            result.SetKind(LayoutMode3.Unresolved);
        }

        return result;
    }

    /// <summary>
    /// Writes the calculated cell widths and indents back to the table.
    /// </summary>
    private void ApplyToTable(ZenbeMex.Tables.Table table, int[] boundaries, LayoutResult result)
    {
        ZenbeMex.Tables.Row row;
        ZenbeMex.Tables.Cell cell;
        ZenbeMex.NodeCollection tableRows = table.Rows;
        int rowIndex = 0;

        // When the table does not allow auto-fit, its auto-fit widths are reset first, and cells
        // with a set preferred width take the computed one.
        if (!table.AllowAutoFit)
            table.ResetAutoFitWidths();

        foreach (RowSizing rowSizing in GetRows())
        {
            // Table rows without cells are skipped, so each RowSizing is paired with the next row
            // that has cells.
            do
            {
                row = (ZenbeMex.Tables.Row)tableRows[rowIndex];
                rowIndex++;
            } while (row.Cells.Count == 0);

            int startColumn = rowSizing.GetStartWidth().GetColumnIndex();
            int left = boundaries[startColumn];

            // set up indent
            this.ApplyStartIndentProperties(row.GetRowProperties(), rowSizing.GetStartWidth());

            ZenbeMex.NodeCollection cells = row.Cells;
            int cellIndex = 0;
            int column = rowSizing.GetStartWidth().GetColumnIndex();

            foreach (CellWidthInfo cellWidth in rowSizing.GetCellWidths())
            {
                cell = (ZenbeMex.Tables.Cell)cells[cellIndex];
                cellIndex++;

                // A cell's width is the distance between its start and end boundaries, so the
                // spans must already be grid spans.
                int endColumn = column + cellWidth.GetColumnIndex();
                int right = boundaries[endColumn];
                int width = right - left;

                cell.GetCellProperties().SetWidth(width);
                cell.GetCellProperties().SetColumnSpan(cellWidth.GetColumnIndex());

                if (!table.AllowAutoFit && cell.GetCellProperties().GetPreferredWidth().IsSet())
                    cell.GetCellProperties().SetPreferredWidth(cellWidth.GetPreferredWidth());

                column = endColumn;
                left = right;
            }

            ApplyEndIndentProperties(row.GetRowProperties(), rowSizing.GetEndWidth());
        }

        // The boundary widths are stored on the table properties and the result is marked Applied.
        table.GetTableProperties().SetProperty(5103, result.Values());
        result.SetKind(LayoutMode3.Applied);
    }

    private void ApplyStartIndentProperties(TableProperties properties, CellWidthInfo cell)
    {
        ApplyIndentProperties(properties, cell, 5104, 4250);
    }

    private static void ApplyEndIndentProperties(TableProperties properties, CellWidthInfo cell)
    {
        ApplyIndentProperties(properties, cell, 5105, 4260);
    }

    private static void ApplyIndentProperties(TableProperties properties, CellWidthInfo cell, int spanKey, int widthKey)
    {
        // The && binds before the ||s. The width key is removed when an existing value has no
        // positive raw width, the indent is auto, or its width is not positive; otherwise it is
        // set and the span becomes at least 1. A positive span is stored, and a zero span removes
        // its key.
        int width = cell.GetPreferredWidth().GetRawValue();
        int span = cell.GetColumnIndex();

        ZenbeMex.Tables.PreferredWidth current =
            (ZenbeMex.Tables.PreferredWidth)properties.GetProperty(widthKey);

        if (current != null && !(current.GetRawValue() > 0) || cell.HasAutoWidth() || width <= 0)
        {
            properties.RemoveProperty(widthKey);
        }
        else
        {
            properties.SetProperty(widthKey, cell.GetPreferredWidth());
            span = System.Math.Max(1, span);
        }

        if (span > 0)
        {
            properties.SetProperty(spanKey, span);
        }
        else
        {
            properties.RemoveProperty(spanKey);
        }
    }

    private IntList GetInitialWidths()
    {
        return initialWidths;
    }

    private IntList GetCurrentGroupWidths()
    {
        // Valid only once the cursor is on a group that has widths.
        return GetGroupWidths()[GetGroupIndex()];
    }

    internal MeasuredItemList GetCurrentColumnSet()
    {
        return GetColumnSets()[GetGroupIndex()];
    }

    /// <summary>
    /// Indicates whether the algorithm failed.
    /// </summary>
    internal bool HasLayoutFailed()
    {
        return layoutFailed;
    }

    private void SetLayoutFailed(bool value)
    {
        layoutFailed = value;
    }

    private bool IsVertical()
    {
        return isVertical;
    }

    private bool HasCellMargin()
    {
        return cellMargin >= 0;
    }

    private int GetCellMargin()
    {
        // A negative stored margin counts as 0.
        if (!HasCellMargin())
            return 0;

        return cellMargin;
    }

    private void SetCellMargin(int value)
    {
        cellMargin = value;
    }

    /// <summary>
    /// Gets the row collection to auto-fit.
    /// </summary>
    private System.Collections.Generic.IList<RowSizing> GetRows()
    {
        return rows;
    }

    /// <summary>
    /// Gets the column types which are updated
    /// when going through the width calculations.
    /// </summary>
    private System.Collections.Generic.List<CellState> GetColumnStates()
    {
        return columnStates;
    }

    /// <summary>
    /// Gets the span widths recorded for each column.
    /// </summary>
    private System.Collections.Generic.List<int[]> GetColumnSpanWidths()
    {
        return columnSpanWidths;
    }

    /// <summary>
    /// Gets the preferred width of the row start indent.
    /// </summary>
    private ZenbeMex.Tables.PreferredWidth GetStartIndentWidth()
    {
        return startIndentWidth;
    }

    private void SetStartIndentWidth(ZenbeMex.Tables.PreferredWidth value)
    {
        startIndentWidth = value;
    }

    /// <summary>
    /// Gets the preferred width of the row end indent.
    /// </summary>
    private ZenbeMex.Tables.PreferredWidth GetEndIndentWidth()
    {
        return endIndentWidth;
    }

    private void SetEndIndentWidth(ZenbeMex.Tables.PreferredWidth value)
    {
        endIndentWidth = value;
    }

    /// <summary>
    /// Gets the calculated columns of each row group.
    /// </summary>
    private System.Collections.Generic.List<MeasuredItemList> GetColumnSets()
    {
        return columnSets;
    }

    /// <summary>
    /// Gets the end row index of each row group.
    /// </summary>
    private IntList GetGroupEndRows()
    {
        return groupEndRows;
    }

    /// <summary>
    /// Gets the column widths of each row group.
    /// </summary>
    private System.Collections.Generic.List<IntList> GetGroupWidths()
    {
        return groupWidths;
    }

    /// <summary>
    /// Gets the start row index of the currently processed row group.
    /// </summary>
    private int GetGroupStartRow()
    {
        return groupStartRow;
    }

    private void SetGroupStartRow(int value)
    {
        groupStartRow = value;
    }

    /// <summary>
    /// Gets the last row index + 1 of the currently processed row group.
    /// </summary>
    private int GetGroupEndRow()
    {
        // Exclusive end row of the current group.
        return GetGroupEndRows()[GetGroupIndex()];
    }

    private int GetGroupIndex()
    {
        return groupIndex;
    }

    private void SetGroupIndex(int value)
    {
        groupIndex = value;
    }

    private bool AutoEndCells()
    {
        return autoEndCells;
    }
}
