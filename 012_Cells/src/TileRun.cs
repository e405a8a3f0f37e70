/*
 * Presents one stored line of cell values as a rectangular view of length by breadth cells, in
 * which only one line holds real data and every other cell reads as a shared default value. When
 * byRows is set, the data line is column lineIndex and view row r reads values index r + offset;
 * otherwise it is row lineIndex and view column c reads index c + offset. Initialize and the lazy
 * Scan keep first and last as the inclusive range of values indices that can hold non-default
 * data. The cursor methods, bound queries and sub-range views all read that range, and the array
 * copies fill every cell outside it with the numeric form of the default. Handle shifts lineIndex
 * and offset when relative references move, then re-runs Initialize so the cached range and cursor
 * are rebuilt.
 */
using System;

/// <summary>
/// The default value is the base member cipher: GetValue returns it for every cell off the data
/// line, and IsDefault and SameCell compare against it to decide which stored values count as gaps.
/// </summary>
internal sealed class TileRun : ArrayIteratorBase
{
    /// <summary>
    /// The base receives kind, defaultValue, baseRow, baseColumn and the two relative flags; Handle
    /// and MergeBounds4 later read the last four back as macBits, nonceLength, forEncryption and
    /// usesPadding.
    /// </summary>
    public TileRun(IValueArray values, bool byRows, int offset, int length, int lineIndex, int breadth, ValueKind4 kind, Cell2 defaultValue, int baseRow, int baseColumn, bool relativeRows, bool relativeColumns, bool sparse) : base(kind, defaultValue, baseRow, baseColumn, relativeRows, relativeColumns)
    {
        this.values = values;
        this.byRows = byRows;
        this.length = length;
        this.breadth = breadth;
        // A view at most one cell wide and one cell tall is treated as a single cell, and most
        // methods then answer from current alone.
        single = (this.length < 2 && this.breadth < 2);
        this.offset = offset;
        this.lineIndex = lineIndex;
        this.sparse = sparse;
        // Initialize reads offset, length, breadth, lineIndex and values, so it can only run after
        // all of them are assigned.
        Initialize();
    }

    /// <summary>
    /// Copies the cursor and scan state as well as the geometry, so the copy continues from the
    /// same position and reuses the first and last range already found; the values store itself is
    /// shared.
    /// </summary>
    private TileRun(TileRun other) : base(other.parameters, other.cipher, other.macBits, other.nonceLength, other.forEncryption, other.usesPadding)
    {
        values = other.values;
        length = other.length;
        breadth = other.breadth;
        byRows = other.byRows;
        single = other.single;
        lineIndex = other.lineIndex;
        offset = other.offset;
        first = other.first;
        last = other.last;
        scanned = other.scanned;
        empty = other.empty;
        position = other.position;
        current = other.current;
        sparse = other.sparse;
    }

    public override ICursor Transpose()
    {
        return new TileRun(this);
    }

    public override ICursor Slice(EvalContext context)
    {
        return new TileRun(this);
    }

    public override bool IsSparse()
    {
        return sparse;
    }

    /// <summary>
    /// With byRows the line runs down the rows, so the row count is length and the column count is
    /// breadth; the two swap otherwise.
    /// </summary>
    public override int RowCount()
    {
        return this.byRows ? this.length : this.breadth;
    }

    public override int ColumnCount()
    {
        return this.byRows ? this.breadth : this.length;
    }

    /// <summary>
    /// Always equals length * breadth; the single-cell and one-wide cases return early without
    /// multiplying.
    /// </summary>
    public override int CellCount()
    {
        if (this.single)
        {
            return 1;
        }
        if (this.length == 1)
        {
            return this.breadth;
        }
        if (this.breadth == 1)
        {
            return this.length;
        }
        return this.length * this.breadth;
    }

    public override bool IsSingleCell()
    {
        return single;
    }

    /// <summary>
    /// True when the view is one row high: with byRows that is length below 2, otherwise breadth
    /// below 2.
    /// </summary>
    public override bool IsRowWise()
    {
        if (this.single)
        {
            return true;
        }
        if (this.byRows)
        {
            return this.length < 2;
        }
        return this.breadth < 2;
    }

    public override bool IsColumnWise()
    {
        if (this.single)
        {
            return true;
        }
        if (this.byRows)
        {
            return this.breadth < 2;
        }
        return this.length < 2;
    }

    /// <summary>
    /// Returns the stored value only when the requested cell lies on the data line and its
    /// translated index is within first and last; every other cell yields the default.
    /// </summary>
    public override Cell2 GetValue(int row, int column)
    {
        if (single)
        {
            return current;
        }
        // An empty view has first and last set to -1, so the default is returned before any index
        // is translated.
        if (empty)
        {
            return cipher;
        }
        if (byRows)
        {
            if (column == lineIndex)
            {
                // With offset 3, view row 2 reads values index 5, provided 5 lies between first
                // and last.
                row += offset;
                if (row >= first && row <= last)
                {
                    return values.GetItem(row);
                }
            }
        }
        else if (row == lineIndex)
        {
            column += offset;
            if (column >= first && column <= last)
            {
                return values.GetItem(column);
            }
        }
        return cipher;
    }

    /// <summary>
    /// Puts the cursor one before first so that the next MoveNext lands on the first non-default
    /// value; single and empty views keep no cursor.
    /// </summary>
    public override void Reset()
    {
        if (!single && !empty)
        {
            position = first - 1;
        }
    }

