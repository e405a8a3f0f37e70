/*
 * Provides the shared base for a rectangular range of cells that is also walked as a cursor.
 * Subclasses supply the size, per-cell lookup, filled-cell bounds and the MoveNext/Current walk;
 * the base derives counts, flat indices, sub-ranges and iterators from them. Every flat index is
 * row * ColumnCount() + column, so Evaluate, FirstIndex, LastIndex and CurrentIndex agree.
 * ConvertFromArray and ConvertFromMatrix walk the cursor from wherever it stands, without calling
 * Reset, and write resolved numbers into caller arrays. CompareTo walks the cursor and returns the
 * flat index of the first bad cell or skipped position, or -1.
 */
using System;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
internal abstract class CellRange7 : ICursor, DescriptorBase, ComponentBase
{
    public abstract bool GetFlag();

    public abstract void SetFlag(bool value);

    public abstract int RowCount();

    public abstract int ColumnCount();

    public abstract ValueKind4 Context();

    public abstract Cell2 GetValue(int row, int column);

    public abstract void Reset();

    public abstract bool MoveNext();

    public abstract Cell2 Current();

    public abstract bool Contains(int row, int column);

    public abstract bool IsValidIndex(int index);

    public abstract int CurrentRow();

    public abstract int CurrentColumn();

    public abstract ICursor Column(int index);

    public abstract ICursor GetRow(int index);

    public abstract ICursor Transpose();

    public abstract ICursor Slice(EvalContext context);

    public abstract bool IsFiltered();

    public abstract int FirstRow();

    public abstract int LastRow();

    public abstract int FirstColumn();

    public abstract int LastColumn();

    /// <summary>
    /// When the two are not equal by !=, the answer comes from second.IsSameAs(first), so second is
    /// dereferenced in that case.
    /// </summary>
    protected static bool SameCell(Cell2 first, Cell2 second)
    {
        if (second != first)
        {
            return second.IsSameAs(first);
        }
        return true;
    }

    /// <summary>
    /// A 1x1 range is true here, and CreateSequence then returns the range itself.
    /// </summary>
    public virtual bool IsSingleCell()
    {
        if (RowCount() == 1)
        {

            return ColumnCount() == 1;
        }
        return false;
    }

    /// <summary>
    /// True for any single-row range, including 1x1. IsColumnWise is the same test on columns, so a
    /// 1x1 range is both row-wise and column-wise.
    /// </summary>
    public virtual bool IsRowWise()
    {

        return RowCount() == 1;
    }

    public virtual bool IsColumnWise()
    {

        return ColumnCount() == 1;
    }

    public virtual int CellCount()
    {

        return RowCount() * ColumnCount();
    }

    /// <summary>
    /// Row-major position of the cursor. For example, in a 3-column range, row 2, column 1 gives
    /// 2*3+1 = 7.
    /// </summary>
    public virtual int CurrentIndex()
    {

        return CurrentRow() * ColumnCount() + CurrentColumn();
    }

    /// <summary>
    /// Only a cell equal by == to ArgumentSentinels.Empty2 counts.
    /// </summary>
    public virtual bool IsFirstResult(Cell2 cell)
    {

        return cell == ArgumentSentinels.Empty2;
    }

    /// <summary>
    /// The conversions and CompareTo read this value for positions the cursor skips. It is filled
    /// in if it resolves to a number; otherwise a gap may become an error. Subclasses can override
    /// it.
    /// </summary>
    public virtual Cell2 MinValue()
    {
        return ArgumentSentinels.Empty2;
    }

    public virtual Cell2 FirstDefined()
    {
        return ArgumentSentinels.Empty2;
    }

    /// <summary>
    /// A negative FirstRow means the range has no first cell, and the method reports -1. Otherwise
    /// it returns the row-major index; for example, a first cell at (1,2) in a 4-column range gives
    /// 6.
    /// </summary>
    public virtual int FirstIndex()
    {

        if (FirstRow() < 0)
        {
            return -1;
        }

        return FirstRow() * ColumnCount() + FirstColumn();
    }

