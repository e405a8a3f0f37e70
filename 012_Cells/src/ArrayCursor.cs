/*
 * Walks a rectangular window laid over a jagged source of stored rows, yielding only the cells
 * that differ from DefaultValue and treating everything outside the stored data as that default.
 * Three coordinate systems meet here: the window coordinates callers use, source rows shifted by
 * firstRow, and per-row array indices reached by adding columnShift, which combines firstColumn
 * with the row's entry in rowOffsets. Initialize chooses either a one-row path (minRow equal to
 * maxRow) or a multi-row path with loose bounds, and ComputeBounds tightens those bounds on demand
 * through TryComputeBounds. Reset, MoveNext, Contains and IsValidIndex share the mutable position
 * fields, and Transpose and Slice hand out a copy that moves independently. The slicing methods
 * return EmptyView, ArrayCell, RowView or new cursors, while the Convert and CompareTo methods
 * flatten or scan the bounded rows directly.
 */
using System;
using Aspose.Cells;

internal sealed class ArrayCursor : ArrayIteratorBase
{
    /// <summary>
    /// Supplies the stored rows: GetCount is the number of source rows, SetCount(row) is a row's
    /// stored length, GetReader(row) returns its value array or null, and ReadAt reads one stored
    /// cell.
    /// </summary>
    private readonly IReaderSource source;

    /// <summary>
    /// Window height and width in cells; a value below 2 selects the one-row, one-column or
    /// single-cell behaviour used throughout.
    /// </summary>
    private readonly int rowCount;

    private readonly int columnCount;

    /// <summary>
    /// For each source row, the source column where that row's stored array begins; subtracting it
    /// from a source column gives an array index. Null or empty when no per-row shift applies.
    /// </summary>
    private readonly int[] rowOffsets;

    private readonly bool hasRowOffsets;

    /// <summary>
    /// Upper limit for window start columns: a firstColumn at or past it makes the window empty,
    /// and GetRow and ClipRange reject columns beyond it.
    /// </summary>
    private readonly int columnLimit;

    /// <summary>
    /// True for a window of at most one row and one column. Initialize then stores the single value
    /// in currentValue and marks the cursor empty, so every iteration method tests this flag before
    /// isEmpty.
    /// </summary>
    private readonly bool isSingle;

    /// <summary>
    /// Only passed on to the views this cursor creates and reported by IsSparse.
    /// </summary>
    private readonly bool sparse;

    /// <summary>
    /// Source row and column of window cell (0,0). Both may be negative or lie past the source, and
    /// Handle moves them when relative anchors change.
    /// </summary>
    private int firstRow;

    private int firstColumn;

    /// <summary>
    /// Bounds of the non-default cells, with rows in source coordinates and columns in window
    /// coordinates. Until boundsComputed they are only the window clipped to the source; after
    /// MarkEmpty all four are -1.
    /// </summary>
    private int minRow;

    private int maxRow;

    private int minColumn;

    private int maxColumn;

    /// <summary>
    /// True once the bounds are tight or the window has proved empty; FirstRow, LastRow,
    /// FirstColumn and LastColumn run ComputeBounds lazily while it is false.
    /// </summary>
    private bool boundsComputed;

    /// <summary>
    /// Set by MarkEmpty; lookups then give DefaultValue and iteration finds nothing.
    /// </summary>
    private bool isEmpty;

    /// <summary>
    /// Source row of the current cell. AdvanceRow leaves it at maxRow + 1 when the rows run out,
    /// and that value stops MoveNext.
    /// </summary>
    private int currentRow;

    /// <summary>
    /// An array index into currentArray, not a window column; subtracting columnShift gives the
    /// window column.
    /// </summary>
    private int currentColumn;

    private IValueArray currentArray;

    /// <summary>
    /// Last non-default value found by iteration, or the single cell's value when isSingle is true.
    /// </summary>
    private Cell2 currentValue;

    /// <summary>
    /// Half-open array-index range [columnStart, columnEnd) of currentArray that lies inside the
    /// window, or inside the tight column bounds once they are computed.
    /// </summary>
    private int columnStart;

    private int columnEnd;

    /// <summary>
    /// A window column plus columnShift gives an array index in the current row, where columnShift
    /// is firstColumn minus that row's offset. For example, firstColumn 2 and offset 5 give -3, so
    /// window column 3 becomes array index 0.
    /// </summary>
    private int columnShift;

    /// <summary>
    /// Covers the whole source from (0,0): the height comes from GetCount, the width from
    /// GetPosition, and there are no row offsets, so columnLimit equals the width.
    /// </summary>
    public ArrayCursor(IReaderSource source, bool sparse)
        : base(ValueKind4.Array, ArgumentSentinels.Empty2, 0, 0, false, false)
    {
        this.source = source;
        rowCount = source.GetCount();
        columnCount = source.GetPosition();
        rowOffsets = null;
        hasRowOffsets = false;
        columnLimit = columnCount;
        isSingle = rowCount < 2 && columnCount < 2;
        firstRow = 0;
        firstColumn = 0;
        this.sparse = sparse;
        Initialize();
    }

    /// <summary>
    /// Window of nrows by ncols starting at source (row, col), as built by SliceBlock. h_offsets
    /// may be null; the kind, default value, anchors and relative flags go to the base.
    /// </summary>
    public ArrayCursor(IReaderSource source, int row, int col, int[] h_offsets, int nrows, int ncols, ValueKind4 first, Cell2 upper_left, int first_row, int first_col, bool last, bool last_col, int max_cols, bool lay_right)
        : base(first, upper_left, first_row, first_col, last, last_col)
    {
        this.source = source;
        rowCount = nrows;
        columnCount = ncols;
        rowOffsets = h_offsets;
        hasRowOffsets = h_offsets != null && h_offsets.Length != 0;
        columnLimit = max_cols;
        isSingle = nrows < 2 && ncols < 2;
        firstRow = row;
        firstColumn = col;
        sparse = lay_right;
        Initialize();
    }

    /// <summary>
    /// Copies every field, including the iteration position and cached bounds, so the copy
    /// continues from the same state but moves on its own.
    /// </summary>
    internal ArrayCursor(ArrayCursor other)
        : base(other.Kind, other.DefaultValue, other.AnchorRow, other.AnchorColumn, other.RowRelative, other.ColumnRelative)
    {
        source = other.source;
        rowCount = other.rowCount;
        columnCount = other.columnCount;
        rowOffsets = other.rowOffsets;
        hasRowOffsets = other.hasRowOffsets;
        columnLimit = other.columnLimit;
        isSingle = other.isSingle;
        firstRow = other.firstRow;
        firstColumn = other.firstColumn;
        minRow = other.minRow;
        maxRow = other.maxRow;
        minColumn = other.minColumn;
        maxColumn = other.maxColumn;
        boundsComputed = other.boundsComputed;
        isEmpty = other.isEmpty;
        currentRow = other.currentRow;
        currentColumn = other.currentColumn;
        currentArray = other.currentArray;
        currentValue = other.currentValue;
        columnStart = other.columnStart;
        columnEnd = other.columnEnd;
        columnShift = other.columnShift;
        sparse = other.sparse;
    }