    /// <summary>
    /// Moves the cursor to the first non-default stored cell at or after (row, column) in row-major
    /// view order and returns whether one exists, leaving it in position and current.
    /// </summary>
    public override bool Contains(int row, int column)
    {
        if (single || empty)
        {
            return false;
        }
        if (byRows)
        {
            // With byRows each view row holds one data cell, at column lineIndex; if the requested
            // column is already past it, the search has to start on the next row.
            if (column > lineIndex)
            {
                row++;
            }
            row += offset;
            // At or before first the answer is the first non-default cell; once scanned is set
            // first is known to be non-default, so the cursor jumps there without calling
            // MoveNext.
            if (row <= first)
            {
                if (scanned)
                {
                    position = first;
                    current = values.GetItem(position);
                    return true;
                }
                position = first - 1;
            }
            else
            {
                // The cursor already sits on this index, so current is still valid and no scan is
                // needed.
                if (row == position && position <= last)
                {
                    return true;
                }
                position = row - 1;
            }
        }
        else
        {
            // Without byRows the data is all on row lineIndex, so a later row has nothing after it
            // and the cursor is parked at last.
            if (row > lineIndex)
            {
                position = last;
                return false;
            }
            // An earlier row reaches the whole data row, so the search starts from first.
            if (row < lineIndex)
            {
                if (scanned)
                {
                    position = first;
                    current = values.GetItem(position);
                    return true;
                }
                position = first - 1;
            }
            else
            {
                column += offset;
                if (column <= first)
                {
                    if (scanned)
                    {
                        position = first;
                        current = values.GetItem(position);
                        return true;
                    }
                    position = first - 1;
                }
                else
                {
                    if (column == position && position <= last)
                    {
                        return true;
                    }
                    position = column - 1;
                }
            }
        }
        return MoveNext();
    }

    /// <summary>
    /// Converts a flat row-major index into row and column and asks Contains; for example with
    /// byRows and breadth 3, index 7 becomes row 2, column 1.
    /// </summary>
    public override bool IsValidIndex(int index)
    {
        if (single || empty)
        {
            return false;
        }
        int column;
        int row;
        if (byRows)
        {
            column = index % breadth;
            row = index / breadth;
        }
        else
        {
            column = index % length;
            row = index / length;
        }
        return Contains(row, column);
    }

    /// <summary>
    /// Advances position past every stored value equal to the default and stops on the next
    /// non-default one, loading it into current; returns false once position passes last.
    /// </summary>
    public override bool MoveNext()
    {
        if (this.single || this.empty)
        {
            return false;
        }
        this.position++;
        if (this.position <= this.last)
        {
            this.current = this.values.GetItem(this.position);
            // SameCell against the default is what makes gaps invisible to iteration, so only
            // cells holding real data are ever visited.
            if (!CellRange7.SameCell(this.current, this.cipher))
            {
                return true;
            }
            do
            {
                this.position++;
                if (this.position > this.last)
                {
                    return false;
                }
                this.current = this.values.GetItem(this.position);
            }
            while (CellRange7.SameCell(this.current, this.cipher));
            return true;
        }
        return false;
    }

    public override Cell2 Current()
    {
        return current;
    }

    public override int CurrentRow()
    {
        return byRows ? (position - offset) : lineIndex;
    }

    public override int CurrentColumn()
    {
        return byRows ? lineIndex : (position - offset);
    }

    /// <summary>
    /// Row-major flat index of the cursor cell; for example with byRows, breadth 4, lineIndex 1,
    /// offset 2 and position 6 it is (6 - 2) * 4 + 1 = 17.
    /// </summary>
    public override int CurrentIndex()
    {
        return byRows ? (position - offset) * breadth + lineIndex : lineIndex * length + (position - offset);
    }

    /// <summary>
    /// Delegates to SliceWithRange over columns 0 to ColumnCount, which yields a 1 by ColumnCount
    /// view of the line at the given index.
    /// </summary>
    public override ICursor Column(int index)
    {
        return SliceWithRange(index, 0, this.ColumnCount(), parameters);
    }

    /// <summary>
    /// Returns columns start to start + count - 1 of view row row as a 1 by count view.
    /// </summary>
    public override ICursor SliceWithRange(int row, int start, int count, ValueKind4 kind)
    {
        if (byRows)
        {
            row += offset;
            // With byRows a view row contains at most one data cell, so a one-wide request is
            // served as that single value, or the default when the row is outside first and last.
            if (count <= 1)
            {
                return new ScalarTensorWrapper((row < first || row > last) ? cipher : values.GetItem(row), kind);
            }
            // The result is empty when the row is out of range, when the requested columns skip
            // lineIndex, or when the stored value equals the default.
            if (row < first || row > last || start > lineIndex || start + count <= lineIndex || CellRange7.SameCell(values.GetItem(row), cipher))
            {
                return new EmptyView(cipher, kind, 1, count);
            }
            // The single value is placed at column lineIndex - start of the new row.
            return new ScalarView(values.GetItem(row), cipher, kind, 1, count, 0, lineIndex - start, -1, -1, forEncryption, usesPadding, sparse);
        }
        else
        {
            // The row index is compared only when breadth is above 1; any other row has no data.
            if (row != lineIndex && breadth > 1)
            {
                return new EmptyView(cipher, kind, 1, count);
            }
            start += offset;
            // start + count below 1 means the whole window lies before values index 0, and start
            // at or beyond Count means it lies past the end.
            if (start + count < 1 || start >= values.Count())
            {
                return new EmptyView(cipher, kind, 1, count);
            }
            return new ArrayCell(values, false, start, count, kind, cipher, nonceLength, usesPadding, sparse);
        }
    }