    /// <summary>
    /// Mirrors FirstIndex for the last filled cell, with -1 when LastRow is negative.
    /// </summary>
    public virtual int LastIndex()
    {

        if (LastRow() < 0)
        {
            return -1;
        }

        return LastRow() * ColumnCount() + LastColumn();
    }

    /// <summary>
    /// Inverts the row-major mapping: with 4 columns, index 9 reads row 2, column 1. Integer
    /// division means a ColumnCount of 0 throws DivideByZeroException.
    /// </summary>
    public virtual Cell2 Evaluate(int index)
    {

        return GetValue(index / ColumnCount(), index % ColumnCount());
    }

    /// <summary>
    /// Fills bounds, which needs at least four slots, as first row, first column, last row and last
    /// column. When FirstRow is negative, only bounds[0] is written and false is returned.
    /// </summary>
    public virtual bool MergeBounds4(EvalContext context, int[] bounds)
    {

        bounds[0] = FirstRow();
        if (bounds[0] < 0)
        {
            return false;
        }

        bounds[1] = FirstColumn();
        bounds[2] = LastRow();
        bounds[3] = LastColumn();
        return true;
    }

    /// <summary>
    /// Flat version of MergeBounds4, storing FirstIndex and LastIndex. When there is no first
    /// index, bounds[1] is left untouched and false is returned.
    /// </summary>
    public virtual bool MergeBounds2(EvalContext context, int[] bounds)
    {

        bounds[0] = FirstIndex();
        if (bounds[0] < 0)
        {
            return false;
        }

        bounds[1] = LastIndex();
        return true;
    }

    public virtual bool IsReadOnly()
    {
        return false;
    }

    public virtual bool IsEmpty()
    {
        return false;
    }

    public virtual void Handle(EvalContext context)
    {
    }

    public virtual bool CanWrite()
    {
        return true;
    }

    public virtual void SetWrap(bool value)
    {
    }

    public virtual bool IsMerged()
    {
        return false;
    }

    public virtual bool IsSparse()
    {
        return false;
    }

    /// <summary>
    /// The range is its own cursor. Rebase forwards here, so an override of Get changes Rebase too.
    /// </summary>
    public virtual ICursor Get(EvalContext context)
    {
        return this;
    }

    public virtual DescriptorBase Rebase(EvalContext context)
    {
        return Get(context);
    }

    public virtual void Set(EvalContext context, ICursor value)
    {
    }

    public virtual ICursor CreateIterator()
    {

        return new SingleCellIterator(this, Context());
    }

    /// <summary>
    /// Picks an iterator by shape. A 1x1 range is its own sequence, a single row or column gets a
    /// RowScanIterator, and anything with several rows and columns gets a ReverseIterator. For
    /// example, a 1x5 range takes the RowScanIterator path.
    /// </summary>
    public virtual ICursor CreateSequence()
    {

        if (IsSingleCell())
        {
            return this;
        }

        if (IsRowWise() || IsColumnWise())
        {
            return new RowScanIterator(this, Context());
        }
        return new ReverseIterator(this, Context());
    }

    public virtual ICursor SubRange(int row, int column, int rowCount, int columnCount)
    {

        return SubRange(row, column, rowCount, columnCount, Context());
    }

    /// <summary>
    /// Reduces one-cell, one-row and one-column requests before building a general view. A 1x1
    /// request wraps the single value. One row goes to SliceWithRange, which passes row to Column
    /// and column as the segment start. One column goes to ClipRange, which passes column to GetRow
    /// and row as the transposed segment start. Anything else becomes a SubRangeIterator with
    /// exclusive end bounds; for example, row 2, column 1, 3 rows by 4 columns gives ends 5 and 5.
    /// </summary>
    public virtual ICursor SubRange(int row, int column, int rowCount, int columnCount, ValueKind4 kind)
    {
        if (rowCount == 1 && columnCount == 1)
        {
            return new ScalarTensorWrapper(GetValue(row, column), kind);
        }
        if (rowCount == 1)
        {
            return SliceWithRange(row, column, columnCount, kind);
        }
        if (columnCount == 1)
        {
            return ClipRange(column, row, rowCount, kind);
        }
        return new SubRangeIterator(this, kind, row, column, row + rowCount, column + columnCount);
    }