    /// <summary>
    /// Returns a copy with the same window and the same position.
    /// </summary>
    public override ICursor Transpose()
    {
        return new ArrayCursor(this);
    }

    public override ICursor Slice(EvalContext context)
    {
        return new ArrayCursor(this);
    }

    public override bool IsSparse()
    {
        return sparse;
    }

    public override int RowCount()
    {
        return rowCount;
    }

    public override int ColumnCount()
    {
        return columnCount;
    }

    /// <summary>
    /// A dimension below 2 counts as 1 when the other dimension is at least 2. So a 3 by 4 window
    /// has 12 cells, a 1 by 5 or 5 by 1 window has 5, and any window with both dimensions below 2
    /// reports 1.
    /// </summary>
    public override int CellCount()
    {
        if (isSingle)
        {
            return 1;
        }
        if (rowCount >= 2 && columnCount >= 2)
        {
            return rowCount * columnCount;
        }
        if (rowCount >= 2)
        {
            return rowCount;
        }
        return columnCount;
    }

    public override bool IsSingleCell()
    {
        return isSingle;
    }

    /// <summary>
    /// A single cell counts as both row-wise and column-wise; otherwise a height below 2 is
    /// row-wise and a width below 2 is column-wise.
    /// </summary>
    public override bool IsRowWise()
    {
        if (isSingle)
        {
            return true;
        }
        return rowCount < 2;
    }

    public override bool IsColumnWise()
    {
        if (isSingle)
        {
            return true;
        }
        return columnCount < 2;
    }

    /// <summary>
    /// Random access by window coordinates that does not touch the iteration position. Rows outside
    /// minRow..maxRow, rows with nothing stored and columns outside the row's stored array all give
    /// DefaultValue.
    /// </summary>
    public override Cell2 GetValue(int row, int col)
    {
        if (isSingle)
        {
            return currentValue;
        }
        if (isEmpty)
        {
            return DefaultValue;
        }
        row += firstRow;
        if (row < minRow || row > maxRow)
        {
            return DefaultValue;
        }
        // SetCount gives the stored length of the row; a value of 0 or less means nothing is
        // stored there.
        int length = source.SetCount(row);
        if (length > 0)
        {
            // A one-column window ignores col and always reads its own column, so any col maps to
            // firstColumn.
            col = ((columnCount != 1) ? (col + firstColumn) : firstColumn);
            if (hasRowOffsets)
            {
                // Turns the source column into an index within this row's array.
                col -= rowOffsets[row];
            }
            if (col >= 0 && col < length)
            {
                return source.ReadAt(row, col);
            }
        }
        return DefaultValue;
    }

    /// <summary>
    /// Places the cursor just before the first non-default cell, so the next MoveNext returns that
    /// cell.
    /// </summary>
    public override void Reset()
    {
        if (isSingle || isEmpty)
        {
            return;
        }
        // One-row path: steps back one so that MoveNext's increment lands on columnStart.
        if (maxRow == minRow)
        {
            currentColumn = columnStart - 1;
            return;
        }
        // Multi-row path: AdvanceRow loads the first row holding a non-default cell, LoadRow
        // leaves currentColumn on that cell, and the decrement lets MoveNext's increment return to
        // it. If no such row exists, the cursor becomes empty for good.
        currentRow = minRow - 1;
        if (!AdvanceRow())
        {
            boundsComputed = true;
            MarkEmpty();
        }
        else
        {
            currentColumn--;
        }
    }

    /// <summary>
    /// Seeks the first non-default cell at or after window cell (row, col) in row-major order and
    /// reports whether one exists. On true, Current, CurrentRow and CurrentColumn describe that
    /// cell, which may lie in a later row.
    /// </summary>
    public override bool Contains(int row, int col)
    {
        if (isSingle || isEmpty)
        {
            return false;
        }
        row += firstRow;
        if (row > maxRow)
        {
            return false;
        }
        // A row above the bounds starts the search at the beginning of minRow.
        if (row < minRow)
        {
            row = minRow;
            col = 0;
        }
        // A different row is loaded afresh; if it has no non-default cell in range, the search
        // moves on to the first such cell in a following row.
        if (currentRow != row)
        {
            currentRow = row;
            if (!LoadRow())
            {
                return AdvanceRow();
            }
        }
        int column = col + columnShift;
        // Already on the requested cell, so no rescan is needed.
        if (column == currentColumn && currentColumn < columnEnd)
        {
            return true;
        }
        // Steps back one so that MoveNext's increment starts at the requested column, or at
        // columnStart when the request lies to its left.
        currentColumn = Math.Max(column, columnStart) - 1;
        return MoveNext();
    }

    /// <summary>
    /// Performs the same seek as Contains for a flat row-major index. A one-row window treats the
    /// index as a column and a one-column window treats it as a row; otherwise, with a width of 4,
    /// index 9 becomes row 2, column 1.
    /// </summary>
    public override bool IsValidIndex(int index)
    {
        if (isSingle || isEmpty)
        {
            return false;
        }
        if (rowCount < 2)
        {
            index += columnShift;
            if (index == currentColumn)
            {
                if (currentColumn < columnEnd)
                {
                    return true;
                }
            }
            currentColumn = Math.Max(index, columnStart) - 1;
            return MoveNext();
        }
        if (columnCount < 2)
        {
            return Contains(index, 0);
        }
        return Contains(index / columnCount, index % columnCount);
    }

    /// <summary>
    /// Moves to the next non-default cell in row-major order, passing over cells equal to
    /// DefaultValue.
    /// </summary>
    public override bool MoveNext()
    {
        if (isSingle || isEmpty)
        {
            return false;
        }
        // One-row path: once columnEnd is passed, control falls through to the final return false.
        if (minRow == maxRow)
        {
            currentColumn++;
            if (currentColumn < columnEnd)
            {
                if (!currentArray.IsEqualAt(currentColumn, DefaultValue))
                {
                    currentValue = currentArray.GetAt(currentColumn);
                    return true;
                }
                return AdvanceColumn();
            }
        }
        else if (currentRow <= maxRow)
        {
            currentColumn++;
            if (currentColumn < columnEnd)
            {
                if (!currentArray.IsEqualAt(currentColumn, DefaultValue))
                {
                    currentValue = currentArray.GetAt(currentColumn);
                    return true;
                }
                if (AdvanceColumn())
                {
                    return true;
                }
            }
            return AdvanceRow();
        }
        return false;
    }