    /// <summary>
    /// Delegates to ClipRange over rows 0 to RowCount, which yields a RowCount by 1 view of the
    /// column at the given index.
    /// </summary>
    public override ICursor GetRow(int index)
    {
        return ClipRange(index, 0, this.RowCount(), parameters);
    }

    /// <summary>
    /// Mirror of SliceWithRange for one view column: with byRows the column is either the data
    /// line, taken as an ArrayCell, or empty; otherwise it holds at most one value at row lineIndex
    /// - start.
    /// </summary>
    public override ICursor ClipRange(int column, int start, int count, ValueKind4 kind)
    {
        if (byRows)
        {
            if (column != lineIndex && breadth > 1)
            {
                return new EmptyView(cipher, kind, count, 1);
            }
            start += offset;
            if (start + count < 1 || start >= values.Count())
            {
                return new EmptyView(cipher, kind, count, 1);
            }
            return new ArrayCell(values, true, start, count, kind, cipher, macBits, forEncryption, sparse);
        }
        else
        {
            column += offset;
            if (count <= 1)
            {
                return new ScalarTensorWrapper((column < first || column > last) ? cipher : values.GetItem(column), kind);
            }
            if (column < first || column > last || start > lineIndex || start + count <= lineIndex || CellRange7.SameCell(values.GetItem(column), cipher))
            {
                return new EmptyView(cipher, kind, count, 1);
            }
            return new ScalarView(values.GetItem(column), cipher, kind, count, 1, lineIndex - start, 0, -1, -1, forEncryption, usesPadding, sparse);
        }
    }

    /// <summary>
    /// Cuts a rows by columns rectangle starting at (row, column); it is empty unless its span
    /// across the lines includes lineIndex and its span along the line reaches stored values.
    /// </summary>
    public override ICursor ClipCursor(int row, int column, int rows, int columns, ValueKind4 kind)
    {
        if (byRows)
        {
            if (column > lineIndex || column + columns <= lineIndex)
            {
                return new EmptyView(cipher, kind, rows, columns);
            }
            row += offset;
            if (row + rows < 1 || row >= values.Count())
            {
                return new EmptyView(cipher, kind, rows, columns);
            }
            // A one-column cut along a byRows line is just a slice of values, so a plain ArrayCell
            // is returned instead of another TileRun.
            if (columns == 1)
            {
                return new ArrayCell(values, true, row, rows, kind, cipher, macBits, forEncryption, sparse);
            }
            // The new view starts at values index row and places the line at lineIndex - column;
            // for example with lineIndex 4, column 2 and 5 columns, the line lands at column 2 of
            // the result.
            return new TileRun(values, true, row, rows, lineIndex - column, columns, kind, cipher, macBits, nonceLength, forEncryption, usesPadding, sparse);
        }
        else
        {
            if (row > lineIndex || row + rows <= lineIndex)
            {
                return new EmptyView(cipher, kind, rows, columns);
            }
            column += offset;
            if (column + columns < 1 || column >= values.Count())
            {
                return new EmptyView(cipher, kind, rows, columns);
            }
            if (rows == 1)
            {
                return new ArrayCell(values, false, column, columns, kind, cipher, nonceLength, usesPadding, sparse);
            }
            return new TileRun(values, false, column, columns, lineIndex - row, rows, kind, cipher, macBits, nonceLength, forEncryption, usesPadding, sparse);
        }
    }

    /// <summary>
    /// A single-cell view compares against its only value; every other view compares against the
    /// default.
    /// </summary>
    public override bool IsFirstResult(Cell2 cell)
    {
        return CellRange7.SameCell(cell, single ? current : cipher);
    }

    /// <summary>
    /// Re-anchors relative positions when the evaluation cell changes; returns at once when neither
    /// relative flag is set, since nothing moves.
    /// </summary>
    public override void Handle(EvalContext context)
    {
        // With byRows, a column move shifts lineIndex and a row move shifts offset; without byRows
        // the roles swap.
        if (!base.forEncryption && !base.usesPadding)
        {
            return;
        }
        if (this.byRows)
        {
            if (base.usesPadding && context.Column != base.nonceLength)
            {
                // For example, with base column 3 and a new context column 5, lineIndex drops by 2
                // and the stored base column becomes 5.
                this.lineIndex -= context.Column - base.nonceLength;
                base.nonceLength = context.Column;
            }
            if (base.forEncryption && context.Row != base.macBits)
            {
                this.offset += context.Row - base.macBits;
                base.macBits = context.Row;
            }
        }
        else
        {
            if (base.forEncryption && context.Row != base.macBits)
            {
                this.lineIndex -= context.Row - base.macBits;
                base.macBits = context.Row;
            }
            if (base.usesPadding && context.Column != base.nonceLength)
            {
                this.offset += context.Column - base.nonceLength;
                base.nonceLength = context.Column;
            }
        }
        // The geometry has changed, so the cached first, last, scanned and cursor state must be
        // rebuilt.
        this.Initialize();
    }

