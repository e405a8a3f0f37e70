/*
 * Presents one column of a jagged Cell2 row array as an IBlockBuffer that scans, fills and reads
 * cells inside a row window. The window [start, end) is rowOffset plus height clipped to the
 * array. It is emptied when the column falls outside the width, and Put shifts it for relative
 * references. Clear and then IsFull, Skip or Write move current through the window, stopping at
 * rows lacking an array or holding a non-fill cell; Push, SetCapacity and Compact write from
 * current. The fill value is taken lazily from source.MinValue() through the counter, which also
 * records or counts stored cells, and Insert turns the column into an empty, scalar or array view.
 */
using System;
#pragma warning disable 109,660,661 // Suppress reports of hiding inherited members
internal sealed class CellCursor : IBlockBuffer
{
    readonly ICursor source;
    readonly Cell2[][] rows;
    readonly SymbolCounter counter;
    readonly int height;
    readonly int width;
    readonly bool relativeRows;
    readonly bool relativeColumns;
    int originRow;
    int originColumn;
    int rowOffset;
    int column;
    /// <summary>
    /// Absolute row index the scan is on; it sits at start - 1 after Clear and at end once the scan
    /// is exhausted.
    /// </summary>
    int current;
    int columnIndex;
    /// <summary>
    /// start and end bound the usable absolute rows as a half-open range; end equal to start means
    /// no row is usable.
    /// </summary>
    int start;
    int end;
    Cell2 fillValue;
    Cell2 currentValue;
    /// <summary>
    /// While true, the fill value has not been resolved, so IsFull stops at every row and writers
    /// first pull source.MinValue().
    /// </summary>
    bool fillPending = true;
    public CellCursor(Cell2[][] rows, ICursor source, Cell2 fillValue, int rowOffset, int column, int height,
     int width, int originRow, int originColumn, bool relativeRows, bool relativeColumns, SymbolCounter counter)
    {
        this.rows = rows;
        this.source = source;
        this.counter = counter;
        // A supplied fill value goes through SetFillValue and so through the counter's Enter; a
        // null one is resolved later on first use.
        if (fillValue != null)
        {
            SetFillValue(fillValue);
        }
        else
        {
            fillPending = true;
        }

        this.rowOffset = rowOffset;
        this.column = column;
        this.height = height;
        this.width = width;
        this.originRow = originRow;
        this.originColumn = originColumn;
        this.relativeRows = relativeRows;
        this.relativeColumns = relativeColumns;
        // Example: rowOffset -2, height 5 and 10 rows give start 0 and end 3, so only rows 0 to 2
        // are visible.
        start = Math.Max(0, this.rowOffset);
        end = Math.Min(this.rows.Length, (this.rowOffset + this.height));
        // A column outside 0..width-1 collapses the window, so scans and Insert see no rows.
        if (this.column < 0 || this.column >= this.width)
        {
            end = start;
        }
    }
    /// <summary>
    /// Builds a fresh cursor over the same rows, window settings, fill value and counter but with
    /// the given cursor as source; the scan position is not carried over.
    /// </summary>
    public IBlockBuffer Append(ICursor cursor)
    {
        return new CellCursor(rows, cursor, fillValue, rowOffset, column, height, width, originRow, originColumn, relativeRows, relativeColumns, counter);
    }
    /// <summary>
    /// Positions current just before the window so the next IsFull lands on start.
    /// </summary>
    public void Clear()
    {
        current = (start - 1);
    }
    /// <summary>
    /// Advances current to the next row that needs attention and returns whether one was found:
    /// true for a row whose array was missing (now allocated, currentValue null) or whose cell
    /// differs from the fill value, false once current reaches end. While fillPending is set, the
    /// first row reached counts.
    /// </summary>
    public bool IsFull()
    {
        current++;
        if (current >= end)
        {
            return false;
        }
        if (rows[current] == null)
        {
            rows[current] = new Cell2[width];
            currentValue = null;
            return true;
        }

        currentValue = rows[current][columnIndex];
        if (fillPending || currentValue != fillValue)
        {
            return true;
        }

        // The first candidate held the fill value, so scanning goes on; the do-while needs this
        // separate end check because it tests its condition only after one pass.
        current++;
        if (current >= end)
        {
            return false;
        }
        do
        {
            if (rows[current] == null)
            {
                rows[current] = new Cell2[width];
                currentValue = null;
                return true;
            }

            currentValue = rows[current][columnIndex];
            if (fillPending || currentValue != fillValue)
            {
                return true;
            }

            current++;
        }
        while (current != end);
        return false;
    }
    /// <summary>
    /// The column argument is ignored; this is Skip on the row.
    /// </summary>
    public bool Write(int row, int col)
    {
        return Skip(row);
    }
    /// <summary>
    /// Positions current on the relative row, or the next row after it needing attention, and
    /// returns whether one exists. Example with rowOffset 2, start 2, end 6: Skip(1) gives absolute
    /// 3 and scans from 3; Skip(5) gives 7, past end, and returns false; Skip(4) gives 6, equal to
    /// end, so current becomes 5 and the IsFull step reaches end and returns false.
    /// </summary>
    public bool Skip(int row)
    {
        row = row + rowOffset;
        if (row > end)
        {
            current = end;
            return false;
        }

        if (row < start)
        {
            current = start - 1;
            return IsFull();
        }

        // Staying on the current row does not rescan, so that row is reported even if it now holds
        // the fill value.
        if (row == current)
        {
            return current < end;
        }

        current = row - 1;
        return IsFull();
    }
    public Cell2 GetHead()
    {
        return currentValue;
    }
    /// <summary>
    /// GetCapacity and GetFree both report current as a relative row, e.g. current 7 with rowOffset
    /// 2 gives 5.
    /// </summary>
    public int GetCapacity()
    {
        return current - rowOffset;
    }
    public int GetUsed()
    {
        return 0;
    }
    public int GetFree()
    {
        return current - rowOffset;
    }
    /// <summary>
    /// Once the counter reports its limit the work goes to CellFactoryHelper; otherwise a missing
    /// row or null cell anywhere in the window makes the result null, and leading and trailing fill
    /// cells are trimmed before an empty, scalar or array view is chosen.
    /// </summary>
    public ICursor Insert(EvalContext context, ValueKind4 kind)
    {
        if (counter.ReachedLimit())
        {
            return CellFactoryHelper.Create(kind, rows, width, fillValue, rowOffset, column, height, 1, originRow, originColumn, relativeRows, relativeColumns);
        }

        int first = start;
        for (; first < end; first++)
        {
            if (rows[first] == null || rows[first][columnIndex] == null)
            {
                return null;
            }
        }

        // Reached only when every cell exists; an empty window yields an all-fill view of height
        // rows by one column.
        if (start >= end)
        {
            return new EmptyView(fillValue, kind, height, 1);
        }

        first = start;
        do
        {
            if (rows[first][columnIndex] != fillValue)
            {
                break;
            }
            first++;
            if (first == end)
            {
                return new EmptyView(fillValue, kind, height, 1);
            }
        }
        while (true);
        // A single cell left after trimming the front becomes a ScalarView at its relative row.
        int last = end - 1;
        if (first == last)
        {
            return new ScalarView(rows[first][columnIndex], fillValue, kind, height, 1, (first - rowOffset), 0, originRow, originColumn, relativeRows, relativeColumns
            , false);
        }

        // Trims trailing fill cells; meeting first means only one non-fill cell remains.
        do
        {
            if (rows[last][columnIndex] != fillValue)
            {
                break;
            }
            last--;
            if (last == first)
            {
                return new ScalarView(rows[first][columnIndex], fillValue, kind, height, 1, (first - rowOffset), 0, originRow, originColumn, relativeRows,
                 relativeColumns, false);
            }
        }
        while (true);
        // items spans first..last; the two ends are stored first and set the starting type
        // guesses, then the middle is walked backwards from last - 1 to first + 1. Example: cells
        // fill, 1.0, 2.0, 3.0, fill in rows start..start+4 give first start+1, last start+3, three
        // items, kind Double and integral true, since each compares equal to its integer form.
        Cell2[] items = new Cell2[last - first + 1];
        Cell2 item = rows[first][columnIndex];
        items[0] = item;
        bool uniform = false;
        bool integral = false;
        ValueKind4 itemKind = item.GetValueKind();
        // Uniform Double typing starts only when the first item is a Double and the last is a
        // number; integral also needs both ends to be whole.
        if (itemKind == ValueKind4.Double)
        {
            double firstValue = ((NumberValue)item).GetValue();
            item = rows[last][columnIndex];
            items[last - first] = item;
            if (item.IsNumber())
            {
                uniform = true;
                itemKind = ValueKind4.Double;
                if (firstValue == ((int)firstValue) && ((NumberValue)item).GetValue() == ((NumberValue)item).GetIntegerValue())
                {
                    integral = true;
                }
            }
        }
        else if (itemKind == ValueKind4.Boolean)
        {
            item = rows[last][columnIndex];
            items[last - first] = item;
            if (item.GetValueKind() == ValueKind4.Boolean)
            {
                uniform = true;
                itemKind = ValueKind4.Boolean;
            }
        }
        else
        {
            items[last - first] = rows[last][columnIndex];
        }
        last--;
        if (last > first)
        {
            do
            {
                // Once integral is lost only uniform is checked, and once uniform is lost the
                // remaining items are copied without inspection.
                if (integral)
                {
                    item = rows[last][columnIndex];
                    items[last - first] = item;
                    if (item.GetValueKind() != ValueKind4.Double)
                    {
                        integral = false;
                        uniform = false;
                    }
                    else if (((NumberValue)item).GetValue() != ((NumberValue)item).GetIntegerValue())
                    {
                        integral = false;
                    }
                }
                else if (uniform)
                {
                    item = rows[last][columnIndex];
                    items[last - first] = item;
                    if (item.GetValueKind() != itemKind)
                    {
                        uniform = false;
                    }
                }
                else
                {
                    items[last - first] = rows[last][columnIndex];
                }
                last--;
            }
            while (last != first);
        }
        // The offset argument rowOffset - first is the negative of the first kept cell's relative
        // row.
        return new ArrayCell(ValueFactory2.BuildTypedArrayOfKind(items, 0, items.Length, null, itemKind, integral), true, (rowOffset - first), height, kind,
         fillValue, originRow, relativeRows, false);
    }
    /// <summary>
    /// Rows outside the window give a 1x1 fill-only wrapper; inside, a ColumnIterator is built over
    /// that row's array with the same source, fill value and counter.
    /// </summary>
    public IBlockBuffer Slice(int row)
    {
        row = row + rowOffset;
        if (row < start || row >= end)
        {
            return new ScopeWrapper(fillValue, 1, 1);
        }

        return new ColumnIterator(rows[row], source, fillValue, column, 1, originColumn, false, relativeColumns, counter);
    }
    public IBlockBuffer Reserve(int size)
    {
        return this;
    }
    /// <summary>
    /// Moves the window by the evaluation cell's distance from the origin, e.g. origin row 4 and
    /// context row 6 add 2 to rowOffset; a shifted column outside the width empties the window.
    /// </summary>
    public void Put(EvalContext context)
    {
        if (relativeRows)
        {
            if (context.Row != originRow)
            {
                rowOffset += (context.Row - originRow);
                start = Math.Max(0, rowOffset);
                end = Math.Min(rows.Length, (rowOffset + height));
            }
        }

        if (relativeColumns)
        {
            if (context.Column != originColumn)
            {
                column += (context.Column - originColumn);
                if (column < 0 || column >= width)
                {
                    end = start;
                }
            }
        }
    }
    public void Resize(int row, int col)
    {
        SetCapacity(row);
    }
    /// <summary>
    /// Fills the unset cells from the current one up to the target with the fill value. Each fill
    /// is counted.
    /// </summary>
    public void SetCapacity(int row)
    {
        // The target is relative, and rows from current up to it must already have arrays, since
        // only their cells are filled. Example: rowOffset 3, current 3, SetCapacity(2) fills rows
        // 3 and 4 where null and leaves current on row 5 with currentValue read from it; a target
        // at or before current writes nothing.
        row = row + rowOffset;
        if (row <= current)
        {
            return;
        }

        if (fillPending)
        {
            SetFillValue(source.MinValue());
        }

        do
        {
            if (rows[current][columnIndex] == null)
            {
                rows[current][columnIndex] = fillValue;
                counter.Increment();
            }
            current++;
        }
        while (current != row);

        currentValue = rows[current][columnIndex];
    }
    /// <summary>
    /// Finishes the scan: the current row's cell is overwritten with the fill value
    /// unconditionally, later rows only where null, each write counted; a scan already at end does
    /// nothing.
    /// </summary>
    public void Compact()
    {
        if (current >= end)
        {
            return;
        }

        if (fillPending)
        {
            SetFillValue(source.MinValue());
        }

        rows[current][columnIndex] = fillValue;
        counter.Increment();
        current++;
        if (current >= end)
        {
            return;
        }

        do
        {
            if (rows[current][columnIndex] == null)
            {
                rows[current][columnIndex] = fillValue;
                counter.Increment();
            }

            current++;
        }
        while (current != end);
    }
    /// <summary>
    /// Stores the result of counter.Record and keeps it as currentValue, so GetHead returns the
    /// stored form.
    /// </summary>
    public void Push(Cell2 value)
    {
        currentValue = counter.Record(value);
        rows[current][columnIndex] = currentValue;
    }
    public Cell2 GetRange(int row, int col)
    {
        return GetAt(row);
    }
    /// <summary>
    /// Outside the window the fill value is returned, resolved first if pending; a missing row
    /// array is allocated and null returned.
    /// </summary>
    public Cell2 GetAt(int row)
    {
        row = row + rowOffset;
        if (row < start || row >= end)
        {
            if (fillPending)
            {
                SetFillValue(source.MinValue());
            }

            return fillValue;
        }
        if (rows[row] == null)
        {
            rows[row] = new Cell2[width];
            return null;
        }

        return rows[row][columnIndex];
    }
    /// <summary>
    /// Splice and SetHead both write the fill value at a relative row, overwriting any cell there
    /// and counting it; the row array must already exist.
    /// </summary>
    public void Splice(int row, int col)
    {
        if (fillPending)
        {
            SetFillValue(source.MinValue());
        }

        rows[row + rowOffset][columnIndex] = fillValue;
        counter.Increment();
    }
    public void SetHead(int row)
    {
        if (fillPending)
        {
            SetFillValue(source.MinValue());
        }

        rows[row + rowOffset][columnIndex] = fillValue;
        counter.Increment();
    }
    /// <summary>
    /// WriteAt and WriteItem store the counter's recorded form at a relative row; the row is not
    /// checked against the window.
    /// </summary>
    public void WriteAt(int row, int col, Cell2 value)
    {
        rows[row + rowOffset][columnIndex] = counter.Record(value);
    }
    public void WriteItem(int row, Cell2 value)
    {
        rows[row + rowOffset][columnIndex] = counter.Record(value);
    }
    /// <summary>
    /// The fill kept is what counter.Enter returns, and clearing fillPending here stops later
    /// callers from resolving it again.
    /// </summary>
    void SetFillValue(Cell2 value)
    {
        fillPending = false;
        fillValue = counter.Enter(value);
    }
}