    /// <summary>
    /// Loads currentRow, recomputes its columnShift and column range, and puts currentColumn on its
    /// first non-default cell. Returns false when the row is missing, lies outside the window or
    /// holds only defaults.
    /// </summary>
    private bool LoadRow()
    {
        currentArray = source.GetReader(currentRow);
        if (currentArray == null)
        {
            return false;
        }
        if (hasRowOffsets)
        {
            columnShift = firstColumn - rowOffsets[currentRow];
        }
        // With tight bounds, only columns minColumn..maxColumn are scanned, turned into array
        // indices and clipped to the array length.
        if (boundsComputed)
        {
            columnStart = Math.Max(0, minColumn + columnShift);
            if (columnStart >= currentArray.GetLength())
            {
                return false;
            }
            columnEnd = Math.Min(currentArray.GetLength(), maxColumn + columnShift + 1);
            if (columnEnd <= columnStart)
            {
                return false;
            }
            currentColumn = columnStart;
        }
        else
        {
            // Otherwise the whole window width is used. A negative shift means the window starts
            // left of the stored data, so the scan begins at index 0. With shift 2 and width 3 on
            // an array of length 4, the range is [2, 4).
            columnEnd = Math.Min(currentArray.GetLength(), columnCount + columnShift);
            if (columnEnd < 1)
            {
                return false;
            }
            if (columnShift < 0)
            {
                columnStart = 0;
                currentColumn = 0;
            }
            else
            {
                columnStart = columnShift;
                if (columnStart >= columnEnd)
                {
                    return false;
                }
                currentColumn = columnStart;
            }
        }
        if (!currentArray.IsEqualAt(currentColumn, DefaultValue))
        {
            currentValue = currentArray.GetAt(currentColumn);
            return true;
        }
        return AdvanceColumn();
    }

    /// <summary>
    /// Moves down one row at a time until LoadRow succeeds, skipping rows that are missing or hold
    /// only defaults.
    /// </summary>
    private bool AdvanceRow()
    {
        do
        {
            currentRow++;
            if (currentRow > maxRow)
            {
                return false;
            }
        }
        while (!LoadRow());
        return true;
    }

    /// <summary>
    /// Moves right past cells equal to DefaultValue; on false, currentColumn is left at columnEnd.
    /// </summary>
    private bool AdvanceColumn()
    {
        do
        {
            currentColumn++;
            if (currentColumn >= columnEnd)
            {
                return false;
            }
        }
        while (currentArray.IsEqualAt(currentColumn, DefaultValue));
        currentValue = currentArray.GetAt(currentColumn);
        return true;
    }

    public override Cell2 Current()
    {
        return currentValue;
    }

    /// <summary>
    /// Turns the source row back into a window row.
    /// </summary>
    public override int CurrentRow()
    {
        if (isSingle)
        {
            return 0;
        }
        return currentRow - firstRow;
    }

    /// <summary>
    /// currentColumn is an array index, so columnShift is removed to give the window column.
    /// </summary>
    public override int CurrentColumn()
    {
        if (isSingle)
        {
            return 0;
        }
        return currentColumn - columnShift;
    }

    /// <summary>
    /// Row-major flat index within the window. For example, firstRow 10, currentRow 12, width 4,
    /// currentColumn 7 and columnShift 5 give 2 * 4 + 2 = 10.
    /// </summary>
    public override int CurrentIndex()
    {
        if (isSingle)
        {
            return 0;
        }
        if (rowCount < 2)
        {
            return currentColumn - columnShift;
        }
        if (columnCount < 2)
        {
            return currentRow - firstRow;
        }
        return (currentRow - firstRow) * columnCount + currentColumn - columnShift;
    }

    /// <summary>
    /// The argument is passed as the row of SliceWithRange, so the result is one window row
    /// spanning all columnCount columns.
    /// </summary>
    public override ICursor Column(int col)
    {
        return SliceWithRange(col, 0, columnCount, Kind);
    }

    /// <summary>
    /// Returns one window row, cols wide from window column col, as an ArrayCell over that row's
    /// stored array. Returns an EmptyView when the row or the column span misses the stored data.
    /// </summary>
    public override ICursor SliceWithRange(int row, int col, int cols, ValueKind4 first)
    {
        if (isEmpty)
        {
            return new EmptyView(DefaultValue, first, 1, cols);
        }
        // A one-row cursor returns itself, whatever the arguments.
        if (rowCount < 2)
        {
            return this;
        }
        row += firstRow;
        // The row test uses the whole source, not the tight bounds, so a row outside
        // minRow..maxRow can still give a slice that holds only defaults.
        if (row < 0 || row >= source.GetCount())
        {
            return new EmptyView(DefaultValue, first, 1, cols);
        }
        col += firstColumn;
        if (hasRowOffsets)
        {
            col -= rowOffsets[row];
        }
        // col <= -cols means the span ends before array index 0, and col at or past the stored
        // length means it starts beyond the data. With cols 3, col -3 gives an empty view but col
        // -2 still reaches index 0.
        if (col <= -cols || col >= source.SetCount(row))
        {
            return new EmptyView(DefaultValue, first, 1, cols);
        }
        IValueArray values = source.GetReader(row);
        if (values == null || values.GetLength() < 1)
        {
            return new EmptyView(DefaultValue, first, 1, cols);
        }
        return new ArrayCell(values, false, col, cols, first, DefaultValue, AnchorColumn, ColumnRelative, sparse);
    }

    /// <summary>
    /// The argument is treated as a window column: it is shifted by firstColumn and checked against
    /// columnLimit. The result is a RowView over that source column, spanning rowCount rows from
    /// firstRow.
    /// </summary>
    public override ICursor GetRow(int row)
    {
        if (isEmpty)
        {
            return new EmptyView(DefaultValue, Kind, rowCount, 1);
        }
        row += firstColumn;
        if (row < 0 || row >= columnLimit)
        {
            return new EmptyView(DefaultValue, Kind, rowCount, 1);
        }
        return new RowView(source, firstRow, row, rowOffsets, true, rowCount, Kind, DefaultValue, AnchorRow, AnchorColumn, RowRelative, false, columnLimit, sparse);
    }