    /// <summary>
    /// Reports whether first and last are already trimmed to non-default ends.
    /// </summary>
    public override bool IsFiltered()
    {
        return scanned;
    }

    /// <summary>
    /// These four bound queries run Scan lazily so that first and last are trimmed to non-default
    /// values, and they return -1 for an empty view.
    /// </summary>
    public override int FirstRow()
    {
        if (!scanned)
        {
            Scan();
        }
        if (empty)
        {
            return -1;
        }
        return byRows ? (first - offset) : lineIndex;
    }

    public override int LastRow()
    {
        if (!scanned)
        {
            Scan();
        }
        if (empty)
        {
            return -1;
        }
        return byRows ? (last - offset) : lineIndex;
    }

    public override int FirstColumn()
    {
        if (!scanned)
        {
            Scan();
        }
        if (empty)
        {
            return -1;
        }
        return byRows ? lineIndex : (first - offset);
    }

    public override int LastColumn()
    {
        if (!scanned)
        {
            Scan();
        }
        if (empty)
        {
            return -1;
        }
        return byRows ? lineIndex : (last - offset);
    }

    /// <summary>
    /// Fills bounds with first row, first column, last row and last column of the cells that hold
    /// non-default data, in view coordinates, and returns false when there are none.
    /// </summary>
    public override bool MergeBounds4(EvalContext context, int[] bounds)
    {
        if (byRows)
        {
            if (base.usesPadding)
            {
                // For a relative column the line can land on any column as the context range
                // moves, so the column bounds cover lineIndex shifted by every column between
                // FirstColumn and LastColumn, relative to nonceLength, clipped below at 0.
                bounds[1] = Math.Max(0, lineIndex - context.RangeMode.LastColumn + nonceLength);
                bounds[3] = Math.Min(context.RangeMode.ColumnSpan() + this.breadth - 1, lineIndex - context.RangeMode.FirstColumn + nonceLength);
                if (bounds[1] > bounds[3])
                {
                    return false;
                }
            }
            else
            {
                // A fixed line that lies outside 0 to breadth - 1 never appears in the view.
                if (lineIndex < 0 || lineIndex >= this.breadth)
                {
                    return false;
                }
                bounds[1] = lineIndex;
                bounds[3] = lineIndex;
            }
            // Fixed rows let the cached scan supply the row bounds directly.
            if (!base.forEncryption)
            {
                if (!scanned)
                {
                    Scan();
                }
                if (empty)
                {
                    return false;
                }
                bounds[0] = first - offset;
                bounds[2] = last - offset;
                return true;
            }
            // For relative rows the stored window is widened by the context row range, then
            // searched from the front and from the back for the first and last non-default values.
            int start = Math.Max(0, offset + context.RangeMode.FirstRow - macBits);
            int end = Math.Min(values.Count(), offset + context.RangeMode.LastRow - macBits + length);
            if (start >= end)
            {
                return false;
            }
            // The loop needs start < end, which the test above ensures.
            do
            {
                if (!values.IsDefault(start, cipher))
                {
                    bounds[0] = start - offset;
                    end--;
                    if (start < end)
                    {
                        do
                        {
                            if (!values.IsDefault(end, cipher))
                            {
                                bounds[2] = end - offset;
                                return true;
                            }
                            end--;
                        }
                        while (end != start);
                    }
                    bounds[2] = bounds[0];
                    return true;
                }
                start++;
            }
            while (start != end);
            // No data was found in the widened window, so the view is marked empty, unless a scan
            // had already run.
            if (!scanned)
            {
                scanned = true;
                MarkEmpty();
            }
            return false;
        }
        // Without byRows the same logic runs with rows and columns swapped: the line is row
        // lineIndex and the stored values run along the columns.
        if (base.forEncryption)
        {
            bounds[0] = Math.Max(0, lineIndex - context.RangeMode.LastRow + macBits);
            bounds[2] = Math.Min(context.RangeMode.RowSpan() + this.breadth - 1, lineIndex - context.RangeMode.FirstRow + macBits);
            if (bounds[0] > bounds[2])
            {
                return false;
            }
        }
        else
        {
            if (lineIndex < 0 || lineIndex >= this.breadth)
            {
                return false;
            }
            bounds[0] = lineIndex;
            bounds[2] = lineIndex;
        }
        if (!base.usesPadding)
        {
            if (!scanned)
            {
                Scan();
            }
            if (empty)
            {
                return false;
            }
            bounds[1] = first - offset;
            bounds[3] = last - offset;
            return true;
        }
        // The column window is widened by the context column range relative to nonceLength and
        // clipped to 0 and Count.
        int startColumn = Math.Max(0, offset + context.RangeMode.FirstColumn - nonceLength);
        int endColumn = Math.Min(values.Count(), offset + context.RangeMode.LastColumn - nonceLength + length);
        if (startColumn >= endColumn)
        {
            return false;
        }
        do
        {
            if (!values.IsDefault(startColumn, cipher))
            {
                bounds[1] = startColumn - offset;
                endColumn--;
                if (startColumn < endColumn)
                {
                    do
                    {
                        if (!values.IsDefault(endColumn, cipher))
                        {
                            bounds[3] = endColumn - offset;
                            return true;
                        }
                        endColumn--;
                    }
                    while (endColumn != startColumn);
                }
                bounds[3] = bounds[1];
                return true;
            }
            startColumn++;
        }
        while (startColumn != endColumn);
        if (!scanned)
        {
            scanned = true;
            MarkEmpty();
        }
        return false;
    }