    public virtual ICursor Segment(int start, int count, bool transposed)
    {

        return Segment(start, count, transposed, Context());
    }

    /// <summary>
    /// Returns this range unchanged only when three things hold: the segment covers every cell
    /// (start 0 and count CellCount()), the kind equals Context(), and the orientation matches. A
    /// transposed segment needs a single-column range and a plain one a single-row range. For
    /// example, start 0 and count 5 on a 1x5 range with transposed false returns this. Every other
    /// request gets a FilteredIterator over start to start+count.
    /// </summary>
    public virtual ICursor Segment(int start, int count, bool transposed, ValueKind4 kind)
    {
        if (start == 0 && count == CellCount())
        {
            if (kind == Context())
            {
                if (transposed)
                {
                    if (IsColumnWise())
                    {
                        return this;
                    }
                }
                else if (IsRowWise())
                {
                    return this;
                }
            }
        }
        return new FilteredIterator(this, kind, transposed, start, start + count);
    }

    public virtual ICursor Slice(int index, int start, int count)
    {

        return SliceWithRange(index, start, count, Context());
    }

    /// <summary>
    /// Uses Column(index) and then a non-transposed Segment, so the other orientation of ClipRange.
    /// </summary>
    public virtual ICursor SliceWithRange(int index, int start, int count, ValueKind4 kind)
    {

        return Column(index).Segment(start, count, false, kind);
    }

    public virtual ICursor Squeeze(int index, int start, int count)
    {

        return ClipRange(index, start, count, Context());
    }

    /// <summary>
    /// Uses GetRow(index) and then a transposed Segment.
    /// </summary>
    public virtual ICursor ClipRange(int index, int start, int count, ValueKind4 kind)
    {

        return GetRow(index).Segment(start, count, true, kind);
    }

    /// <summary>
    /// Not virtual, so every subclass reports the same kind.
    /// </summary>
    public CellFlags3 Kind()
    {
        return CellFlags3.zqu;
    }

    /// <summary>
    /// Converts a single cell into values[0]. When options.bkco() is false, nothing is read and
    /// NumberValue.axdt comes back. A fault cell, when options.bkcq() is set, returns
    /// options.bkcr() or else the cell itself. A resolved number is stored and gives axdt, and an
    /// unresolved cell returns options.bkcp() when that is non-null. Every remaining case gives
    /// axdt, or axds when options.bkcn() is set.
    /// </summary>
    protected Cell2 ComputeResult(double[] values, Cell2 cell, EvalContext context, CopyOptions options)
    {
        if (!options.bkco())
        {
            return NumberValue.axdt;
        }
        // The parameter is replaced by its pvj(context) result, so IsFault and Resolve test that
        // value, not the raw cell.
        cell = cell.pvj(context);
        if (cell.IsFault())
        {
            if (options.bkcq())
            {
                ErrorValue error = options.bkcr();
                if (error != null)
                {
                    return error;
                }
                return cell;
            }
        }
        else
        {
            NumberValue number = cell.Resolve(context, options.bkcm());
            if (number != null)
            {
                values[0] = number.axdv();
                return NumberValue.axdt;
            }
            if (options.bkcp() != null)
            {
                return options.bkcp();
            }
        }
        if (!options.bkcn())
        {
            return NumberValue.axdt;
        }
        return NumberValue.axds;
    }

    /// <summary>
    /// Makes the same decisions as ComputeResult, but a resolved number fills values from 0 to size
    /// and the count returned is size. For example, size 3 and value 2.5 give {2.5, 2.5, 2.5} and
    /// 3.
    /// </summary>
    protected Cell2 ComputeResultWithSize(double[] values, Cell2 cell, EvalContext context, CopyOptions options, int size)
    {
        if (!options.bkco())
        {
            return new NumberValue(size);
        }
        cell = cell.pvj(context);
        if (cell.IsFault())
        {
            if (options.bkcq())
            {
                ErrorValue error = options.bkcr();
                if (error != null)
                {
                    return error;
                }
                return cell;
            }
        }
        else
        {
            NumberValue number = cell.Resolve(context, options.bkcm());
            if (number != null)
            {
                ArrayHelper.Fill(values, 0, size, number.axdv());
                return new NumberValue(size);
            }
            if (options.bkcp() != null)
            {
                return options.bkcp();
            }
        }
        if (!options.bkcn())
        {
            return new NumberValue(size);
        }
        return NumberValue.axds;
    }