    /// <summary>
    /// Like GetRow, but covers rows rows starting at window row row. The span is empty when it ends
    /// above source row 0 (row + rows &lt; 1) or starts past the last source row.
    /// </summary>
    public override ICursor ClipRange(int col, int row, int rows, ValueKind4 first)
    {
        if (isEmpty)
        {
            return new EmptyView(DefaultValue, first, rows, 1);
        }
        col += firstColumn;
        if (col < 0 || col >= columnLimit)
        {
            return new EmptyView(DefaultValue, first, rows, 1);
        }
        row += firstRow;
        if (row + rows < 1 || row >= source.GetCount())
        {
            return new EmptyView(DefaultValue, first, rows, 1);
        }
        return new RowView(source, row, col, rowOffsets, true, rows, first, DefaultValue, AnchorRow, AnchorColumn, RowRelative, false, columnLimit, sparse);
    }

    /// <summary>
    /// Returns a rows by cols block starting at window cell (row, col). A one-row block becomes an
    /// ArrayCell over that row's array, a taller block becomes a new ArrayCursor sharing the source
    /// and offsets, and a block that misses the source becomes an EmptyView.
    /// </summary>
    public override ICursor SliceBlock(int row, int col, int rows, int cols, ValueKind4 first)
    {
        row += firstRow;
        if (row + rows < 1 || row >= source.GetCount())
        {
            return new EmptyView(DefaultValue, first, rows, cols);
        }
        col += firstColumn;
        // The test above guarantees row is at least 0 when rows is 1, so rowOffsets[row] and the
        // row read stay in range.
        if (rows == 1)
        {
            if (hasRowOffsets)
            {
                col -= rowOffsets[row];
            }
            if (col <= -cols || col >= source.SetCount(row))
            {
                return new EmptyView(DefaultValue, first, rows, cols);
            }
            IValueArray values = source.GetReader(row);
            if (values == null || values.GetLength() < 1)
            {
                return new EmptyView(DefaultValue, first, 1, cols);
            }
            return new ArrayCell(values, false, col, cols, first, DefaultValue, AnchorColumn, ColumnRelative, sparse);
        }
        // Taller blocks check the span only against columnLimit; per-row offsets are applied by
        // the new cursor's Initialize and LoadRow.
        if (col >= columnLimit || col <= -cols)
        {
            return new EmptyView(DefaultValue, first, rows, cols);
        }
        return new ArrayCursor(source, row, col, rowOffsets, rows, cols, first, DefaultValue, AnchorRow, AnchorColumn, RowRelative, ColumnRelative, columnLimit, sparse);
    }

    /// <summary>
    /// For a single cell the candidate is compared with that cell's value; otherwise it is compared
    /// with DefaultValue.
    /// </summary>
    public override bool IsFirstResult(Cell2 v)
    {
        Cell2 current = ((!isSingle) ? DefaultValue : currentValue);
        return CellRange7.SameCell(v, current);
    }

    /// <summary>
    /// When a relative anchor moves, the window moves by the same amount and Initialize rebuilds
    /// the position and bounds. For example, AnchorRow 5 becoming 8 adds 3 to firstRow. The column
    /// check also sits inside the row branch, so a move on both axes reinitializes only once.
    /// </summary>
    public override void Handle(EvalContext new_offsets)
    {
        if (RowRelative && new_offsets.Row != AnchorRow)
        {
            firstRow += new_offsets.Row - AnchorRow;
            AnchorRow = new_offsets.Row;
            if (ColumnRelative && new_offsets.Column != AnchorColumn)
            {
                firstColumn += new_offsets.Column - AnchorColumn;
                AnchorColumn = new_offsets.Column;
            }
            Initialize();
        }
        else if (ColumnRelative && new_offsets.Column != AnchorColumn)
        {
            firstColumn += new_offsets.Column - AnchorColumn;
            AnchorColumn = new_offsets.Column;
            Initialize();
        }
    }

    /// <summary>
    /// Reports whether the bounds are tight rather than only the window clipped to the source.
    /// </summary>
    public override bool IsFiltered()
    {
        return boundsComputed;
    }

    /// <summary>
    /// Bounds are computed on first request; rows come back relative to the window, and -1 marks an
    /// empty cursor.
    /// </summary>
    public override int FirstRow()
    {
        if (!boundsComputed)
        {
            ComputeBounds();
        }
        if (!isEmpty)
        {
            return minRow - firstRow;
        }
        return -1;
    }

    public override int LastRow()
    {
        if (!boundsComputed)
        {
            ComputeBounds();
        }
        if (!isEmpty)
        {
            return maxRow - firstRow;
        }
        return -1;
    }

    /// <summary>
    /// minColumn and maxColumn are already window columns, and MarkEmpty leaves them at -1.
    /// </summary>
    public override int FirstColumn()
    {
        if (!boundsComputed)
        {
            ComputeBounds();
        }
        return minColumn;
    }

    public override int LastColumn()
    {
        if (!boundsComputed)
        {
            ComputeBounds();
        }
        return maxColumn;
    }