    /// <summary>
    /// Turns the four bounds into row-major flat start and end indices; for example with width 4
    /// and bounds (2, 1, 5, 3) the results are 2 * 4 + 1 = 9 and 5 * 4 + 3 = 23.
    /// </summary>
    public override bool MergeBounds2(EvalContext context, int[] array)
    {
        int[] bounds = new int[4];
        if (this.MergeBounds4(context, bounds))
        {
            int width = this.byRows ? this.breadth : this.length;
            if (base.usesPadding)
            {
                // With relative columns the view is treated as wider by the context column span,
                // matching the widened column bounds from MergeBounds4.
                width += context.RangeMode.ColumnSpan() - 1;
            }
            array[0] = bounds[0] * width + bounds[1];
            array[1] = bounds[2] * width + bounds[3];
            return true;
        }
        return false;
    }

    /// <summary>
    /// Copies the view into a flat row-major double array and returns either a NumberValue with the
    /// count of slots written or an error value; any case not handled here falls to the base
    /// implementation.
    /// </summary>
    public override Cell2 ConvertFromArray(double[] array, EvalContext context, CopyOptions options)
    {
        if (this.single)
        {
            return this.ComputeResult(array, this.current, context, options);
        }
        if (this.empty)
        {
            return this.ComputeResultWithSize(array, this.cipher, context, options, this.length * this.breadth);
        }
        // This path handles gaps through the numeric form of the default; number is null when the
        // default has no numeric form.
        if (options.IsHidden())
        {
            Cell2 defaultCell = this.cipher.Dereference(context);
            NumberValue number = defaultCell.Resolve(context, options.GetKind());
            if (number == null)
            {
                // Gap cells exist when there are other lines or the window reaches outside the
                // stored values; then a non-numeric default may end the copy with the secondary
                // cap (for faults) or the primary cap.
                if (this.breadth > 1 || this.offset < 0 || this.offset + this.length > this.values.Count())
                {
                    if (defaultCell.IsFault())
                    {
                        if (options.HasSecondaryCap())
                        {
                            ErrorValue error = options.GetSecondaryCap();
                            if (error != null)
                            {
                                return error;
                            }
                            return defaultCell;
                        }
                    }
                    else if (options.GetPrimaryCap() != null)
                    {
                        return options.GetPrimaryCap();
                    }
                }
                // With IsEnabled set only the stored values inside the window are copied, packed
                // from slot 0 with no gap slots.
                if (options.IsEnabled())
                {
                    if (this.offset < 0)
                    {
                        return this.values.CopyTo(0, array, 0, Math.Min(this.values.Count(), this.length + this.offset), context, options);
                    }
                    return this.values.CopyTo(this.offset, array, 0, Math.Min(this.values.Count() - this.offset, this.length), context, options);
                }
                if (!this.byRows)
                {
                    int start = this.lineIndex;
                    // The data row starts at slot lineIndex * length; the guard leaves start at 0
                    // when lineIndex is 0.
                    if (start > 0)
                    {
                        start *= this.length;
                    }
                    // A negative offset means the first -offset view cells come before values
                    // index 0, so copying begins that many slots later.
                    Cell2 copied = this.offset < 0
                        ? this.values.CopyTo(0, array, start - this.offset, Math.Min(this.values.Count(), this.length + this.offset), context, options)
                        : this.values.CopyTo(this.offset, array, start, Math.Min(this.values.Count() - this.offset, this.length), context, options);
                    if (copied.IsFault())
                    {
                        return copied;
                    }
                    // Gap slots are left unwritten and the full cell count is reported.
                    return new NumberValue(this.length * this.breadth);
                }
                // A byRows line only one column wide is laid out the same way as a data row; wider
                // byRows views fall through to the base copy.
                if (this.breadth == 1)
                {
                    Cell2 copied = this.offset < 0
                        ? this.values.CopyTo(0, array, -this.offset, Math.Min(this.values.Count(), this.length + this.offset), context, options)
                        : this.values.CopyTo(this.offset, array, 0, Math.Min(this.values.Count() - this.offset, this.length), context, options);
                    if (copied.IsFault())
                    {
                        return copied;
                    }
                    return new NumberValue(this.length);
                }
            }
            else
            {
                // The default is numeric, so gap slots before and after the stored values are
                // filled with it.
                double fillValue = number.ToDouble();
                if (!this.byRows)
                {
                    int filled = this.lineIndex;
                    if (filled > 0)
                    {
                        filled *= this.length;
                    }
                    Cell2 copied;
                    if (this.offset < 0)
                    {
                        // Slots for the leading lines and for the -offset cells before values
                        // index 0 are filled first, then the stored values are copied after them.
                        filled -= this.offset;
                        ArrayHelper.Fill(array, 0, filled, fillValue);
                        copied = this.values.CopyTo(0, array, filled, Math.Min(this.values.Count(), this.length + this.offset), context, options);
                    }
                    else
                    {
                        ArrayHelper.Fill(array, 0, filled, fillValue);
                        copied = this.values.CopyTo(this.offset, array, filled, Math.Min(this.values.Count() - this.offset, this.length), context, options);
                    }
                    if (copied.IsFault())
                    {
                        return copied;
                    }
                    // The NumberValue returned by CopyTo is added to filled, giving the next slot
                    // to write.
                    filled += ((NumberValue)copied).ToInt32();
                    // Trailing gaps remain when lines follow the data line or the stored values
                    // end before the window does.
                    if (this.lineIndex < this.breadth - 1 || this.values.Count() - this.offset < this.length)
                    {
                        int end = this.breadth * this.length;
                        ArrayHelper.Fill(array, filled, end, fillValue);
                        return new NumberValue(end);
                    }
                    return new NumberValue(filled);
                }
                if (this.breadth == 1)
                {
                    int filled;
                    Cell2 copied;
                    if (this.offset < 0)
                    {
                        // -offset leading slots receive the default before the copy.
                        filled = -this.offset;
                        ArrayHelper.Fill(array, 0, filled, fillValue);
                        copied = this.values.CopyTo(0, array, filled, Math.Min(this.values.Count(), this.length + this.offset), context, options);
                    }
                    else
                    {
                        filled = 0;
                        copied = this.values.CopyTo(this.offset, array, filled, Math.Min(this.values.Count() - this.offset, this.length), context, options);
                    }
                    if (copied.IsFault())
                    {
                        return copied;
                    }
                    filled += ((NumberValue)copied).ToInt32();
                    // For example with offset -2, length 5 and two stored values, filled starts at
                    // 2; if CopyTo reports 2 it becomes 4, and end = 4 + 5 - 2 - 2 = 5, so one
                    // trailing slot is filled.
                    if (this.values.Count() - this.offset < this.length)
                    {
                        int end = filled + this.length - this.values.Count() + this.offset;
                        ArrayHelper.Fill(array, filled, end, fillValue);
                        return new NumberValue(end);
                    }
                    return new NumberValue(filled);
                }
            }
        }
        return base.ConvertFromArray(array, context, options);
    }