    /// <summary>
    /// Copies cells into a flat array at their row-major positions and returns the count as a
    /// NumberValue, or returns the error or option value that stopped the walk. With options.bkco()
    /// set, positions the cursor skips are handled through MinValue(): they are filled with its
    /// number if it resolves, otherwise they can fail. With options.bkcn() set, the output is
    /// compacted. Without bkco, skipped positions are left untouched.
    /// </summary>
    public virtual Cell2 ConvertFromArray(double[] values, EvalContext context, CopyOptions options)
    {
        ArgFlags flags = options.bkcm();
        // Whether a non-numeric cell aborts depends only on options.bkcp() being non-null. The
        // same object is then returned as the result.
        bool failOnInvalid = options.bkcp() != null;
        bool stopOnError = options.bkcq();
        if (options.bkco())
        {
            Cell2 fill = MinValue().pvj(context);
            NumberValue fillNumber = fill.Resolve(context, flags);
            // next is the first flat index not yet accounted for. A cursor index beyond it marks
            // skipped cells.
            int next = 0;
            if (fillNumber != null)
            {
                double fillValue = fillNumber.axdv();
                bool compact = options.bkcn();
                // Counts fault cells dropped in compact mode. Every later write, and every fill,
                // is shifted left by this amount.
                int skipped = 0;
                while (MoveNext())
                {
                    int index = CurrentIndex();
                    // A gap is filled before the current cell is handled. For example, next 2,
                    // index 5 and skipped 0 fill slots 2 to 4 with fillValue, and next becomes 6.
                    if (index > next)
                    {
                        ArrayHelper.Fill(values, next - skipped, index - skipped, fillValue);
                        next = index + 1;
                    }
                    else
                    {
                        next++;
                    }
                    Cell2 cell = Current().pvj(context);
                    if (cell.IsFault())
                    {
                        if (stopOnError)
                        {
                            ErrorValue error = options.bkcr();
                            if (error != null)
                            {
                                return error;
                            }
                            return cell;
                        }
                        if (compact)
                        {
                            skipped++;
                        }
                    }
                    else
                    {
                        NumberValue number = cell.Resolve(context, flags);
                        if (number != null)
                        {
                            values[index - skipped] = number.axdv();
                        }
                        else if (failOnInvalid)
                        {
                            return options.bkcp();
                        }
                    }
                }
                // Cells after the last visited one are filled too, capped by the array length, and
                // dropped faults are subtracted. For example, 6 cells, a 10-slot array, next 4 and
                // skipped 1 fill from 3 and report 5.
                int count = System.Math.Min(CellCount(), values.Length);
                if (count > next)
                {
                    count -= skipped;
                    ArrayHelper.Fill(values, next - skipped, count, fillValue);
                }
                else
                {
                    count -= skipped;
                }
                return new NumberValue(count);
            }
            // Without a numeric fill, a skipped position is an error in two cases. If the fill is
            // itself a fault, it fails when stopOnError is set; otherwise it fails when
            // failOnInvalid is set. If neither applies, gaps are ignored and next is not advanced.
            bool checkGaps = fill.IsFault() ? stopOnError : failOnInvalid;
            if (options.bkcn())
            {
                // Dense output: resolved numbers go into consecutive slots. A fault or non-numeric
                // cell that does not stop the walk leaves no slot.
                int written = 0;
                while (MoveNext())
                {
                    if (checkGaps)
                    {
                        // The first jump past next returns options.bkcr() or the fill fault when
                        // the fill is a fault. Otherwise it returns options.bkcp().
                        if (CurrentIndex() > next)
                        {
                            if (fill.IsFault())
                            {
                                ErrorValue error = options.bkcr();
                                if (error != null)
                                {
                                    return error;
                                }
                                return fill;
                            }
                            return options.bkcp();
                        }
                        next++;
                    }
                    Cell2 cell = Current().pvj(context);
                    if (cell.IsFault())
                    {
                        if (stopOnError)
                        {
                            ErrorValue error = options.bkcr();
                            if (error != null)
                            {
                                return error;
                            }
                            return cell;
                        }
                    }
                    else
                    {
                        NumberValue number = cell.Resolve(context, flags);
                        if (number != null)
                        {
                            values[written++] = number.axdv();
                        }
                        else if (failOnInvalid)
                        {
                            return options.bkcp();
                        }
                    }
                }
                // Cells after the last one reached also count as a gap when failOnInvalid is set.
                if (failOnInvalid && CellCount() > next)
                {
                    return options.bkcp();
                }
                return new NumberValue(written);
            }
            // Positional copy. Each number lands at its own flat index, and cells that are skipped
            // or not numeric leave their slots unchanged.
            while (MoveNext())
            {
                int index = CurrentIndex();
                if (checkGaps)
                {
                    if (CurrentIndex() > next)
                    {
                        if (fill.IsFault())
                        {
                            ErrorValue error = options.bkcr();
                            if (error != null)
                            {
                                return error;
                            }
                            return fill;
                        }
                        return options.bkcp();
                    }
                    next++;
                }
                Cell2 cell = Current().pvj(context);
                if (cell.IsFault())
                {
                    if (stopOnError)
                    {
                        ErrorValue error = options.bkcr();
                        if (error != null)
                        {
                            return error;
                        }
                        return cell;
                    }
                }
                else
                {
                    NumberValue number = cell.Resolve(context, flags);
                    if (number != null)
                    {
                        values[index] = number.axdv();
                    }
                    else if (failOnInvalid)
                    {
                        return options.bkcp();
                    }
                }
            }
            int total = CellCount();
            if (failOnInvalid && total > next)
            {
                return options.bkcp();
            }
            // The reported count is the full cell count, capped by the array length, regardless of
            // how many cells were written.
            return new NumberValue(System.Math.Min(total, values.Length));
        }
        // Without bkco, gaps are never examined. Here, each fault that does not stop the walk
        // shifts later cells one slot left, while a non-numeric cell keeps its slot unwritten.
        if (options.bkcn())
        {
            int skipped = 0;
            while (MoveNext())
            {
                Cell2 cell = Current().pvj(context);
                if (cell.IsFault())
                {
                    if (stopOnError)
                    {
                        ErrorValue error = options.bkcr();
                        if (error != null)
                        {
                            return error;
                        }
                        return cell;
                    }
                    skipped++;
                }
                else
                {
                    NumberValue number = cell.Resolve(context, flags);
                    if (number != null)
                    {
                        values[CurrentIndex() - skipped] = number.axdv();
                    }
                    else if (failOnInvalid)
                    {
                        return options.bkcp();
                    }
                }
            }
            // For example, 5 cells with one skipped fault report 4, still capped by the array
            // length.
            return new NumberValue(System.Math.Min(CellCount() - skipped, values.Length));
        }
        // Plain positional copy, with no gap handling and no compaction.
        while (MoveNext())
        {
            Cell2 cell = Current().pvj(context);
            if (cell.IsFault())
            {
                if (stopOnError)
                {
                    ErrorValue error = options.bkcr();
                    if (error != null)
                    {
                        return error;
                    }
                    return cell;
                }
            }
            else
            {
                NumberValue number = cell.Resolve(context, flags);
                if (number != null)
                {
                    values[CurrentIndex()] = number.axdv();
                }
                else if (failOnInvalid)
                {
                    return options.bkcp();
                }
            }
        }
        return new NumberValue(System.Math.Min(CellCount(), values.Length));
    }