    /// <summary>
    /// Writes the window row-major into a flat array and returns a NumberValue count or the first
    /// fault. When DefaultValue resolves to a number, each gap takes that number if FillsBlanks is
    /// set; gaps are rows above minRow or below maxRow, rows with nothing stored, and columns
    /// outside a row's array. Otherwise the pane's error and compact settings decide what a gap
    /// does.
    /// </summary>
    public override Cell2 ConvertFromArray(double[] array, EvalContext index, CopyOptions pane)
    {
        if (isSingle)
        {
            return ComputeResult(array, currentValue, index, pane);
        }
        if (isEmpty)
        {
            return ComputeResultWithSize(array, DefaultValue, index, pane, rowCount * columnCount);
        }
        bool hasTypeError = pane.GetTypeError() != null;
        Cell2 value = DefaultValue.Evaluate(index);
        // Number of gap rows before the first bounded row; multiplying by the width below turns it
        // into a slot count.
        int position = minRow - firstRow;
        NumberValue number = value.Resolve(index, pane.GetResolveOptions());
        if (number != null)
        {
            if (position > 0)
            {
                position *= columnCount;
            }
            double filler = number.ToDouble();
            bool fill = pane.FillsBlanks();
            if (fill && position > 0)
            {
                ArrayHelper.Fill(array, 0, position, number.ToDouble());
            }
            // For each row, position advances by the leading gap, by the count CopyTo reports and
            // by the trailing gap.
            for (int i = minRow; i <= maxRow; i++)
            {
                int length = source.SetCount(i);
                if (length <= 0)
                {
                    if (fill)
                    {
                        ArrayHelper.Fill(array, position, position + columnCount, filler);
                    }
                    position += columnCount;
                    continue;
                }
                IValueArray values = source.GetReader(i);
                int offset = firstColumn;
                if (hasRowOffsets)
                {
                    offset -= rowOffsets[i];
                }
                if (offset <= -columnCount || offset >= values.GetLength())
                {
                    if (fill)
                    {
                        ArrayHelper.Fill(array, position, position + columnCount, filler);
                    }
                    position += columnCount;
                    continue;
                }
                int col;
                // The window starts left of the stored data: the first -offset slots are gaps and
                // copying starts at array index 0.
                if (offset < 0)
                {
                    col = 0;
                    if (fill)
                    {
                        ArrayHelper.Fill(array, position, position - offset, filler);
                    }
                    position += -offset;
                }
                else
                {
                    col = offset;
                }
                Cell2 result = values.CopyTo(col, array, position, Math.Min(length - offset, columnCount), index, pane);
                if (result.IsFault())
                {
                    return result;
                }
                position += ((NumberValue)result).ToInt32();
                // The stored data ends before the window does, so the last columnCount - (length -
                // offset) slots are gaps. With width 4, length 2 and offset -1, there is one
                // leading gap slot, then the copy, then one trailing gap slot.
                if (length - offset < columnCount)
                {
                    col = columnCount - length + offset;
                    if (fill)
                    {
                        ArrayHelper.Fill(array, position, position + col, filler);
                    }
                    position += col;
                }
            }
            // Rows after maxRow, up to the window height, are gaps too.
            if (maxRow - firstRow < rowCount - 1)
            {
                int remaining = (rowCount - 1 - maxRow + firstRow) * columnCount;
                if (fill)
                {
                    ArrayHelper.Fill(array, position, position + remaining, filler);
                }
                position += remaining;
            }
            return new NumberValue(position);
        }
        // Non-numeric default: a gap is an error when the default is a fault and the pane
        // propagates errors (giving the pane's error result or the fault itself), or when the pane
        // carries a type error. Otherwise compact output starts at 0 and skips gaps, while
        // non-compact output steps over gaps without writing them.
        if (position > 0 || maxRow - firstRow < rowCount - 1)
        {
            if (value.IsFault())
            {
                if (pane.PropagatesErrors())
                {
                    ErrorValue error = pane.GetErrorResult();
                    if (error != null)
                    {
                        return error;
                    }
                    return value;
                }
            }
            else if (hasTypeError)
            {
                return pane.GetTypeError();
            }
            if (pane.IsCompact())
            {
                position = 0;
            }
            else if (position > 0)
            {
                position *= columnCount;
            }
        }
        // In non-compact mode, position still moves over gap slots and the final count is the full
        // rowCount * columnCount.
        bool keepGaps = !pane.IsCompact();
        for (int j = minRow; j <= maxRow; j++)
        {
            int length = source.SetCount(j);
            if (length > 0)
            {
                IValueArray values = source.GetReader(j);
                int offset = firstColumn;
                if (hasRowOffsets)
                {
                    offset -= rowOffsets[j];
                }
                if (offset > -columnCount && offset < values.GetLength())
                {
                    int col;
                    if (offset < 0)
                    {
                        if (value.IsFault())
                        {
                            if (pane.PropagatesErrors())
                            {
                                ErrorValue error = pane.GetErrorResult();
                                if (error != null)
                                {
                                    return error;
                                }
                                return value;
                            }
                        }
                        else if (hasTypeError)
                        {
                            return pane.GetTypeError();
                        }
                        col = 0;
                        if (keepGaps)
                        {
                            position += -offset;
                        }
                    }
                    else
                    {
                        col = offset;
                    }
                    Cell2 result = values.CopyTo(col, array, position, Math.Min(length - offset, columnCount), index, pane);
                    if (result.IsFault())
                    {
                        return result;
                    }
                    position += ((NumberValue)result).ToInt32();
                    if (length - offset >= columnCount)
                    {
                        continue;
                    }
                    if (value.IsFault())
                    {
                        if (pane.PropagatesErrors())
                        {
                            ErrorValue error = pane.GetErrorResult();
                            if (error != null)
                            {
                                return error;
                            }
                            return value;
                        }
                    }
                    else if (hasTypeError)
                    {
                        return pane.GetTypeError();
                    }
                    if (keepGaps)
                    {
                        position += columnCount - length + offset;
                    }
                    continue;
                }
            }
            // Reached for rows with nothing stored and for rows whose stored data lies outside the
            // window's columns.
            if (value.IsFault())
            {
                if (pane.PropagatesErrors())
                {
                    ErrorValue error = pane.GetErrorResult();
                    if (error != null)
                    {
                        return error;
                    }
                    return value;
                }
            }
            else if (hasTypeError)
            {
                return pane.GetTypeError();
            }
            if (keepGaps)
            {
                position += columnCount;
            }
        }
        return new NumberValue(keepGaps ? rowCount * columnCount : position);
    }