    /// <summary>
    /// Copies the view into array, indexed as array[row][column], and returns null on success or
    /// the error that stopped the copy.
    /// </summary>
    public override ErrorValue ConvertFromMatrix(double[][] array, EvalContext context, CopyOptions options)
    {
        if (this.single)
        {
            // Single and empty views write through the first row only.
            Cell2 result = this.ComputeResult(array[0], this.current, context, options);
            if (!result.IsFault())
            {
                return null;
            }
            return (ErrorValue)result;
        }
        else
        {
            if (this.empty)
            {
                Cell2 result = this.ComputeResultWithSize(array[0], this.cipher, context, options, this.length * this.breadth);
                if (!result.IsFault())
                {
                    return null;
                }
                return (ErrorValue)result;
            }
            else
            {
                if (options.IsHidden())
                {
                    Cell2 defaultCell = this.cipher.Dereference(context);
                    NumberValue number = defaultCell.Resolve(context, options.GetKind());
                    if (number == null)
                    {
                        if (this.breadth > 1 || this.offset < 0 || this.offset + this.length > this.values.Count())
                        {
                            if (defaultCell.IsFault())
                            {
                                if (options.HasSecondaryCap())
                                {
                                    ErrorValue error = options.GetSecondaryCap();
                                    if (error != null)
                                    {
                                        return error;
                                    }
                                    return (ErrorValue)defaultCell;
                                }
                            }
                            else if (options.GetPrimaryCap() != null)
                            {
                                return options.GetPrimaryCap();
                            }
                        }
                        // With a non-numeric default and no cap returned, FillByCells writes only
                        // the data cells and leaves the rest of array untouched.
                        return this.FillByCells(array, context, options);
                    }
                    else
                    {
                        double fillValue = number.ToDouble();
                        // Each view row is filled with the default and then receives its one data
                        // value at column lineIndex.
                        if (this.byRows)
                        {
                            bool hasPrimary = options.GetPrimaryCap() != null;
                            bool hasSecondary = options.HasSecondaryCap();
                            ArgFlags kind = options.GetKind();
                            int index;
                            // A negative offset puts -offset whole rows before values index 0;
                            // those rows get only the default.
                            if (this.offset < 0)
                            {
                                index = -this.offset;
                                while (index > 0)
                                {
                                    index--;
                                    ArrayHelper.Fill(array[index], 0, this.breadth, fillValue);
                                }
                            }
                            else
                            {
                                index = this.offset;
                            }
                            int end = Math.Min(this.values.Count(), this.length + this.offset);
                            while (index < end)
                            {
                                Cell2 cell = this.values.GetItem(index);
                                // A fault ends the copy when the secondary cap is set; without it
                                // the row is skipped and left as it was.
                                if (cell.IsFault())
                                {
                                    if (hasSecondary)
                                    {
                                        ErrorValue error = options.GetSecondaryCap();
                                        if (error != null)
                                        {
                                            return error;
                                        }
                                        return (ErrorValue)cell;
                                    }
                                }
                                else
                                {
                                    NumberValue cellNumber = cell.Resolve(context, kind);
                                    if (cellNumber != null)
                                    {
                                        // values index index maps to view row index - offset.
                                        double[] line = array[index - this.offset];
                                        ArrayHelper.Fill(line, 0, this.breadth, fillValue);
                                        line[this.lineIndex] = cellNumber.ToDouble();
                                    }
                                    else if (hasPrimary)
                                    {
                                        return options.GetPrimaryCap();
                                    }
                                }
                                index++;
                            }
                            // index now counts view rows; any rows past the stored values are
                            // filled with the default.
                            index -= this.offset;
                            if (index < this.length)
                            {
                                while (index < this.length)
                                {
                                    ArrayHelper.Fill(array[index], 0, this.breadth, fillValue);
                                    index++;
                                }
                            }
                        }
                        else
                        {
                            // IsEnabled is cleared for the call so ConvertFromArray does not take
                            // its IsEnabled branch, and restored afterwards.
                            if (options.IsEnabled())
                            {
                                options.SetEnabled(false);
                                Cell2 result = this.DataRow().ConvertFromArray(array[this.lineIndex], context, options);
                                options.SetEnabled(true);
                                if (result.IsFault())
                                {
                                    return (ErrorValue)result;
                                }
                            }
                            else
                            {
                                Cell2 result = this.DataRow().ConvertFromArray(array[this.lineIndex], context, options);
                                if (result.IsFault())
                                {
                                    return (ErrorValue)result;
                                }
                            }
                            // All rows other than the data row get only the default.
                            if (this.lineIndex > 0)
                            {
                                int before = this.lineIndex;
                                while (before > 0)
                                {
                                    before--;
                                    ArrayHelper.Fill(array[before], 0, this.length, fillValue);
                                }
                            }
                            if (this.lineIndex < this.breadth - 1)
                            {
                                int after = this.lineIndex + 1;
                                while (after < this.breadth)
                                {
                                    ArrayHelper.Fill(array[after], 0, this.length, fillValue);
                                    after++;
                                }
                            }
                        }
                        return null;
                    }
                }
                else
                {
                    return this.FillByCells(array, context, options);
                }
            }
        }
    }