    /// <summary>
    /// Two-dimensional version of ConvertFromArray that writes values[row][column] and returns null
    /// on success, or the error or option value that stopped the walk. With bkco and a numeric
    /// fill, every skipped slot gets the fill value: the rest of a row, whole rows, leading columns
    /// and rows after the last visited one. With a non-numeric fill and checking on, any skipped
    /// position fails. Otherwise, and without bkco, cells are copied in place.
    /// </summary>
    public virtual ErrorValue ConvertFromMatrix(double[][] values, EvalContext context, CopyOptions options)
    {
        ArgFlags flags = options.bkcm();
        bool failOnInvalid = options.bkcp() != null;
        bool stopOnError = options.bkcq();
        if (options.bkco())
        {
            Cell2 fill = MinValue().pvj(context);
            NumberValue fillNumber = fill.Resolve(context, flags);
            int row = 0;
            if (fillNumber != null)
            {
                double fillValue = fillNumber.axdv();
                int column = 0;
                // line is the row currently being written. values[0] is read before the walk, so
                // values needs at least one row.
                double[] line = values[0];
                while (MoveNext())
                {
                    int currentRow = CurrentRow();
                    int currentColumn = CurrentColumn();
                    // Moving to a later row finishes the current line, fills each wholly skipped
                    // row, then starts the new row at column 0. For example, going from row 0 to
                    // row 3 fills the rest of row 0 and all of rows 1 and 2.
                    if (currentRow > row)
                    {
                        if (column < line.Length)
                        {
                            ArrayHelper.Fill(line, column, line.Length, fillValue);
                        }
                        row++;
                        if (row < currentRow)
                        {
                            while (row < currentRow)
                            {
                                ArrayHelper.Fill(values[row], 0, line.Length, fillValue);
                                row++;
                            }
                        }
                        line = values[row];
                        column = 0;
                    }
                    // Fills the columns skipped at the start of this row or since the previous
                    // cell.
                    if (currentColumn > column)
                    {
                        ArrayHelper.Fill(line, column, currentColumn, fillValue);
                    }
                    column = currentColumn + 1;
                    Cell2 cell = Current().pvj(context);
                    if (cell.IsFault())
                    {
                        if (stopOnError)
                        {
                            ErrorValue error = options.bkcr();
                            if (error != null)
                            {
                                return error;
                            }
                            return (ErrorValue)cell;
                        }
                    }
                    else
                    {
                        NumberValue number = cell.Resolve(context, flags);
                        if (number != null)
                        {
                            values[currentRow][currentColumn] = number.axdv();
                        }
                        else if (failOnInvalid)
                        {
                            return options.bkcp();
                        }
                    }
                }
                // After the walk, the rest of the last line and every row below it get the fill.
                // Those rows use the width of the last line.
                if (column < line.Length)
                {
                    ArrayHelper.Fill(line, column, line.Length, fillValue);
                }
                row++;
                if (row < values.Length)
                {
                    while (row < values.Length)
                    {
                        ArrayHelper.Fill(values[row], 0, line.Length, fillValue);
                        row++;
                    }
                }
                ErrorValue result = null;
                return result;
            }
            // The same rule as checkGaps in ConvertFromArray. When it is false, control falls
            // through to the plain copy loop below.
            if (fill.IsFault() ? stopOnError : failOnInvalid)
            {
                int column = 0;
                double[] line = values[0];
                while (MoveNext())
                {
                    int currentRow = CurrentRow();
                    int currentColumn = CurrentColumn();
                    if (currentRow > row)
                    {
                        row++;
                        // After row++, an unfinished previous line or a skipped row counts as a
                        // gap. A fault fill reports bkcr() or the fill itself, and anything else
                        // reports bkcp().
                        if (column < line.Length || currentRow > row)
                        {
                            if (fill.IsFault())
                            {
                                ErrorValue error = options.bkcr();
                                if (error != null)
                                {
                                    return error;
                                }
                                return (ErrorValue)fill;
                            }
                            return options.bkcp();
                        }
                        line = values[currentRow];
                        column = 0;
                    }
                    // A column jump inside a row returns options.bkcp() even when the fill is a
                    // fault.
                    if (currentColumn > column)
                    {
                        return options.bkcp();
                    }
                    column = currentColumn + 1;
                    Cell2 cell = Current().pvj(context);
                    if (cell.IsFault())
                    {
                        if (stopOnError)
                        {
                            ErrorValue error = options.bkcr();
                            if (error != null)
                            {
                                return error;
                            }
                            return (ErrorValue)cell;
                        }
                    }
                    else
                    {
                        NumberValue number = cell.Resolve(context, flags);
                        if (number != null)
                        {
                            values[currentRow][currentColumn] = number.axdv();
                        }
                        else if (failOnInvalid)
                        {
                            // As in the other loops, a non-numeric cell fails here only when the
                            // invalid-value option is set.
                            return options.bkcp();
                        }
                    }
                }
                // Unvisited trailing columns or rows fail as well. For example, a 2x3 range whose
                // walk ends at row 1, column 2 leaves column 3 and row 1, and passes.
                if (column < ColumnCount() || row + 1 < RowCount())
                {
                    return options.bkcp();
                }
                return null;
            }
        }
        // Reached without bkco, or with a non-numeric fill whose gaps are not checked. Cells are
        // written in place and gaps are left alone.
        while (MoveNext())
        {
            Cell2 cell = Current().pvj(context);
            if (cell.IsFault())
            {
                if (stopOnError)
                {
                    ErrorValue error = options.bkcr();
                    if (error != null)
                    {
                        return error;
                    }
                    return (ErrorValue)cell;
                }
            }
            else
            {
                NumberValue number = cell.Resolve(context, flags);
                if (number != null)
                {
                    values[CurrentRow()][CurrentColumn()] = number.axdv();
                }
                else if (failOnInvalid)
                {
                    return options.bkcp();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Scans forward from the cursor, after a Reset when reset is true, for the first bad position
    /// and returns its flat index, or -1. When MinValue() is a fault, the first skipped position or
    /// fault cell counts. When MinValue().xag() holds, only a cell whose pvj(context) is a fault
    /// counts. Otherwise fault cells count, and skipped positions count only while
    /// MinValue().pvj(context) is a fault.
    /// </summary>
    public virtual int CompareTo(EvalContext context, bool reset)
    {
        if (reset)
        {
            Reset();
        }
        if (MinValue().IsFault())
        {
            if (IsColumnWise() || IsRowWise())
            {
                // index is the expected next flat position. A larger CurrentIndex means cells were
                // skipped, and the expected index is returned rather than the cursor's.
                int index = CurrentIndex() + 1;
                while (MoveNext())
                {
                    if (index < CurrentIndex() || Current().IsFault())
                    {
                        return index;
                    }
                    index++;
                }
            }
            else
            {
                // For ranges with several rows and columns, the expected position is tracked as
                // (row, column) and wraps to the next row at ColumnCount(). For example, with 3
                // columns, from (0,2) the next expected is (1,0), reported as 3.
                int row = CurrentRow();
                int column = CurrentColumn() + 1;
                if (column == ColumnCount())
                {
                    row++;
                    column = 0;
                }
                while (MoveNext())
                {
                    if (CurrentColumn() > column || CurrentRow() > row || Current().IsFault())
                    {
                        return row * ColumnCount() + column;
                    }
                    column++;
                    if (column == ColumnCount())
                    {
                        row++;
                        column = 0;
                    }
                }
            }
        }
        else if (MinValue().xag())
        {
            while (MoveNext())
            {
                if (Current().pvj(context).IsFault())
                {
                    return CurrentIndex();
                }
            }
        }
        else
        {
            // Gaps are checked only until the first one is met. If the fill is not a fault there,
            // later gaps are ignored and only fault cells end the scan.
            bool checkGaps = true;
            if (IsColumnWise() || IsRowWise())
            {
                int index = CurrentIndex() + 1;
                while (MoveNext())
                {
                    if (checkGaps)
                    {
                        if (index < CurrentIndex())
                        {
                            if (MinValue().pvj(context).IsFault())
                            {
                                return index;
                            }
                            checkGaps = false;
                        }
                        else
                        {
                            index++;
                        }
                    }
                    if (Current().pvj(context).IsFault())
                    {
                        return CurrentIndex();
                    }
                }
            }
            else
            {
                int row = CurrentRow();
                int column = CurrentColumn() + 1;
                if (column == ColumnCount())
                {
                    row++;
                    column = 0;
                }
                while (MoveNext())
                {
                    if (checkGaps)
                    {
                        if (CurrentColumn() > column || CurrentRow() > row)
                        {
                            if (MinValue().pvj(context).IsFault())
                            {
                                return row * ColumnCount() + column;
                            }
                            checkGaps = false;
                        }
                        else
                        {
                            column++;
                            if (column == ColumnCount())
                            {
                                row++;
                                column = 0;
                            }
                        }
                    }
                    if (Current().pvj(context).IsFault())
                    {
                        return CurrentIndex();
                    }
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Holds the flat-index scan state that CreateSequence uses for single-row or single-column
    /// ranges. On a filtered source the scan spans FirstIndex through LastIndex; for example, 4 and
    /// 7 give position 4 and end 8. Otherwise it runs from 0 to CellCount(), and lastIndex is
    /// always CellCount()-1.
    /// </summary>
    [Compact]
    private sealed class RowScanIterator : ForwardingNode
    {
        private readonly ValueKind4 kind;
        private readonly int lastIndex;
        private int position;
        private int end;
        private Cell2 current;

        public RowScanIterator(ICursor source, ValueKind4 kind) : base(source)
        {
            this.kind = kind;
            end = inner.CellCount();
            lastIndex = end - 1;
            if (inner.IsFiltered())
            {
                position = inner.FirstIndex();
                end = inner.LastIndex() + 1;
                return;
            }
            position = 0;
        }
    }

    /// <summary>
    /// Keeps row and column positions, both starting at 0, for the iterator that CreateIterator
    /// builds for ranges of any shape.
    /// </summary>
    [Compact]
    private sealed class SingleCellIterator : ForwardingNode
    {
        private readonly ValueKind4 kind;
        private int row;
        private int column;
        private Cell2 current;

        public SingleCellIterator(ICursor source, ValueKind4 kind) : base(source)
        {
            this.kind = kind;
        }
    }

    /// <summary>
    /// Built by Segment for the stretch from start to end in either orientation. started and an
    /// index of -1 mark that no cell has been read yet.
    /// </summary>
    [Compact]
    private sealed class FilteredIterator : ForwardingNode
    {
        private readonly ValueKind4 kind;
        private readonly bool transposed;
        private readonly int start;
        private readonly int end;
        private int offset;
        private bool started;
        private int index = -1;

        public FilteredIterator(ICursor source, ValueKind4 kind, bool transposed, int start, int end) : base(source)
        {
            this.kind = kind;
            this.transposed = transposed;
            this.start = start;
            this.end = end;
        }
    }

    /// <summary>
    /// Built by SubRange with exclusive end row and column. index begins at -1, before the first
    /// cell.
    /// </summary>
    [Compact]
    private sealed class SubRangeIterator : ForwardingNode
    {
        private readonly ValueKind4 kind;
        private readonly int startRow;
        private readonly int endRow;
        private readonly int startColumn;
        private readonly int endColumn;
        private bool started;
        private int row;
        private int column;
        private int position;
        private int index = -1;

        public SubRangeIterator(ICursor source, ValueKind4 kind, int startRow, int startColumn, int endRow, int endColumn) : base(source)
        {
            this.kind = kind;
            this.startRow = startRow;
            this.endRow = endRow;
            this.startColumn = startColumn;
            this.endColumn = endColumn;
        }
    }

    /// <summary>
    /// Built by CreateSequence for ranges with several rows and columns. It records the source's
    /// last row and column indices; for example, a 3x4 source gives 2 and 3.
    /// </summary>
    [Compact]
    private sealed class ReverseIterator : ForwardingNode
    {
        private readonly ValueKind4 kind;
        private readonly int lastRow;
        private readonly int lastColumn;
        private int row;
        private int column;
        private Cell2 current;

        public ReverseIterator(ICursor source, ValueKind4 kind) : base(source)
        {
            this.kind = kind;
            lastRow = source.RowCount() - 1;
            lastColumn = source.ColumnCount() - 1;
        }
    }
}