    /// <summary>
    /// Applies the same gap rules as ConvertFromArray, but each window row goes to its own
    /// array[row - firstRow] starting at column 0, so there is no running position. Returns null on
    /// success or the first ErrorValue.
    /// </summary>
    public override ErrorValue ConvertFromMatrix(double[][] array, EvalContext index, CopyOptions pane)
    {
        if (isSingle)
        {
            Cell2 single = ComputeResult(array[0], currentValue, index, pane);
            if (!single.IsFault())
            {
                return null;
            }
            return (ErrorValue)single;
        }
        if (isEmpty)
        {
            Cell2 empty = ComputeResultWithSize(array[0], DefaultValue, index, pane, rowCount * columnCount);
            if (!empty.IsFault())
            {
                return null;
            }
            return (ErrorValue)empty;
        }
        Cell2 value = DefaultValue.Evaluate(index);
        NumberValue number = value.Resolve(index, pane.GetResolveOptions());
        if (number != null)
        {
            double filler = number.ToDouble();
            bool fill = pane.FillsBlanks();
            // Fills the gap rows above minRow.
            if (fill && minRow - firstRow > 0)
            {
                for (int i = minRow - firstRow - 1; i >= 0; i--)
                {
                    ArrayHelper.Fill(array[i], 0, columnCount, filler);
                }
            }
            for (int j = minRow; j <= maxRow; j++)
            {
                int length = source.SetCount(j);
                if (length <= 0)
                {
                    if (fill)
                    {
                        ArrayHelper.Fill(array[j - firstRow], 0, columnCount, filler);
                    }
                    continue;
                }
                IValueArray values = source.GetReader(j);
                int offset = firstColumn;
                if (hasRowOffsets)
                {
                    offset -= rowOffsets[j];
                }
                if (offset <= -columnCount || offset >= values.GetLength())
                {
                    if (fill)
                    {
                        ArrayHelper.Fill(array[j - firstRow], 0, columnCount, filler);
                    }
                    continue;
                }
                double[] target = array[j - firstRow];
                int col;
                // Leading gap columns, where the window begins left of the stored data.
                int voidColumns;
                if (offset < 0)
                {
                    col = 0;
                    voidColumns = -offset;
                    if (fill)
                    {
                        ArrayHelper.Fill(target, 0, voidColumns, filler);
                    }
                }
                else
                {
                    col = offset;
                    voidColumns = 0;
                }
                Cell2 result = values.CopyTo(col, target, voidColumns, Math.Min(length - offset, columnCount), index, pane);
                if (result.IsFault())
                {
                    return (ErrorValue)result;
                }
                if (fill)
                {
                    // Slot just past the last stored cell of this row; the slots after it are
                    // filled. This assumes CopyTo writes exactly the stored cells, as the flat
                    // variant shows by its returned count.
                    int copied = length - offset;
                    if (copied < columnCount)
                    {
                        ArrayHelper.Fill(target, copied, columnCount, filler);
                    }
                }
            }
            if (fill && maxRow - firstRow < rowCount - 1)
            {
                for (int k = maxRow - firstRow + 1; k < rowCount; k++)
                {
                    ArrayHelper.Fill(array[k], 0, columnCount, filler);
                }
            }
            return null;
        }
        // Non-numeric default: nothing is written for gaps; they only cause an error return, under
        // the same conditions as in ConvertFromArray.
        bool hasTypeError = pane.GetTypeError() != null;
        if (minRow - firstRow > 0)
        {
            if (value.IsFault())
            {
                if (pane.PropagatesErrors())
                {
                    ErrorValue error = pane.GetErrorResult();
                    if (error != null)
                    {
                        return error;
                    }
                    return (ErrorValue)value;
                }
            }
            else if (hasTypeError)
            {
                return pane.GetTypeError();
            }
        }
        for (int l = minRow; l <= maxRow; l++)
        {
            int length = source.SetCount(l);
            if (length > 0)
            {
                IValueArray values = source.GetReader(l);
                int offset = firstColumn;
                if (hasRowOffsets)
                {
                    offset -= rowOffsets[l];
                }
                if (offset > -columnCount && offset < values.GetLength())
                {
                    double[] target = array[l - firstRow];
                    int col2;
                    int void_col;
                    if (offset < 0)
                    {
                        if (value.IsFault())
                        {
                            if (pane.PropagatesErrors())
                            {
                                ErrorValue error = pane.GetErrorResult();
                                if (error != null)
                                {
                                    return error;
                                }
                                return (ErrorValue)value;
                            }
                        }
                        else if (hasTypeError)
                        {
                            return pane.GetTypeError();
                        }
                        col2 = 0;
                        void_col = -offset;
                    }
                    else
                    {
                        col2 = offset;
                        void_col = 0;
                    }
                    Cell2 result = values.CopyTo(col2, target, void_col, Math.Min(length - offset, columnCount), index, pane);
                    if (result.IsFault())
                    {
                        return (ErrorValue)result;
                    }
                    if (length - offset < columnCount)
                    {
                        if (value.IsFault())
                        {
                            if (pane.PropagatesErrors())
                            {
                                ErrorValue error = pane.GetErrorResult();
                                if (error != null)
                                {
                                    return error;
                                }
                                return (ErrorValue)value;
                            }
                        }
                        else if (hasTypeError)
                        {
                            return pane.GetTypeError();
                        }
                    }
                    continue;
                }
            }
            if (value.IsFault())
            {
                if (pane.PropagatesErrors())
                {
                    ErrorValue error = pane.GetErrorResult();
                    if (error != null)
                    {
                        return error;
                    }
                    return (ErrorValue)value;
                }
            }
            else if (hasTypeError)
            {
                return pane.GetTypeError();
            }
        }
        if (maxRow - firstRow < rowCount - 1)
        {
            if (value.IsFault())
            {
                if (pane.PropagatesErrors())
                {
                    ErrorValue error = pane.GetErrorResult();
                    if (error != null)
                    {
                        return error;
                    }
                    return (ErrorValue)value;
                }
            }
            else if (hasTypeError)
            {
                return pane.GetTypeError();
            }
        }
        return null;
    }

    /// <summary>
    /// Looks for the first window cell whose evaluated value is a fault and returns its row-major
    /// index, or -1 when there is none. Single and empty cursors answer 0 or -1 from their one
    /// value.
    /// </summary>
    public override int CompareTo(EvalContext index, bool value)
    {
        if (isSingle)
        {
            if (!currentValue.Evaluate(index).IsFault())
            {
                return -1;
            }
            return 0;
        }
        if (isEmpty)
        {
            if (!DefaultValue.Evaluate(index).IsFault())
            {
                return -1;
            }
            return 0;
        }
        // DefaultValue is evaluated for gaps only until it is found not to be a fault; after that,
        // later gaps are passed over without evaluating it again.
        bool defaultPending = true;
        if (minRow > firstRow)
        {
            if (DefaultValue.Evaluate(index).IsFault())
            {
                return 0;
            }
            defaultPending = false;
        }
        for (int i = minRow; i <= maxRow; i++)
        {
            int length = source.SetCount(i);
            if (length < 1)
            {
                if (defaultPending && DefaultValue.Evaluate(index).IsFault())
                {
                    return (i - firstRow) * columnCount;
                }
                defaultPending = false;
                continue;
            }
            int offset = firstColumn;
            if (hasRowOffsets)
            {
                offset -= rowOffsets[i];
            }
            if (offset < 0)
            {
                if (defaultPending && DefaultValue.Evaluate(index).IsFault())
                {
                    return (i - firstRow) * columnCount;
                }
                defaultPending = false;
                // A col-layout row is checked cell by cell. For a row-layout row only the first
                // covered stored cell is evaluated, and a fault there is reported at that cell's
                // window index.
                if (source.GetWriter(i) == ArrayLayout.col)
                {
                    if (-offset >= columnCount)
                    {
                        continue;
                    }
                    // For example, offset -2, width 5 and length 10 give end 3, so array indices
                    // 0..2 are window columns 2..4.
                    int end = Math.Min(offset + columnCount, length);
                    for (int j = 0; j < end; j++)
                    {
                        if (source.ReadAt(i, j).Evaluate(index).IsFault())
                        {
                            return (i - firstRow) * columnCount + j - offset;
                        }
                    }
                }
                else if (source.GetWriter(i) == ArrayLayout.row && -offset < columnCount && source.ReadAt(i, 0).Evaluate(index).IsFault())
                {
                    return (i - firstRow) * columnCount - offset;
                }
            }
            else if (offset + columnCount <= length)
            {
                if (source.GetWriter(i) == ArrayLayout.col)
                {
                    for (int k = offset; k < offset + columnCount; k++)
                    {
                        if (source.ReadAt(i, k).Evaluate(index).IsFault())
                        {
                            return (i - firstRow) * columnCount + k - offset;
                        }
                    }
                }
                else if (source.GetWriter(i) == ArrayLayout.row && source.ReadAt(i, offset).Evaluate(index).IsFault())
                {
                    return (i - firstRow) * columnCount;
                }
            }
            else
            {
                if (source.GetWriter(i) == ArrayLayout.col)
                {
                    for (int l = offset; l < length; l++)
                    {
                        if (source.ReadAt(i, l).Evaluate(index).IsFault())
                        {
                            return (i - firstRow) * columnCount + l - offset;
                        }
                    }
                }
                else if (source.GetWriter(i) == ArrayLayout.row && source.ReadAt(i, offset).Evaluate(index).IsFault())
                {
                    return (i - firstRow) * columnCount + offset - offset;
                }
                if (defaultPending && DefaultValue.Evaluate(index).IsFault())
                {
                    return (i - firstRow) * columnCount;
                }
                defaultPending = false;
            }
        }
        // Rows after maxRow are gaps as well and are checked against the default.
        if (defaultPending && maxRow - firstRow + 1 < rowCount && DefaultValue.Evaluate(index).IsFault())
        {
            return (maxRow - firstRow) * columnCount;
        }
        return -1;
    }