    /// <summary>
    /// Returns the row-major flat index of the first view cell whose dereferenced value is a fault,
    /// or -1 when no such cell is found; single and empty views answer from their only value with 0
    /// or -1.
    /// </summary>
    public override int CompareTo(EvalContext context, bool flag)
    {
        if (this.single)
        {
            if (!this.current.Dereference(context).IsFault())
            {
                return -1;
            }
            return 0;
        }
        else if (this.empty)
        {
            if (!this.cipher.Dereference(context).IsFault())
            {
                return -1;
            }
            return 0;
        }
        else
        {
            bool checkTail = true;
            // Default cells come before the first stored one when lineIndex is above 0 or first is
            // past offset, so a fault default makes cell 0 the answer.
            if (this.lineIndex > 0 || this.first > this.offset)
            {
                if (this.cipher.Dereference(context).IsFault())
                {
                    return 0;
                }
                // The default is now known not to be a fault, so trailing default cells need no
                // check.
                checkTail = false;
            }
            // For a Uniform layout only the value at first is tested, for Mixed every value from
            // first to last, and for any other layout none.
            ArrayLayout layout = this.values.Layout();
            if (layout != ArrayLayout.Uniform)
            {
                if (layout == ArrayLayout.Mixed)
                {
                    for (int i = this.first; i <= this.last; i++)
                    {
                        if (this.values.GetItem(i).Dereference(context).IsFault())
                        {
                            if (this.byRows)
                            {
                                return (i - this.offset) * this.breadth + this.lineIndex;
                            }
                            return this.lineIndex * this.length + i - this.offset;
                        }
                    }
                }
            }
            else if (this.values.GetItem(this.first).Dereference(context).IsFault())
            {
                if (this.byRows)
                {
                    return (this.first - this.offset) * this.breadth + this.lineIndex;
                }
                return this.lineIndex * this.length + this.first - this.offset;
            }
            // A fault default counts when default cells follow last within the line; the answer is
            // the cell just after last.
            if (checkTail && this.last - this.offset + 1 < this.length && this.cipher.Dereference(context).IsFault())
            {
                if (this.byRows)
                {
                    return (this.last - this.offset + 1) * this.breadth + this.lineIndex;
                }
                return this.lineIndex * this.length + this.last - this.offset + 1;
            }
            return -1;
        }
    }

    /// <summary>
    /// Writes only cells that hold numeric data and leaves every other slot of array untouched,
    /// stopping on a capped fault or on a non-numeric value when a primary cap is set.
    /// </summary>
    private ErrorValue FillByCells(double[][] array, EvalContext context, CopyOptions options)
    {
        if (this.byRows)
        {
            bool hasPrimary = options.GetPrimaryCap() != null;
            bool hasSecondary = options.HasSecondaryCap();
            ArgFlags kind = options.GetKind();
            // The loop covers only the part of the window backed by stored values, from max(0,
            // offset) up to min(Count, offset + length).
            int index = Math.Max(0, this.offset);
            int end = Math.Min(this.values.Count(), this.length + this.offset);
            while (index < end)
            {
                Cell2 cell = this.values.GetItem(index);
                if (cell.IsFault())
                {
                    if (hasSecondary)
                    {
                        ErrorValue error = options.GetSecondaryCap();
                        if (error != null)
                        {
                            return error;
                        }
                        return (ErrorValue)cell;
                    }
                }
                else
                {
                    NumberValue number = cell.Resolve(context, kind);
                    if (number != null)
                    {
                        // values index index maps to view row index - offset, and the data sits at
                        // column lineIndex.
                        array[index - this.offset][this.lineIndex] = number.ToDouble();
                    }
                    else if (hasPrimary)
                    {
                        return options.GetPrimaryCap();
                    }
                }
                index++;
            }
            return null;
        }
        // Without byRows the data is one row, so it is copied as a flat array into
        // array[lineIndex], with IsEnabled cleared for the call.
        if (options.IsEnabled())
        {
            options.SetEnabled(false);
            Cell2 result = this.DataRow().ConvertFromArray(array[this.lineIndex], context, options);
            options.SetEnabled(true);
            if (result.IsFault())
            {
                return (ErrorValue)result;
            }
        }
        else
        {
            Cell2 result = this.DataRow().ConvertFromArray(array[this.lineIndex], context, options);
            if (result.IsFault())
            {
                return (ErrorValue)result;
            }
        }
        return null;
    }

    /// <summary>
    /// Trims first forward and last backward past stored values equal to the default; if no value
    /// is left the view is marked empty.
    /// </summary>
    private void Scan()
    {
        this.scanned = true;
        do
        {
            if (!this.values.IsDefault(this.first, this.cipher))
            {
                // The inner loop runs only after first has been found non-default, so last never
                // drops below first.
                while (this.first < this.last && this.values.IsDefault(this.last, this.cipher))
                {
                    this.last--;
                    if (this.first == this.last)
                    {
                        if (this.values.IsDefault(this.first, this.cipher))
                        {
                            this.current = this.cipher;
                            this.MarkEmpty();
                            return;
                        }
                        this.current = this.values.GetItem(this.first);
                        return;
                    }
                }
                return;
            }
            // first is moved forward one value at a time until a non-default value is found or it
            // passes last.
            this.first++;
        }
        while (this.first <= this.last);
        this.MarkEmpty();
    }

    /// <summary>
    /// A one-line view of the data row alone, so a flat copy of it starts at slot 0.
    /// </summary>
    private TileRun DataRow()
    {
        return new TileRun(values, false, offset, length, 0, 1, parameters, cipher, macBits, nonceLength, forEncryption, usesPadding, sparse);
    }

    /// <summary>
    /// first and last at -1 signal that no non-default values exist.
    /// </summary>
    private void MarkEmpty()
    {
        this.empty = true;
        this.first = -1;
        this.last = -1;
    }

    /// <summary>
    /// Resets the cursor and rebuilds first, last, scanned and empty from the current geometry; the
    /// constructor and Handle call it.
    /// </summary>
    private void Initialize()
    {
        this.position = this.offset - 1;
        this.scanned = false;
        this.empty = false;
        // The line must lie between 0 and breadth - 1, and offset must stay within (-length,
        // Count); otherwise no stored value can fall in the view.
        if (this.lineIndex < 0 || this.lineIndex >= this.breadth || this.offset >= this.values.Count() || this.offset <= -this.length)
        {
            this.scanned = true;
            this.MarkEmpty();
            return;
        }
        // A single-cell view, or a window starting at the last stored index, can only see one
        // stored value.
        if (this.single || this.offset == this.values.Count() - 1)
        {
            this.position = this.offset;
        }
        else if (this.offset + this.length == 1)
        {
            // With offset + length equal to 1 the window ends at values index 0, so that is its
            // only stored value; for example offset -2 and length 3 cover indices -2 to 0.
            this.position = 0;
        }
        // In the one-value cases the range is settled at once: empty if that value equals the
        // default, otherwise first = last = position.
        if (this.position >= this.offset)
        {
            this.scanned = true;
            if (this.values.IsDefault(this.position, this.cipher))
            {
                this.current = this.cipher;
                this.MarkEmpty();
                return;
            }
            this.current = this.values.GetItem(this.position);
            this.first = this.position;
            this.last = this.position;
            return;
        }
        // The range is clipped to the stored values; for example offset -1, length 5 and Count 3
        // give first 0 and last 2.
        this.first = Math.Max(0, this.offset);
        this.last = Math.Min(this.values.Count(), this.offset + this.length) - 1;
    }

    private readonly IValueArray values;
    private readonly int length;
    private readonly int breadth;
    private readonly bool byRows;
    private readonly bool single;
    private readonly bool sparse;
    /// <summary>
    /// lineIndex is the position of the data line across the view; Handle can change it when
    /// relative references move.
    /// </summary>
    private int lineIndex;
    /// <summary>
    /// offset is the values index of view position 0 along the line; it can be negative, and Handle
    /// can change it.
    /// </summary>
    private int offset;
    /// <summary>
    /// first and last form the inclusive values-index range that may hold non-default data; both
    /// are -1 when the view is empty.
    /// </summary>
    private int first;
    private int last;
    /// <summary>
    /// scanned means first and last are already trimmed to non-default ends, so Contains and the
    /// bound queries can trust them.
    /// </summary>
    private bool scanned;
    private bool empty;
    /// <summary>
    /// position is the cursor's values index; it starts one before the range so that MoveNext lands
    /// on the first entry.
    /// </summary>
    private int position;
    private Cell2 current;
}