    /// <summary>
    /// Tightens minRow..maxRow and minColumn..maxColumn to the non-default cells, or marks the
    /// cursor empty when there are none.
    /// </summary>
    private void ComputeBounds()
    {
        boundsComputed = true;
        // One-row path: scans right from columnStart for the first non-default cell, keeping
        // minColumn in step, then scans left from the last index for the last one. columnStart and
        // columnEnd are narrowed to that span, so later iteration skips the trimmed ends.
        if (minRow == maxRow)
        {
            do
            {
                if (!currentArray.IsEqualAt(columnStart, DefaultValue))
                {
                    minColumn = columnStart - columnShift;
                    maxColumn = minColumn;
                    // Steps to the last valid index; the closing increment restores the exclusive
                    // end.
                    columnEnd--;
                    if (columnStart < columnEnd)
                    {
                        do
                        {
                            if (!currentArray.IsEqualAt(columnEnd, DefaultValue))
                            {
                                maxColumn = columnEnd - columnShift;
                                break;
                            }
                            columnEnd--;
                        }
                        while (columnEnd != columnStart);
                    }
                    columnEnd++;
                    return;
                }
                columnStart++;
                minColumn++;
            }
            while (minColumn <= maxColumn);
            MarkEmpty();
        }
        else
        {
            // Multi-row path: bounds come back as [first row, first column, last row, last column]
            // relative to the window, and the rows are turned back into source rows.
            int[] bounds = new int[4];
            if (TryComputeBounds(source, firstRow, firstColumn, rowOffsets, rowCount, columnCount, DefaultValue, bounds))
            {
                minRow = bounds[0] + firstRow;
                minColumn = bounds[1];
                maxRow = bounds[2] + firstRow;
                maxColumn = bounds[3];
            }
            else
            {
                MarkEmpty();
            }
        }
    }

    /// <summary>
    /// Finds the smallest rectangle holding every window cell that differs from emptyValue, writes
    /// [first row, first column, last row, last column] in window coordinates to bounds, and
    /// returns false when there is no such cell. It scans down for the first such row, then up from
    /// the bottom for the last one, then widens the columns over the rows in between. It stops
    /// early once columns 0 to columnCount - 1 are all covered.
    /// </summary>
    internal static bool TryComputeBounds(IReaderSource source, int firstRow, int firstColumn, int[] rowOffsets, int rowCount, int columnCount, Cell2 emptyValue, int[] bounds)
    {
        int start;
        int end;
        int minColumn = -1;
        int maxColumn = -1;
        int shift = firstColumn;
        // Last source row inside the window; rows before source row 0 are skipped by where the
        // loop starts.
        int lastRow = Math.Min(source.GetCount(), firstRow + rowCount) - 1;
        for (int row = Math.Max(0, firstRow); row <= lastRow; row++)
        {
            IValueArray values = source.GetReader(row);
            if (values == null)
            {
                continue;
            }
            if (rowOffsets != null)
            {
                // Rows past the end of rowOffsets use firstColumn unshifted; with no offsets at
                // all, shift stays firstColumn.
                shift = ((row >= rowOffsets.Length) ? firstColumn : (firstColumn - rowOffsets[row]));
            }
            // Inclusive range of this row's array indices that fall inside the window.
            end = Math.Min(shift + columnCount, values.GetLength()) - 1;
            start = Math.Max(0, shift);
            while (start <= end)
            {
                if (!values.IsEqualAt(start, emptyValue))
                {
                    bounds[0] = row - firstRow;
                    minColumn = start - shift;
                    maxColumn = minColumn;
                    while (end > start)
                    {
                        if (!values.IsEqualAt(end, emptyValue))
                        {
                            maxColumn = end - shift;
                            break;
                        }
                        end--;
                    }
                    break;
                }
                start++;
            }
            // maxColumn stays at -1 until a non-default cell has been found.
            if (maxColumn < 0)
            {
                continue;
            }
            if (lastRow == row)
            {
                bounds[1] = minColumn;
                bounds[2] = bounds[0];
                bounds[3] = maxColumn;
                return true;
            }
            // full is the last window column. A span from 0 to full cannot grow any wider, so
            // every scan below returns as soon as it reaches that span.
            int full = columnCount - 1;
            while (true)
            {
                // Searches upward from the bottom for the last row that holds a non-default cell.
                values = source.GetReader(lastRow);
                if (values == null)
                {
                    lastRow--;
                    if (row != lastRow)
                    {
                        continue;
                    }
                    bounds[1] = minColumn;
                    bounds[2] = bounds[0];
                    bounds[3] = maxColumn;
                    return true;
                }
                if (rowOffsets != null)
                {
                    shift = ((lastRow >= rowOffsets.Length) ? firstColumn : (firstColumn - rowOffsets[lastRow]));
                }
                end = Math.Min(shift + columnCount, values.GetLength()) - 1;
                start = Math.Max(0, shift);
                while (start <= end)
                {
                    if (!values.IsEqualAt(start, emptyValue))
                    {
                        bounds[2] = lastRow - firstRow;
                        if (minColumn == 0 && maxColumn == full)
                        {
                            bounds[1] = 0;
                            bounds[3] = full;
                            return true;
                        }
                        // The first hit is this row's leftmost cell. It may extend minColumn, or
                        // it may lie right of maxColumn and extend maxColumn instead.
                        int column = start - shift;
                        if (column < minColumn)
                        {
                            if (column == 0 && maxColumn == full)
                            {
                                bounds[1] = 0;
                                bounds[3] = full;
                                return true;
                            }
                            minColumn = column;
                        }
                        else if (column > maxColumn)
                        {
                            if (minColumn == 0 && column == full)
                            {
                                bounds[1] = 0;
                                bounds[3] = full;
                                return true;
                            }
                            maxColumn = column;
                        }
                        // Only cells right of the known maxColumn can widen it, so the
                        // right-to-left scan stops there.
                        start = Math.Max(start, maxColumn + shift);
                        while (end > start)
                        {
                            if (!values.IsEqualAt(end, emptyValue))
                            {
                                maxColumn = end - shift;
                                if (minColumn != 0 || maxColumn != full)
                                {
                                    break;
                                }
                                bounds[1] = 0;
                                bounds[3] = full;
                                return true;
                            }
                            end--;
                        }
                        lastRow--;
                        if (row == lastRow)
                        {
                            bounds[1] = minColumn;
                            bounds[3] = maxColumn;
                            return true;
                        }
                        // For rows strictly between the first and last rows, only cells left of
                        // minColumn and right of maxColumn are examined. Example with a 3 by 4
                        // window and no offsets: row 0 [d,x,d,d] gives columns 1..1, row 2
                        // [d,d,d,y] sets the last row to 2 and maxColumn to 3, and row 1 [z,d,d,d]
                        // lowers minColumn to 0, so the span is full and the result is [0,0,2,3].
                        do
                        {
                            values = source.GetReader(lastRow);
                            if (values != null)
                            {
                                if (rowOffsets != null)
                                {
                                    shift = ((lastRow >= rowOffsets.Length) ? firstColumn : (firstColumn - rowOffsets[lastRow]));
                                }
                                end = Math.Min(shift + columnCount, values.GetLength()) - 1;
                                start = Math.Max(0, shift);
                                if (start <= end)
                                {
                                    int left = shift + minColumn;
                                    while (start < left)
                                    {
                                        if (!values.IsEqualAt(start, emptyValue))
                                        {
                                            minColumn = start - shift;
                                            if (minColumn != 0 || maxColumn != full)
                                            {
                                                break;
                                            }
                                            bounds[1] = 0;
                                            bounds[3] = full;
                                            return true;
                                        }
                                        start++;
                                    }
                                    start = shift + maxColumn;
                                    while (end > start)
                                    {
                                        if (!values.IsEqualAt(end, emptyValue))
                                        {
                                            maxColumn = end - shift;
                                            if (minColumn != 0 || maxColumn != full)
                                            {
                                                break;
                                            }
                                            bounds[1] = 0;
                                            bounds[3] = full;
                                            return true;
                                        }
                                        end--;
                                    }
                                    if (minColumn == 0 && maxColumn == full)
                                    {
                                        bounds[1] = 0;
                                        bounds[3] = full;
                                        return true;
                                    }
                                }
                            }
                            lastRow--;
                        }
                        while (row != lastRow);
                        bounds[1] = minColumn;
                        bounds[3] = maxColumn;
                        return true;
                    }
                    start++;
                }
                // This row holds only defaults, so the row above is tried next.
                lastRow--;
                if (lastRow == row)
                {
                    break;
                }
            }
            // No later row holds a non-default cell, so the first row alone sets the bounds.
            bounds[1] = minColumn;
            bounds[2] = bounds[0];
            bounds[3] = maxColumn;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sets all four bounds to -1, which FirstColumn and LastColumn then report for an empty
    /// cursor.
    /// </summary>
    private void MarkEmpty()
    {
        isEmpty = true;
        maxRow = (minRow = (maxColumn = (minColumn = -1)));
    }

    /// <summary>
    /// Resets the position and bounds for the current firstRow and firstColumn. It runs from the
    /// constructors and from Handle, so moving the window throws away any tight bounds.
    /// </summary>
    private void Initialize()
    {
        columnShift = firstColumn;
        currentRow = firstRow - 1;
        currentColumn = columnLimit;
        boundsComputed = (isEmpty = false);
        // The window misses the source entirely: it starts at or past columnLimit, lies wholly
        // left of column 0 or above row 0, or starts past the last source row.
        if (firstColumn >= columnLimit || firstColumn <= -columnCount || firstRow <= -rowCount || firstRow >= source.GetCount())
        {
            boundsComputed = true;
            MarkEmpty();
            return;
        }
        // Only one source row can fall inside the window here: the height is 1, the window starts
        // on the last source row, or it ends at row 0 (firstRow + rowCount == 1). Setting
        // currentRow to that row selects the one-row path; otherwise currentRow stays at firstRow
        // - 1.
        if (rowCount == 1 || firstRow == source.GetCount() - 1)
        {
            currentRow = firstRow;
        }
        else if (firstRow + rowCount == 1)
        {
            currentRow = 0;
        }
        if (currentRow >= firstRow)
        {
            currentArray = source.GetReader(currentRow);
            if (currentArray == null)
            {
                boundsComputed = true;
                MarkEmpty();
                return;
            }
            if (hasRowOffsets)
            {
                columnShift -= rowOffsets[currentRow];
            }
            if (columnShift >= currentArray.GetLength() || columnShift <= -columnCount)
            {
                boundsComputed = true;
                MarkEmpty();
            }
            else if (isSingle)
            {
                boundsComputed = true;
                MarkEmpty();
                currentValue = currentArray.GetAt(columnShift);
            }
            else
            {
                // One-row path: minRow equals maxRow, which is the test MoveNext, Reset and
                // ComputeBounds use to choose this path. The column bounds are the window clipped
                // to the stored array.
                boundsComputed = false;
                columnStart = Math.Max(0, columnShift);
                columnEnd = Math.Min(currentArray.GetLength(), columnCount + columnShift);
                minColumn = columnStart - columnShift;
                maxColumn = columnEnd - columnShift - 1;
                minRow = (maxRow = currentRow);
            }
        }
        else
        {
            // Multi-row path: loose bounds covering the whole window clipped to the source rows;
            // ComputeBounds tightens them when asked.
            boundsComputed = false;
            minColumn = 0;
            maxColumn = columnCount - 1;
            minRow = Math.Max(0, firstRow);
            maxRow = Math.Min(firstRow + rowCount, source.GetCount()) - 1;
        }
    }
}
