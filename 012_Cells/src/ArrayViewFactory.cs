/*
 * Builds and reshapes cell cursors for array evaluation and turns them into plain values. It reads
 * broadcast elements, evaluates a cell into a cursor under temporary context flags, and picks view
 * classes so that two operands of different shapes can be paired. It also copies cursor contents
 * into object arrays, searches cursors through an ICursorOps, builds compact index views over
 * matching positions and computes multi-key sort orders. Most walks visit only the cells a cursor
 * yields from MoveNext and treat the skipped positions as copies of cursor.MinValue(), so one
 * gap-tracking pattern recurs throughout. Several methods change fields on the shared EvalContext
 * (InArrayEvaluation, InSingleEvaluation, Range, IntersectionMode); each method's comments say
 * whether it restores them.
 */
using System;
using System.Collections;

/// <summary>
/// Every member is static and no fields are declared, so all state travels through the cursor,
/// array and EvalContext arguments.
/// </summary>
internal abstract class ArrayViewFactory
{
    /// <summary>
    /// Reads one element with single-row and single-column broadcasting. An out-of-range row falls
    /// back to row 0 only when the cursor has exactly one row, and the same holds for columns; any
    /// other out-of-range index gives ErrorValue.NotAvailable. For a 1x3 cursor, (2,1) reads (0,1)
    /// and (5,7) gives NotAvailable; for a 3x1 cursor, (1,4) reads (1,0). Indices are checked only
    /// against the upper bound, so callers pass non-negative values.
    /// </summary>
    public static Cell2 ElementAt(ICursor cursor, int row, int column)
    {
        if (row >= cursor.RowCount())
        {
            if (cursor.RowCount() != 1)
            {
                return ErrorValue.NotAvailable;
            }
            if (column >= cursor.ColumnCount())
            {
                if (cursor.ColumnCount() != 1)
                {
                    return ErrorValue.NotAvailable;
                }
                // Both indices overflow a 1x1 cursor, so its single value is broadcast to every
                // position.
                return cursor.GetValue(0, 0);
            }
            return cursor.GetValue(0, column);
        }
        if (column >= cursor.ColumnCount())
        {
            if (cursor.ColumnCount() != 1)
            {
                return ErrorValue.NotAvailable;
            }
            return cursor.GetValue(row, 0);
        }
        return cursor.GetValue(row, column);
    }

    /// <summary>
    /// Turns a cell into a range cursor with InArrayEvaluation set while ToCursor runs. The flag is
    /// then cleared for Unwrap and finally set back to the caller's value, so nested calls see
    /// their own flag state.
    /// </summary>
    public static ICursor Evaluate(Cell2 cell, EvalContext context)
    {
        bool previous = context.InArrayEvaluation;
        context.InArrayEvaluation = true;
        ICursor result;
        // With no range in the context, a one-cell range at the current row and column is
        // installed just for ToCursor. It is then reset to CellRange6.Empty, which matches the
        // empty range found on entry.
        if (context.Range.IsEmpty())
        {
            context.Range = CellRange6.FromCell(context.Row, (int)context.Column);
            result = cell.ToCursor(context, CellFlags.Range);
            context.Range = CellRange6.Empty;
        }
        else
        {
            result = cell.ToCursor(context, CellFlags.Range);
        }
        // Unwrap runs with the flag off, so any re-evaluation it performs is not treated as array
        // evaluation.
        context.InArrayEvaluation = false;
        result = Unwrap(result, context);
        context.InArrayEvaluation = previous;
        return result;
    }

    public static ICursor Unwrap(ICursor cursor, EvalContext context)
    {
        // Only a one-cell cursor can be replaced; multi-cell cursors pass through unchanged.
        if (!cursor.IsSingleCell())
        {
            return cursor;
        }
        Cell2 cell = cursor.GetValue(0, 0);
        // If the single value is not a range both by ValueType and by GetFlags in this context,
        // the old cursor gets SetFlag(true) and the value is evaluated and converted into a new
        // range cursor. A value that is a range on both counts keeps the original cursor.
        if (cell.ValueType() != CellFlags.Range || cell.GetFlags(context) != CellFlags.Range)
        {
            ((ComponentBase)cursor).SetFlag(true);
            return cell.Evaluate(context).ToCursor(context, CellFlags.Range);
        }
        return cursor;
    }

    /// <summary>
    /// Stretches a vector cursor to length cells, choosing between PaddedView and OffsetView.
    /// PaddedView is picked when 2*CellCount &lt; length, or when LastIndex &gt; 0 and 2*CellCount
    /// is below length plus the stored span LastIndex+1-FirstIndex; otherwise OffsetView. For
    /// example, 3 cells to length 10 gives 6 &lt; 10, so PaddedView. 10 cells whose stored span is
    /// 9..9, stretched to 12, gives 20 &gt;= 12 and 20 &gt;= 13, so OffsetView.
    /// </summary>
    public static ICursor WrapByLength(ICursor cursor, int length)
    {
        int doubled = cursor.CellCount() << 1;
        if (doubled < length)
        {
            return new PaddedView(cursor, length);
        }
        int last = cursor.LastIndex();
        if (last > 0 && doubled < length + ((last + 1) - cursor.FirstIndex()))
        {
            return new PaddedView(cursor, length);
        }
        return new OffsetView(cursor, length);
    }

    /// <summary>
    /// Widens a cursor to columns columns with RowSliceView or GridCursor. RowSliceView is picked
    /// when 2*ColumnCount &lt; columns, or when LastIndex &gt; 0 and RowCount*(2*ColumnCount -
    /// columns) is less than the stored span LastIndex+1-FirstIndex; otherwise GridCursor. For
    /// example, 5 rows of 2 columns widened to 3 gives 4 &gt;= 3 and 5*(4-3) = 5. A stored span of
    /// 10 then picks RowSliceView, while a span of 4 picks GridCursor.
    /// </summary>
    public static ICursor WrapByRows(ICursor cursor, int columns)
    {
        int doubled = cursor.ColumnCount() << 1;
        if (doubled < columns)
        {
            return new RowSliceView(cursor, columns);
        }
        int last = cursor.LastIndex();
        if (last > 0 && (cursor.RowCount() * (doubled - columns)) < ((last + 1) - cursor.FirstIndex()))
        {
            return new RowSliceView(cursor, columns);
        }
        return new GridCursor(cursor, columns);
    }

    /// <summary>
    /// Makes the same choice along the other axis: RowCount is measured against rows and
    /// ColumnCount is the multiplier, picking ColumnSliceView or ColumnStridedView. For example, 3
    /// rows of 4 columns stretched to 5 rows gives 6 &gt;= 5 and 4*(6-5) = 4, so a stored span
    /// above 4 picks ColumnSliceView.
    /// </summary>
    public static ICursor WrapByColumns(ICursor cursor, int rows)
    {
        int doubled = cursor.RowCount() << 1;
        if (doubled < rows)
        {
            return new ColumnSliceView(cursor, rows);
        }
        int last = cursor.LastIndex();
        if (last > 0 && (cursor.ColumnCount() * (doubled - rows)) < ((last + 1) - cursor.FirstIndex()))
        {
            return new ColumnSliceView(cursor, rows);
        }
        return new ColumnStridedView(cursor, rows);
    }

    /// <summary>
    /// Grows both dimensions at once to rows x columns. BlockSliceView is picked when 2*CellCount
    /// &lt; rows*columns, or when LastIndex &gt; 0 and 2*CellCount minus the stored span is still
    /// below rows*columns; otherwise BlockStridedView. A 2x2 grown to 3x3 gives 8 &lt; 9, so
    /// BlockSliceView. A 3x3 grown to 4x4 gives 18 &gt;= 16: a span of 9 leaves 9 &lt; 16, so
    /// BlockSliceView, while a span of 1 leaves 17, so BlockStridedView.
    /// </summary>
    public static ICursor WrapByRowsAndColumns(ICursor cursor, int rows, int columns)
    {
        int doubled = cursor.CellCount() << 1;
        int size = rows * columns;
        if (doubled < size)
        {
            return new BlockSliceView(cursor, rows, columns);
        }
        int last = cursor.LastIndex();
        if (last > 0 && (doubled - ((last + 1) - cursor.FirstIndex())) < size)
        {
            return new BlockSliceView(cursor, rows, columns);
        }
        return new BlockStridedView(cursor, rows, columns);
    }

    /// <summary>
    /// Wraps a cursor in a ViewWrapper whose helper buffers the part chosen by MergeBounds2 or
    /// MergeBounds4. When those return false, it returns an EmptyView of the cursor's shape built
    /// from MinValue and Context instead. The start offset handed to the helper depends on cursor
    /// flags. When IsEmpty holds (for the column axis) or IsReadOnly holds (for the row axis), the
    /// context's current column or row relative to the range start is added. Otherwise the offset
    /// is just minus the first bound.
    /// </summary>
    public static ICursor CreateView(ICursor cursor, EvalContext context)
    {
        int[] bounds;
        // The range is read once, so the offsets below use the range in effect on entry.
        CellRange6 range = context.Range;
        if (cursor.IsRowWise())
        {
            bounds = new int[2];
            if (cursor.MergeBounds2(context, bounds))
            {
                // Buffer length covers the inclusive bounds: bounds {2, 5} give 4 cells, and the
                // SymbolCounter is sized the same.
                Cell2[] cells = new Cell2[(bounds[1] - bounds[0]) + 1];
                // For a row vector the helper walks ColumnCount positions anchored at
                // context.Column; the column branch below passes RowCount, context.Row and true in
                // the same argument slots.
                ColumnIterator iterator = new ColumnIterator(cells, cursor, null, cursor.IsEmpty() ? ((int)((context.Column - range.StartColumn) - bounds[0])) : -bounds[0], cursor.ColumnCount(), (int)context.Column, false, cursor.IsEmpty(), new SymbolCounter(cells.Length));
                return new ViewWrapper(cursor, iterator, context);
            }
            return new EmptyView(cursor.MinValue(), cursor.Context(), 1, cursor.ColumnCount());
        }
        if (cursor.IsColumnWise())
        {
            bounds = new int[2];
            if (cursor.MergeBounds2(context, bounds))
            {
                Cell2[] cells = new Cell2[(bounds[1] - bounds[0]) + 1];
                // Column vector counterpart of the row case, with IsReadOnly and the row offset in
                // place of IsEmpty and the column offset.
                ColumnIterator iterator = new ColumnIterator(cells, cursor, null, cursor.IsReadOnly() ? ((int)((context.Row - range.StartRow) - bounds[0])) : -bounds[0], cursor.RowCount(), context.Row, true, cursor.IsReadOnly(), new SymbolCounter(cells.Length));
                return new ViewWrapper(cursor, iterator, context);
            }
            return new EmptyView(cursor.MinValue(), cursor.Context(), cursor.RowCount(), 1);
        }
        // For matrices, corners is used as {firstRow, firstColumn, lastRow, lastColumn}. corners
        // {1, 0, 3, 2} give 3 row arrays of 3 cells, and the row and column offsets follow the
        // same flag rules as the vector cases.
        int[] corners = new int[4];
        if (cursor.MergeBounds4(context, corners))
        {
            Cell2[][] cells = new Cell2[(corners[2] - corners[0]) + 1][];
            CellFactoryHelper helper = new CellFactoryHelper(cells, cursor, null, (corners[3] - corners[1]) + 1, cursor.RowCount(), cursor.ColumnCount(), cursor.IsReadOnly() ? ((int)((context.Row - range.StartRow) - corners[0])) : -corners[0], cursor.IsEmpty() ? ((int)((context.Column - range.StartColumn) - corners[1])) : -corners[1], context.Row, (int)context.Column, cursor.IsReadOnly(), cursor.IsEmpty());
            return new ViewWrapper(cursor, helper, context);
        }
        return new EmptyView(cursor.MinValue(), cursor.Context(), cursor.RowCount(), cursor.ColumnCount());
    }

    /// <summary>
    /// Pairs two operands for an element-wise ComparisonOperation or MixedPairView, stretching the
    /// smaller one with the Wrap helpers when shapes differ. It first narrows
    /// context.IntersectionMode, then dispatches on orientation: row vectors, column vectors, then
    /// matrices. Each branch that stretches also clears the matching mode bit: Columns when widths
    /// differ, Rows when heights differ. The mode is left changed on return.
    /// </summary>
    public static ICursor BroadcastPair(ICursor left, ICursor right, EvalContext context, BaseResult result)
    {
        // Implicit intersection is weakened where the operands disagree. The row test compares
        // IsReadOnly and the column test compares IsEmpty, and each applies only when the context
        // range spans more than one row or column. In Both mode, a row mismatch leaves Columns, or
        // None if the columns also mismatch, and a lone column mismatch leaves Rows. Rows or
        // Columns mode drops to None on its own mismatch.
        if (context.ImplicitIntersection)
        {
            switch (context.IntersectionMode)
            {
                case CellFlags3.Both:
                    if ((context.Range.RowCount() > 1) && (left.IsReadOnly() != right.IsReadOnly()))
                    {
                        if ((context.Range.ColumnCount() > 1) && (left.IsEmpty() != right.IsEmpty()))
                        {
                            context.IntersectionMode = CellFlags3.None;
                        }
                        else
                        {
                            context.IntersectionMode = CellFlags3.Columns;
                        }
                    }
                    else if ((context.Range.ColumnCount() > 1) && (left.IsEmpty() != right.IsEmpty()))
                    {
                        context.IntersectionMode = CellFlags3.Rows;
                    }
                    break;

                case CellFlags3.Rows:
                    if ((context.Range.RowCount() > 1) && (left.IsReadOnly() != right.IsReadOnly()))
                    {
                        context.IntersectionMode = CellFlags3.None;
                    }
                    break;

                case CellFlags3.Columns:
                    if ((context.Range.ColumnCount() > 1) && (left.IsEmpty() != right.IsEmpty()))
                    {
                        context.IntersectionMode = CellFlags3.None;
                    }
                    break;
            }
        }
        // num starts as the left column count and is reused for whichever extent is being matched
        // in each branch.
        int num = left.ColumnCount();
        if (left.IsRowWise())
        {
            if (right.IsRowWise())
            {
                // Two row vectors of equal width pair directly. Otherwise the shorter one is
                // stretched with WrapByLength to the longer width; widths 3 and 5 stretch the left
                // to 5.
                if (num == right.ColumnCount())
                {
                    return new ComparisonOperation(left, right, result, context);
                }
                context.IntersectionMode &= ~CellFlags3.Columns;
                if (num > right.ColumnCount())
                {
                    right = WrapByLength(right, num);
                }
                else
                {
                    left = WrapByLength(left, right.ColumnCount());
                }
                return new ComparisonOperation(left, right, result, context);
            }
            // A row vector against a column vector, or against a matrix of the same width, needs
            // no stretching. Both vector operands go through DescriptorBase.Get, and MixedPairView
            // receives the right's row count and num.
            if (right.IsColumnWise() || (num == right.ColumnCount()))
            {
                return new MixedPairView(((DescriptorBase)left).Get(context), ((DescriptorBase)right).Get(context), result, context, right.RowCount(), num);
            }
            // Row vector against a matrix of another width: the matrix goes to WrapByColumns with
            // num when the vector is longer, otherwise the vector is stretched to the matrix
            // width. Only the vector side goes through Get.
            context.IntersectionMode &= ~CellFlags3.Columns;
            if (num > right.ColumnCount())
            {
                right = WrapByColumns(right, num);
            }
            else
            {
                num = right.ColumnCount();
                left = WrapByLength(left, num);
            }
            return new MixedPairView(((DescriptorBase)left).Get(context), right, result, context, right.RowCount(), num);
        }
        // Mirror of the branch above with the row vector on the right; num2 carries the width and
        // the left supplies the row count.
        if (right.IsRowWise())
        {
            int num2 = right.ColumnCount();
            if (left.IsColumnWise() || (num2 == left.ColumnCount()))
            {
                return new MixedPairView(((DescriptorBase)left).Get(context), ((DescriptorBase)right).Get(context), result, context, left.RowCount(), num2);
            }
            context.IntersectionMode &= ~CellFlags3.Columns;
            if (num2 > left.ColumnCount())
            {
                left = WrapByColumns(left, num2);
            }
            else
            {
                num2 = left.ColumnCount();
                right = WrapByLength(right, num2);
            }
            return new MixedPairView(left, ((DescriptorBase)right).Get(context), result, context, left.RowCount(), num2);
        }
        // Column vectors are compared by row count: equal lengths pair directly, and unequal ones
        // clear the Rows bit and stretch the shorter with WrapByLength.
        if (left.IsColumnWise())
        {
            num = left.RowCount();
            if (right.IsColumnWise())
            {
                if (num == right.RowCount())
                {
                    return new ComparisonOperation(left, right, result, context);
                }
                context.IntersectionMode &= ~CellFlags3.Rows;
                if (num > right.RowCount())
                {
                    right = WrapByLength(right, num);
                }
                else
                {
                    num = right.RowCount();
                    left = WrapByLength(left, num);
                }
                return new ComparisonOperation(left, right, result, context);
            }
            // Column vector against a matrix: an equal row count pairs as is. Otherwise the matrix
            // goes to WrapByColumns or the vector to WrapByLength, so both reach the larger row
            // count.
            if (num == right.RowCount())
            {
                return new MixedPairView(((DescriptorBase)left).Get(context), right, result, context, num, right.ColumnCount());
            }
            context.IntersectionMode &= ~CellFlags3.Rows;
            if (num > right.RowCount())
            {
                right = WrapByColumns(right, num);
            }
            else
            {
                num = right.RowCount();
                left = WrapByLength(left, num);
            }
            return new MixedPairView(((DescriptorBase)left).Get(context), right, result, context, num, right.ColumnCount());
        }
        // Matrix on the left, column vector on the right. The right is resolved through Get before
        // its row count is read, so the comparison uses the resolved cursor.
        if (right.IsColumnWise())
        {
            right = ((DescriptorBase)right).Get(context);
            int num3 = right.RowCount();
            if (num3 == left.RowCount())
            {
                return new MixedPairView(left, right, result, context, num3, left.ColumnCount());
            }
            context.IntersectionMode &= ~CellFlags3.Rows;
            if (num3 > left.RowCount())
            {
                left = WrapByColumns(left, num3);
            }
            else
            {
                num3 = left.RowCount();
                right = WrapByLength(right, num3);
            }
            return new MixedPairView(left, right, result, context, num3, left.ColumnCount());
        }
        // Both operands are matrices: num4 holds the left row count and num the left column count.
        int num4 = left.RowCount();
        num = left.ColumnCount();
        // Same rows but different widths: the narrower side is widened with WrapByRows, so 4x2
        // against 4x5 widens the left to 5 columns.
        if (num4 == right.RowCount())
        {
            if (num == right.ColumnCount())
            {
                return new ComparisonOperation(left, right, result, context);
            }
            context.IntersectionMode &= ~CellFlags3.Columns;
            if (num > right.ColumnCount())
            {
                right = WrapByRows(right, num);
            }
            else
            {
                num = right.ColumnCount();
                left = WrapByRows(left, num);
            }
            return new ComparisonOperation(left, right, result, context);
        }
        // Same widths but different row counts: the shorter side is stretched with WrapByColumns
        // to the larger row count.
        if (num == right.ColumnCount())
        {
            context.IntersectionMode &= ~CellFlags3.Rows;
            if (num4 > right.RowCount())
            {
                right = WrapByColumns(right, num4);
            }
            else
            {
                num4 = right.RowCount();
                left = WrapByColumns(left, num4);
            }
            return new ComparisonOperation(left, right, result, context);
        }
        // Both extents differ, so implicit intersection is switched off and each dimension is
        // grown on whichever side is smaller. Left 5x4 against right 3x2 grows the right to 5x4.
        // Left 5x2 against right 3x4 widens the left to 4 columns with WrapByRows and stretches
        // the right to 5 rows with WrapByColumns.
        context.IntersectionMode = CellFlags3.None;
        if (num4 > right.RowCount())
        {
            if (num > right.ColumnCount())
            {
                right = WrapByRowsAndColumns(right, num4, num);
            }
            else
            {
                num = right.ColumnCount();
                left = WrapByRows(left, num);
                right = WrapByColumns(right, num4);
            }
            return new ComparisonOperation(left, right, result, context);
        }
        // Here the left has fewer rows, since equal row counts were handled above. Left 3x2
        // against right 5x4 grows the left to 5x4 with WrapByRowsAndColumns.
        if (num > right.ColumnCount())
        {
            num4 = right.RowCount();
            right = WrapByRows(right, num);
            left = WrapByColumns(left, num4);
        }
        else
        {
            left = WrapByRowsAndColumns(left, right.RowCount(), right.ColumnCount());
        }
        return new ComparisonOperation(left, right, result, context);
    }

    /// <summary>
    /// Pairs two operands without broadcasting, stretching or changing IntersectionMode. A side
    /// whose orientation differs from the other is flattened with Slice over all its cells: Slice
    /// gets false when paired with a row vector and true otherwise. Two matrices are both flattened
    /// with true, and matching vector orientations pass through untouched.
    /// </summary>
    public static ICursor BuildPairView(ICursor left, ICursor right, EvalContext context, BaseResult result)
    {
        if (left.IsRowWise())
        {
            if (!right.IsRowWise())
            {
                return new ComparisonOperation(left, right.Slice(0, right.CellCount(), false), result, context);
            }
            return new ComparisonOperation(left, right, result, context);
        }
        if (left.IsColumnWise())
        {
            if (right.IsColumnWise())
            {
                return new ComparisonOperation(left, right, result, context);
            }
            return new ComparisonOperation(left, right.Slice(0, right.CellCount(), true), result, context);
        }
        if (right.IsRowWise())
        {
            return new ComparisonOperation(left.Slice(0, left.CellCount(), false), right, result, context);
        }
        if (right.IsColumnWise())
        {
            return new ComparisonOperation(left.Slice(0, left.CellCount(), true), right, result, context);
        }
        return new ComparisonOperation(left.Slice(0, left.CellCount(), true), right.Slice(0, right.CellCount(), true), result, context);
    }

    /// <summary>
    /// Copies a cursor into values by display value, visiting only the cells the cursor yields and
    /// filling skipped indices with the display value of MinValue. startIndex is the next index
    /// expected. The filler is computed once, at the first gap or after the loop. With nullAsZero,
    /// a null display value, whether from a cell or the filler, becomes 0, and a null filler leaves
    /// gaps unwritten. For example, length 5 with stored indices 1 and 3 gives filler, v1, filler,
    /// v3, filler.
    /// </summary>
    public static void FillObjectArray(ICursor cursor, object[] values, EvalContext context, bool nullAsZero)
    {
        int startIndex = 0;
        bool first = true;
        object filler = null;
        cursor.Reset();
        while (cursor.MoveNext())
        {
            int index = cursor.CurrentIndex();
            // A gap before index: fill it and move startIndex past the current cell.
            if (startIndex < index)
            {
                if (first)
                {
                    first = false;
                    filler = cursor.MinValue().ToDisplay(context);
                    if (nullAsZero && (filler == null))
                    {
                        filler = 0;
                    }
                }
                // The cell lies past the end of values, so only the remaining tail is filled and
                // the copy ends.
                if (index >= values.Length)
                {
                    if (filler != null)
                    {
                        ArrayHelper.Fill(values, startIndex, values.Length, filler);
                    }
                    return;
                }
                if (filler != null)
                {
                    ArrayHelper.Fill(values, startIndex, index, filler);
                }
                startIndex = index + 1;
            }
            else
            {
                // No gap, so the cell is at the next expected index.
                startIndex++;
            }
            if (nullAsZero)
            {
                object value = cursor.Current().ToDisplay(context);
                if (value == null)
                {
                    values[index] = 0;
                }
                else
                {
                    values[index] = value;
                }
            }
            else
            {
                values[index] = cursor.Current().ToDisplay(context);
            }
            // This exit keeps startIndex below values.Length at the top of each pass, so an index
            // equal to startIndex always lies inside values.
            if (startIndex >= values.Length)
            {
                return;
            }
        }
        // Tail after the last yielded cell; the filler is computed here when the loop met no gap.
        if (startIndex < values.Length)
        {
            if (first)
            {
                filler = cursor.MinValue().ToDisplay(context);
                if (nullAsZero && (filler == null))
                {
                    filler = 0;
                }
            }
            if (filler != null)
            {
                ArrayHelper.Fill(values, startIndex, values.Length, filler);
            }
        }
    }

    /// <summary>
    /// Evaluates a cell into a range cursor under a reentrancy guard. A call made while
    /// InSingleEvaluation is set converts directly and leaves the range alone. On the outer call,
    /// an empty or one-cell range is replaced for the duration of ToCursor by a block from the
    /// current cell to Row+2 and Column+2.
    /// </summary>
    public static ICursor EvaluateOnce(Cell2 cell, EvalContext context)
    {
        if (context.InSingleEvaluation)
        {
            return cell.ToCursor(context, CellFlags.Range);
        }
        context.InSingleEvaluation = true;
        CellRange6 range = context.Range;
        if (range.IsEmpty() || range.IsSingleCell())
        {
            context.Range = CellRange6.FromBounds(context.Row, (int)context.Column, context.Row + 2, (int)context.Column + 2);
        }
        ICursor result = cell.ToCursor(context, CellFlags.Range);
        // The flag is cleared to false, which is its entry value on this path since the guard
        // returned otherwise; the caller's range is then put back.
        context.InSingleEvaluation = false;
        context.Range = range;
        return result;
    }

    /// <summary>
    /// With int.MaxValue limits, Math.Min keeps the cursor's own row and column counts.
    /// </summary>
    public static object[][] ToJaggedArray(ICursor cursor, EvalContext context, bool nullAsZero)
    {
        return ToJaggedArrayRange(cursor, context, nullAsZero, int.MaxValue, int.MaxValue);
    }

    /// <summary>
    /// Builds an array of rows of display values; maxRows and maxColumns cap the output, and a
    /// value of 0 or less means no cap. Row vectors become one row through FillObjectArray, and
    /// column vectors become one-element rows. Matrices are rebuilt row by row from the cells the
    /// cursor yields. Every skipped position takes the display value of MinValue, or 0 instead of
    /// null under nullAsZero.
    /// </summary>
    public static object[][] ToJaggedArrayRange(ICursor cursor, EvalContext context, bool nullAsZero, int maxRows, int maxColumns)
    {
        if (cursor.IsRowWise())
        {
            object[] row = new object[maxColumns <= 0 ? cursor.ColumnCount() : Math.Min(maxColumns, cursor.ColumnCount())];
            FillObjectArray(cursor, row, context, nullAsZero);
            return new object[][] { row };
        }
        object[][] rows = new object[maxRows <= 0 ? cursor.RowCount() : Math.Min(maxRows, cursor.RowCount())][];
        // Column vector: index is the next row expected. Skipped rows all receive the fillerRow
        // array, built once from MinValue, while each yielded cell gets its own one-element row.
        // The loop returns as soon as index reaches rows.Length.
        if (cursor.IsColumnWise())
        {
            int index = 0;
            bool first = true;
            object[] fillerRow = null;
            cursor.Reset();
            while (cursor.MoveNext())
            {
                int current = cursor.CurrentIndex();
                if (index < current)
                {
                    if (first)
                    {
                        first = false;
                        object value = cursor.MinValue().ToDisplay(context);
                        if (nullAsZero && (value == null))
                        {
                            value = 0;
                        }
                        fillerRow = new object[] { value };
                    }
                    // A yielded row past the output length: fill the rest and stop.
                    if (current >= rows.Length)
                    {
                        ArrayHelper.Fill(rows, index, rows.Length, fillerRow);
                        return rows;
                    }
                    ArrayHelper.Fill(rows, index, current, fillerRow);
                    index = current + 1;
                }
                else
                {
                    index++;
                }
                // Yielded values are stored as ToDisplay returns them; in this branch nullAsZero
                // affects only fillerRow.
                rows[current] = new object[] { cursor.Current().ToDisplay(context) };
                if (index == rows.Length)
                {
                    return rows;
                }
            }
            if (index < rows.Length)
            {
                if (first)
                {
                    object value = cursor.MinValue().ToDisplay(context);
                    if (nullAsZero && (value == null))
                    {
                        value = 0;
                    }
                    fillerRow = new object[] { value };
                }
                ArrayHelper.Fill(rows, index, rows.Length, fillerRow);
            }
            return rows;
        }
        // Matrix: length is the output width, cut to maxColumns when that is smaller than the
        // cursor's width. limited marks that cells in columns at or past length must be skipped.
        int length = cursor.ColumnCount();
        bool limited;
        if ((maxColumns > 0) && (maxColumns < length))
        {
            limited = true;
            length = maxColumns;
        }
        else
        {
            limited = false;
        }
        // rowIndex is the first row not yet completed and startIndex the next column expected in
        // currentRow. blankRow is built once and reused for every wholly skipped row. repeat lets
        // the loop run again on the cursor's current position without calling MoveNext.
        int rowIndex = 0;
        int startIndex = 0;
        bool first2 = true;
        object filler = null;
        object[] blankRow = null;
        object[] currentRow = null;
        cursor.Reset();
        bool repeat = false;
        // For a 3x2 cursor yielding (0,1)=a and (2,0)=b with filler f: (0,1) fills column 0 and
        // completes row 0, and (2,0) places blankRow at row 1 and starts row 2. The tail then
        // fills row 2 column 1, giving [f,a], [f,f], [b,f].
        while (repeat || cursor.MoveNext())
        {
            repeat = false;
            int row = cursor.CurrentRow();
            int column = cursor.CurrentColumn();
            // The cell is in a later row than rowIndex: finish the open row with the filler, fill
            // whole rows in between with blankRow, then start the cell's row.
            if (rowIndex < row)
            {
                if (first2)
                {
                    first2 = false;
                    filler = cursor.MinValue().ToDisplay(context);
                    if (nullAsZero && (filler == null))
                    {
                        filler = 0;
                    }
                }
                // startIndex > 0 means currentRow was partly written and still needs its tail.
                if (startIndex > 0)
                {
                    if (filler != null)
                    {
                        ArrayHelper.Fill(currentRow, startIndex, length, filler);
                    }
                    rowIndex++;
                }
                if (rowIndex < row)
                {
                    if (blankRow == null)
                    {
                        blankRow = new object[length];
                        if (filler != null)
                        {
                            ArrayHelper.Fill(blankRow, 0, length, filler);
                        }
                    }
                    // The cell's row is beyond the output rows, so the remaining rows get blankRow
                    // and the array is complete.
                    if (row >= rows.Length)
                    {
                        ArrayHelper.Fill(rows, rowIndex, rows.Length, blankRow);
                        return rows;
                    }
                    ArrayHelper.Fill(rows, rowIndex, row, blankRow);
                    rowIndex = row;
                }
                currentRow = new object[length];
                rows[row] = currentRow;
                // Under a column cap the cell may fall past the last kept column. The new row is
                // then all filler and rowIndex moves on. The loop stops when Contains(rowIndex, 0)
                // is false; otherwise it runs again on the cursor's position without MoveNext.
                if (limited && (column >= length))
                {
                    if (filler != null)
                    {
                        ArrayHelper.Fill(currentRow, 0, length, filler);
                    }
                    rowIndex++;
                    startIndex = 0;
                    if (!cursor.Contains(rowIndex, 0))
                    {
                        break;
                    }
                    repeat = true;
                    continue;
                }
                // Columns before the first yielded one in this row take the filler.
                if ((column > 0) && (filler != null))
                {
                    ArrayHelper.Fill(currentRow, 0, column, filler);
                }
                startIndex = column + 1;
            }
            else if (startIndex < column)
            {
                // Same row with a gap before the cell: the row array is created only if this is
                // the row's first write, then the gap is filled.
                if (first2)
                {
                    first2 = false;
                    filler = cursor.MinValue().ToDisplay(context);
                    if (nullAsZero && (filler == null))
                    {
                        filler = 0;
                    }
                }
                if (startIndex == 0)
                {
                    currentRow = new object[length];
                    rows[row] = currentRow;
                }
                if (limited && (column >= length))
                {
                    if (filler != null)
                    {
                        ArrayHelper.Fill(currentRow, startIndex, length, filler);
                    }
                    rowIndex++;
                    startIndex = 0;
                    if (!cursor.Contains(rowIndex, 0))
                    {
                        break;
                    }
                    repeat = true;
                    continue;
                }
                if (filler != null)
                {
                    ArrayHelper.Fill(currentRow, startIndex, column, filler);
                }
                startIndex = column + 1;
            }
            else if (column == 0)
            {
                // First column of a row with no gap before it.
                currentRow = new object[length];
                rows[row] = currentRow;
                startIndex = 1;
            }
            else
            {
                // The cell sits at the next expected column.
                startIndex++;
            }
            // Values are written at their own column, so currentRow must already exist for this
            // row at this point.
            if (nullAsZero)
            {
                object value = cursor.Current().ToDisplay(context);
                if (value == null)
                {
                    currentRow[column] = 0;
                }
                else
                {
                    currentRow[column] = value;
                }
            }
            else
            {
                currentRow[column] = cursor.Current().ToDisplay(context);
            }
            // A full row closes. Under a column cap, reading continues at the start of the next
            // row only if Contains(rowIndex, 0) is true; otherwise the loop ends.
            if (startIndex >= length)
            {
                rowIndex++;
                startIndex = 0;
                if (limited)
                {
                    if (!cursor.Contains(rowIndex, 0))
                    {
                        break;
                    }
                    repeat = true;
                }
            }
        }
        // After the loop: finish a partly written row with the filler, then fill every remaining
        // row with blankRow.
        if (rowIndex < rows.Length)
        {
            if (first2)
            {
                filler = cursor.MinValue().ToDisplay(context);
                if (nullAsZero && (filler == null))
                {
                    filler = 0;
                }
            }
            if (startIndex > 0)
            {
                if (filler != null)
                {
                    ArrayHelper.Fill(currentRow, startIndex, length, filler);
                }
                rowIndex++;
            }
            if (rowIndex < rows.Length)
            {
                if (blankRow == null)
                {
                    blankRow = new object[length];
                    if (filler != null)
                    {
                        ArrayHelper.Fill(blankRow, 0, length, filler);
                    }
                }
                ArrayHelper.Fill(rows, rowIndex, rows.Length, blankRow);
            }
        }
        return rows;
    }

    /// <summary>
    /// Searches a cursor with an ICursorOps and returns the first result that is a fault or a true
    /// BoolValue. It returns null when nothing matches, or ErrorValue.Interrupted when the progress
    /// check fires: ValidateAt(3) before a scan and ValidateAt(150) for each cell. Non-null,
    /// non-fault results of ops.Find are cast to BoolValue. One-cell cursors, some filtered cursors
    /// and cursors whose first defined cell passes ops.Peek are scanned directly; all others go to
    /// FindElementInRange with gap accounting.
    /// </summary>
    public static Cell2 FindElement(ICursor cursor, ICursorOps ops, EvalContext context, bool exact, bool reset)
    {
        if (cursor.IsSingleCell())
        {
            return ops.Find(cursor.GetValue(0, 0), context, exact);
        }
        if (cursor.IsFiltered())
        {
            // A negative FirstRow is handled by a single FindFrom on MinValue covering all
            // CellCount cells.
            int firstRow = cursor.FirstRow();
            if (firstRow < 0)
            {
                return ops.FindFrom(cursor.MinValue(), context, exact, cursor.CellCount());
            }
            // When the stored bounds leave some row or column of the cursor uncovered and ops.Peek
            // accepts MinValue, only the cells MoveNext yields are tested.
            if (((firstRow > 0) || (cursor.FirstColumn() > 0) || (cursor.LastRow() < (cursor.RowCount() - 1)) || (cursor.LastColumn() < (cursor.ColumnCount() - 1))) && ops.Peek(cursor.MinValue(), exact))
            {
                // reset rewinds the cursor first; without it, the scan continues from the cursor's
                // present position.
                if (reset)
                {
                    cursor.Reset();
                }
                ProcessStep step = context.Workbook.Calculation.Progress;
                if (step.ValidateAt(3))
                {
                    return ErrorValue.Interrupted;
                }
                while (cursor.MoveNext())
                {
                    if (step.ValidateAt(150))
                    {
                        return ErrorValue.Interrupted;
                    }
                    Cell2 found = ops.Find(cursor.Current(), context, exact);
                    if ((found != null) && (found.IsFault() || ((BoolValue)found).IsTrue()))
                    {
                        return found;
                    }
                }
                return null;
            }
        }
        // A null first defined cell, or one CheckEmpty reports as empty, goes straight to the
        // range search.
        Cell2 cell = cursor.FirstDefined();
        if ((cell != null) && !cell.CheckEmpty(context, false))
        {
            ProcessStep progress = context.Workbook.Calculation.Progress;
            if (progress.ValidateAt(3))
            {
                return ErrorValue.Interrupted;
            }
            // Peek is asked about the dereferenced first cell. When it accepts, yielded cells are
            // scanned without gap accounting.
            cell = cell.Dereference(context);
            if (ops.Peek(cell, exact))
            {
                if (reset)
                {
                    cursor.Reset();
                }
                while (cursor.MoveNext())
                {
                    if (progress.ValidateAt(150))
                    {
                        return ErrorValue.Interrupted;
                    }
                    cell = ops.Find(cursor.Current(), context, exact);
                    if ((cell != null) && (cell.IsFault() || ((BoolValue)cell).IsTrue()))
                    {
                        return cell;
                    }
                }
                return null;
            }
        }
        // Fallback: full scan with skipped runs tested through FindFrom.
        return FindElementInRange(cursor, ops, context, exact, reset, true);
    }

    /// <summary>
    /// Scans like FindElement but also accounts for the positions MoveNext skips: each run of
    /// skipped cells is tested once through ops.FindFrom on MinValue with the run length. position,
    /// or row and column for matrices, is the next position expected. Once FindFrom returns a
    /// non-null result that is neither a fault nor true, skipGaps is turned off and only yielded
    /// cells are tested from then on.
    /// </summary>
    public static Cell2 FindElementInRange(ICursor cursor, ICursorOps ops, EvalContext context, bool exact, bool reset, bool skipGaps)
    {
        Cell2 found;
        ProcessStep step = context.Workbook.Calculation.Progress;
        if (step.ValidateAt(3))
        {
            return ErrorValue.Interrupted;
        }
        if (cursor.IsRowWise() || cursor.IsColumnWise())
        {
            int position;
            // Start position: reset rewinds to 0. Without reset and with skipGaps, the scan
            // continues after the cursor's current cell; otherwise position is 0 but the cursor is
            // not rewound.
            if (reset)
            {
                cursor.Reset();
                position = 0;
            }
            else if (skipGaps)
            {
                position = cursor.CurrentIndex() + 1;
            }
            else
            {
                position = 0;
            }
            while (cursor.MoveNext())
            {
                if (step.ValidateAt(150))
                {
                    return ErrorValue.Interrupted;
                }
                if (skipGaps)
                {
                    int index = cursor.CurrentIndex();
                    // Gap before index: with position 2 and index 5, FindFrom covers the 3 skipped
                    // cells, and a null result moves position past the current cell.
                    if (index > position)
                    {
                        found = ops.FindFrom(cursor.MinValue(), context, exact, index - position);
                        if (found == null)
                        {
                            position = index + 1;
                        }
                        else
                        {
                            if (found.IsFault() || ((BoolValue)found).IsTrue())
                            {
                                return found;
                            }
                            skipGaps = false;
                        }
                    }
                    else
                    {
                        position++;
                    }
                }
                found = ops.Find(cursor.Current(), context, exact);
                if ((found != null) && (found.IsFault() || ((BoolValue)found).IsTrue()))
                {
                    return found;
                }
            }
            // Trailing gap after the last yielded cell, counted up to CellCount.
            if (skipGaps)
            {
                int count = cursor.CellCount();
                if (position < count)
                {
                    return ops.FindFrom(cursor.MinValue(), context, exact, count - position);
                }
            }
        }
        else
        {
            // Matrix layout: the expected position is (row, column) in row-major order, wrapping
            // to the next row after the last column.
            int columns = cursor.ColumnCount();
            int row;
            int column;
            if (reset)
            {
                cursor.Reset();
                row = 0;
                column = 0;
            }
            else if (skipGaps)
            {
                column = cursor.CurrentColumn() + 1;
                if (column == columns)
                {
                    column = 0;
                    row = cursor.CurrentRow() + 1;
                }
                else
                {
                    row = cursor.CurrentRow();
                }
            }
            else
            {
                row = 0;
                column = 0;
            }
            while (cursor.MoveNext())
            {
                if (step.ValidateAt(150))
                {
                    return ErrorValue.Interrupted;
                }
                if (skipGaps)
                {
                    int currentRow = cursor.CurrentRow();
                    int currentColumn = cursor.CurrentColumn();
                    // Gap length in row-major order: with 4 columns, expected (1,2) and current
                    // (2,1) give (2-1)*4 + (1-2) = 3 cells.
                    if ((currentRow != row) || (currentColumn != column))
                    {
                        found = ops.FindFrom(cursor.MinValue(), context, exact, ((currentRow - row) * columns) + (currentColumn - column));
                        if (found == null)
                        {
                            column = currentColumn + 1;
                            if (column == columns)
                            {
                                row = currentRow + 1;
                                column = 0;
                            }
                            else
                            {
                                row = currentRow;
                            }
                        }
                        else
                        {
                            if (found.IsFault() || ((BoolValue)found).IsTrue())
                            {
                                return found;
                            }
                            skipGaps = false;
                        }
                    }
                    else
                    {
                        column++;
                        if (column == columns)
                        {
                            row++;
                            column = 0;
                        }
                    }
                }
                found = ops.Find(cursor.Current(), context, exact);
                if ((found != null) && (found.IsFault() || ((BoolValue)found).IsTrue()))
                {
                    return found;
                }
            }
            // Trailing gap from (row, column) to the end is (rowCount-row)*columns - column cells,
            // so 3 rows of 4 with expected (2,1) leave 3.
            if (skipGaps)
            {
                int rowCount = cursor.RowCount();
                if (row != rowCount)
                {
                    return ops.FindFrom(cursor.MinValue(), context, exact, ((rowCount - row) * columns) - column);
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a vector view of length cells where the positions in indices[start..start+count) hold
    /// value and all others hold fill, choosing the form by count. Zero, one or all positions give
    /// EmptyView or ScalarView, and fewer than 10 use ArrayIndexView. Larger sets are run-length
    /// encoded for SparseIndexView, unless they split into count/4 runs or more, in which case
    /// ArrayIndexView is used. vertical selects a length x 1 shape instead of 1 x length.
    /// </summary>
    internal static ICursor CreateIndexedView(int[] indices, Cell2 value, Cell2 fill, ValueKind4 kind, int start, int count, int offset, int length, bool vertical)
    {
        if (count == 0)
        {
            if (vertical)
            {
                return new EmptyView(fill, kind, length, 1);
            }
            return new EmptyView(fill, kind, 1, length);
        }
        if (count == 1)
        {
            if (vertical)
            {
                // The single position is shifted by offset before it reaches ScalarView.
                return new ScalarView(value, fill, kind, length, 1, indices[start] - offset, 0, 0, 0, false, false, false);
            }
            return new ScalarView(value, fill, kind, 1, length, indices[start] - offset, 0, 0, 0, false, false, false);
        }
        // Every position is selected, so the whole vector is value.
        if (count == length)
        {
            if (vertical)
            {
                return new EmptyView(value, kind, length, 1);
            }
            return new EmptyView(value, kind, 1, length);
        }
        if (count < 10)
        {
            // When indices is longer, its first count entries are copied so the view sees exactly
            // count indices.
            if (count < indices.Length)
            {
                int[] destinationArray = new int[count];
                Array.Copy(indices, 0, destinationArray, 0, count);
                indices = destinationArray;
            }
            return new ArrayIndexView(fill, value, kind, indices, vertical, offset, length, -1, false);
        }
        // Run encoding: starts holds each run's first index and ends one past its last, with room
        // for count/4 runs. count 12 over 0..5 and 10..15 gives starts {0,10} and ends {6,16}.
        int[] starts = new int[count >> 2];
        int[] ends = new int[starts.Length];
        int next = indices[start];
        int run = 0;
        starts[0] = next;
        next++;
        int end = start + count;
        start++;
        for (; start < end; start++)
        {
            // A run grows only while indices rise by exactly 1.
            if (indices[start] == next)
            {
                next++;
            }
            else
            {
                ends[run] = next;
                run++;
                // Out of room for runs: fall back to the plain index list.
                if (run < starts.Length)
                {
                    next = indices[start];
                    starts[run] = next;
                    next++;
                }
                else
                {
                    if (count < indices.Length)
                    {
                        int[] trimmed = new int[count];
                        Array.Copy(indices, 0, trimmed, 0, count);
                        indices = trimmed;
                    }
                    return new ArrayIndexView(fill, value, kind, indices, vertical, offset, length, -1, false);
                }
            }
        }
        // Close the last run and trim both arrays to the runs used.
        ends[run] = next;
        run++;
        if (run < starts.Length)
        {
            int[] destinationArray = new int[run];
            Array.Copy(starts, 0, destinationArray, 0, run);
            starts = destinationArray;
            destinationArray = new int[run];
            Array.Copy(ends, 0, destinationArray, 0, run);
            ends = destinationArray;
        }
        return new SparseIndexView(fill, value, kind, starts, ends, offset, length, vertical, -1, false);
    }

    /// <summary>
    /// Builds a vector view marking the positions in cells[start..end) that hold the very object
    /// value (ReferenceEquals), with fill elsewhere. limit 0 gives an all-fill view and 1 looks for
    /// a single match. A negative limit caps runs at count/4, and a positive one at the smaller of
    /// limit and count/4. position and track go to the ScalarView and IndexRunView results, while
    /// SparseIndexView gets position only when track is set.
    /// </summary>
    internal static ICursor CreateSelectedView(Cell2[] cells, Cell2 value, Cell2 fill, ValueKind4 kind, int limit, int start, int end, int offset, int length, bool vertical, int position, bool track)
    {
        int count = end - start;
        // A one-cell span becomes a ScalarView at start-offset without comparing the cell to
        // value.
        if (count == 1)
        {
            if (vertical)
            {
                return new ScalarView(value, fill, kind, length, 1, start - offset, 0, position, 0, track, false, false);
            }
            return new ScalarView(value, fill, kind, 1, length, 0, start - offset, 0, position, false, track, false);
        }
        if (limit == 0)
        {
            if (vertical)
            {
                return new EmptyView(fill, kind, length, 1);
            }
            return new EmptyView(fill, kind, 1, length);
        }
        // With limit 1, the first match becomes a ScalarView. With no match, start reaches end,
        // and the count == 0 check below returns the all-fill view.
        if (limit == 1)
        {
            for (; start < end; start++)
            {
                if (ReferenceEquals(cells[start], value))
                {
                    if (vertical)
                    {
                        return new ScalarView(value, fill, kind, length, 1, start - offset, 0, position, 0, track, false, false);
                    }
                    return new ScalarView(value, fill, kind, 1, length, 0, start - offset, 0, position, false, track, false);
                }
            }
        }
        // Run capacity: for 20 cells, a negative limit allows 5 runs and limit 3 allows 3.
        int[] starts = new int[(limit < 0) ? (count >> 2) : Math.Min(limit, count >> 2)];
        int[] ends = new int[starts.Length];
        count = 0;
        int runs = 0;
        bool inRun = false;
        // count tallies matches, and each run is [starts, ends). Meeting a new run with no room
        // left breaks with start on that match, which is already counted.
        for (; start < end; start++)
        {
            if (ReferenceEquals(cells[start], value))
            {
                count++;
                if (!inRun)
                {
                    if (runs == starts.Length)
                    {
                        break;
                    }
                    inRun = true;
                    starts[runs] = start;
                }
            }
            else if (inRun)
            {
                ends[runs] = start;
                inRun = false;
                runs++;
            }
        }
        // A run still open at the end closes at end.
        if (inRun)
        {
            ends[runs] = end;
            runs++;
        }
        else if (start < end)
        {
            // The scan stopped early. The recorded runs, the match at start and every later match
            // are listed one by one for an IndexRunView, and the list is trimmed to the entries
            // written.
            int[] positions = new int[(limit < 0) ? ((count + end) - start) : limit];
            int written = 0;
            for (int i = 0; i < starts.Length; i++)
            {
                int index = starts[i];
                positions[written++] = index;
                index++;
                int runEnd = ends[i];
                while (index < runEnd)
                {
                    positions[written++] = index++;
                }
            }
            positions[written++] = start;
            start++;
            while (start < end)
            {
                if (ReferenceEquals(cells[start], value))
                {
                    positions[written++] = start;
                }
                start++;
            }
            if (written < positions.Length)
            {
                int[] destinationArray = new int[written];
                Array.Copy(positions, 0, destinationArray, 0, written);
                positions = destinationArray;
            }
            return new IndexRunView(fill, value, kind, positions, offset, length, vertical, position, track, false);
        }
        // Runs averaging more than 4 matches keep the run form. 10 matches in one run give
        // SparseIndexView, while matches at 0, 2 and 4 (3 matches, 3 runs) are expanded to {0, 2,
        // 4} for IndexRunView.
        if (count > (runs << 2))
        {
            if (runs < starts.Length)
            {
                int[] destinationArray = new int[runs];
                Array.Copy(starts, 0, destinationArray, 0, runs);
                starts = destinationArray;
                destinationArray = new int[runs];
                Array.Copy(ends, 0, destinationArray, 0, runs);
                ends = destinationArray;
            }
            return new SparseIndexView(fill, value, kind, starts, ends, offset, length, vertical, track ? position : -1, false);
        }
        if (count == 0)
        {
            if (vertical)
            {
                return new EmptyView(fill, kind, length, 1);
            }
            return new EmptyView(fill, kind, 1, length);
        }
        if (count == 1)
        {
            if (vertical)
            {
                return new ScalarView(value, fill, kind, length, 1, starts[0] - offset, 0, position, 0, track, false, false);
            }
            return new ScalarView(value, fill, kind, 1, length, 0, starts[0] - offset, 0, position, false, track, false);
        }
        // Expand the runs into an explicit ascending list of matching positions.
        int[] all = new int[count];
        int filled = 0;
        for (int i = 0; i < runs; i++)
        {
            int index = starts[i];
            all[filled++] = index;
            index++;
            int runEnd = ends[i];
            while (index < runEnd)
            {
                all[filled++] = index++;
            }
        }
        return new IndexRunView(fill, value, kind, all, offset, length, vertical, position, track, false);
    }

    /// <summary>
    /// Computes a multi-key sort permutation from key areas or cursors and returns it, or null when
    /// it is the identity. Keys are applied in order. ranges holds (from, count) pairs of
    /// still-tied entries in order; each key re-sorts only those ranges and queues the ties it
    /// leaves in next. The loop stops when nothing stays tied. Below 128 entries, the work goes to
    /// ComputeMergedIndices.
    /// </summary>
    public static int[] ComputeDiffRanges(AreaToken[] areas, ICursor[] cursors, EvalContext context, BitArrayBase descending, bool strict, bool stable)
    {
        // Length comes from the first area when one is present, else from the first cursor's cell
        // count.
        int length = (areas != null) && (areas[0] != null) ? areas[0].GetRange().GetLength() : cursors[0].CellCount();
        if (length < 128)
        {
            if (areas != null)
            {
                // For the small path, every area without a cursor gets one built from a
                // ReferenceOperand2.
                if (cursors == null)
                {
                    cursors = new ICursor[areas.Length];
                }
                for (int i = 0; i < areas.Length; i++)
                {
                    if (cursors[i] == null)
                    {
                        cursors[i] = new ReferenceOperand2(CellFlags.Reference, areas[i]).ToCursor(context, CellFlags.Range);
                    }
                }
            }
            return ComputeMergedIndices(cursors, context, descending, strict, stable, null);
        }
        // Flags for ArrayFetcher.SortIndices: 2 always, plus 1 when not stable and 8 when not
        // strict. Stable and strict give 2; neither gives 11.
        int flags = 2;
        if (!stable)
        {
            flags |= 1;
        }
        if (!strict)
        {
            flags |= 8;
        }
        // order starts as all zeros. Since length is at least 128, the first key's only range
        // covers all entries with count above 64, and each branch handling such a whole range
        // passes order itself to the sorter as the destination.
        int[] order = new int[length];
        int[] ranges = new int[] { 0, length };
        int keys = (areas != null) ? areas.Length : cursors.Length;
        for (int key = 0; key < keys; key++)
        {
            IntList next = new IntList(16);
            bool desc = (descending != null) && descending[key];
            AreaToken area = null;
            bool partial = false;
            ICursor source;
            // A key is a cursor or, when no cursor is given for it, an area. partial marks an area
            // that is a single row or column, which can be cut down to a range's span.
            if (cursors == null)
            {
                source = null;
                area = areas[key];
                if (area.IsRowVector() || area.IsColumnVector())
                {
                    partial = true;
                }
            }
            else
            {
                source = cursors[key];
                if (source == null)
                {
                    area = areas[key];
                    if (area.IsRowVector() || area.IsColumnVector())
                    {
                        partial = true;
                    }
                }
            }
            for (int i = 0; i < ranges.Length; i += 2)
            {
                int from = ranges[i];
                int count = ranges[i + 1];
                // last is the entry at the end of the range. A range counts as contiguous when
                // order[from] + count - 1 equals it, so a slice suffices; otherwise a MaskedView
                // picks entries through order.
                int last = order[(from + count) - 1];
                ICursor view = null;
                if (partial || (source == null))
                {
                    AreaToken target;
                    // A single-row or single-column area is narrowed to the cells from order[from]
                    // to last along its length.
                    if (partial && ((from != 0) || (count != order.Length)))
                    {
                        if (area.IsColumnVector())
                        {
                            target = area.CreateArea(area.RowStart() + order[from], area.ColumnStart(), area.RowStart() + last, area.ColumnEnd());
                        }
                        else
                        {
                            target = area.CreateArea(area.RowStart(), area.ColumnStart() + order[from], area.RowEnd(), area.ColumnStart() + last);
                        }
                    }
                    else
                    {
                        target = area;
                    }
                    if (count > 64)
                    {
                        // Whole-range sort: a null result from SortIndices ends the key with no
                        // ties recorded; otherwise its tie ranges become next.
                        if ((from == 0) && (count == order.Length))
                        {
                            int[] sorted = ArrayFetcher.SortIndices(context, target, order, flags, desc);
                            if (sorted == null)
                            {
                                break;
                            }
                            next = new IntList(sorted, sorted.Length);
                            break;
                        }
                        if ((order[from] + count) - 1 == last)
                        {
                            // Contiguous part of a vector area: the narrowed area is sorted into
                            // local positions, which are mapped back through order (k becomes
                            // order[from + local[k]]). They are copied in only when not the
                            // identity, and tie ranges are shifted by from.
                            if (partial)
                            {
                                int[] local = new int[count];
                                int[] groups = ArrayFetcher.SortIndices(context, target, local, flags, desc);
                                bool identity = true;
                                for (int k = count - 1; k > -1; k--)
                                {
                                    if (identity && (local[k] != k))
                                    {
                                        identity = false;
                                    }
                                    local[k] = order[from + local[k]];
                                }
                                if (!identity)
                                {
                                    Array.Copy(local, 0, order, from, count);
                                }
                                if (groups == null)
                                {
                                    continue;
                                }
                                for (int k = 0; k < groups.Length; k += 2)
                                {
                                    next.Add(groups[k] + from);
                                    next.Add(groups[k + 1]);
                                }
                                continue;
                            }
                            view = SpanCursor.ResolveRange(context, target, false).SliceWithRange(order[from], count, true, ValueKind4.Reference);
                        }
                        else
                        {
                            // Non-contiguous range: MaskedView shifts by -order[from] for a
                            // narrowed vector area and by 0 otherwise.
                            view = new MaskedView(SpanCursor.ResolveRange(context, target, false), order, from, count, partial ? -order[from] : 0, false, area.IsColumnVector());
                        }
                    }
                    else
                    {
                        // Ranges of 64 or fewer are resolved here for the per-item comparison
                        // below.
                        view = SpanCursor.ResolveRange(context, target, false);
                        if ((from != 0) || (count != order.Length))
                        {
                            if ((order[from] + count) - 1 != last)
                            {
                                view = new MaskedView(view, order, from, count, partial ? -order[from] : 0, false, view.IsColumnWise());
                            }
                            else if (!partial)
                            {
                                view = view.Slice(order[from], count, view.IsColumnWise());
                            }
                        }
                    }
                }
                else if ((from == 0) && (count == order.Length))
                {
                    // Cursor keys use the whole cursor, a slice or a masked view, by the same
                    // contiguity test.
                    view = source;
                }
                else if ((order[from] + count) - 1 == last)
                {
                    view = source.Slice(order[from], count, true);
                }
                else
                {
                    view = new MaskedView(source, order, from, count, 0, false, true);
                }
                // Large ranges are sorted with ColumnEncoder over the whole view; the whole-range
                // case writes into order directly and ends the key.
                if (count > 64)
                {
                    if ((from == 0) && (count == order.Length))
                    {
                        int[] sorted = ColumnEncoder.Encode(view, context, 0, 0, CellRange6.FromBounds(0, 0, view.RowCount() - 1, view.ColumnCount() - 1), !stable, !strict).ComputeOrder(context, 0, 0, view.RowCount(), view.ColumnCount(), order, desc);
                        if (sorted == null)
                        {
                            break;
                        }
                        next = new IntList(sorted, sorted.Length);
                        break;
                    }
                    // A partial range is sorted into destination, remapped through order as above,
                    // and its tie ranges are queued with from added.
                    int[] destination = new int[count];
                    int[] groupRanges = ColumnEncoder.Encode(view, context, 0, 0, CellRange6.FromBounds(0, 0, view.RowCount() - 1, view.ColumnCount() - 1), !stable, !strict).ComputeOrder(context, 0, 0, view.RowCount(), view.ColumnCount(), destination, desc);
                    ((ComponentBase)view).SetFlag(true);
                    bool unchanged = true;
                    for (int k = count - 1; k > -1; k--)
                    {
                        if (unchanged && (destination[k] != k))
                        {
                            unchanged = false;
                        }
                        destination[k] = order[from + destination[k]];
                    }
                    if (!unchanged)
                    {
                        Array.Copy(destination, 0, order, from, count);
                    }
                    if (groupRanges != null)
                    {
                        for (int k = 0; k < groupRanges.Length; k += 2)
                        {
                            next.Add(groupRanges[k] + from);
                            next.Add(groupRanges[k + 1]);
                        }
                    }
                }
                else if (view.LastIndex() < 0)
                {
                    // The view has no stored cells, so the range is queued again unchanged for the
                    // next key.
                    next.Add(from);
                    next.Add(count);
                }
                else
                {
                    // Small ranges: DiffTracker receives each entry's value in view order, with
                    // each run of skipped positions given once as the dereferenced MinValue.
                    IndexedValue[] items = new IndexedValue[count];
                    for (int k = 0; k < items.Length; k++)
                    {
                        items[k] = new IndexedValue(order[k + from]);
                    }
                    DiffTracker tracker = new DiffTracker(items, desc, context, strict, stable, null);
                    bool changed = false;
                    Cell2 blank = null;
                    view.Reset();
                    int position = 0;
                    while (view.MoveNext())
                    {
                        int index = view.CurrentIndex();
                        if (position < index)
                        {
                            if (blank == null)
                            {
                                blank = view.MinValue().Dereference(context);
                            }
                            if (tracker.Apply((object)blank, position, index - position, 0))
                            {
                                changed = true;
                            }
                            position = index + 1;
                        }
                        else
                        {
                            position++;
                        }
                        if (tracker.Apply((object)view.Current().Dereference(context), index, 1, 0))
                        {
                            changed = true;
                        }
                    }
                    if (position < items.Length)
                    {
                        if (blank == null)
                        {
                            blank = view.MinValue().Dereference(context);
                        }
                        if (tracker.Apply((object)blank, position, items.Length - position, 0))
                        {
                            changed = true;
                        }
                    }
                    ((ComponentBase)view).SetFlag(true);
                    // When no Apply call returned true, only the indices are copied back and the
                    // range queues no ties.
                    if (!changed)
                    {
                        for (int k = 0; k < items.Length; k++)
                        {
                            order[from + k] = items[k].Index;
                        }
                    }
                    else
                    {
                        // Otherwise, consecutive items sharing GetGroup are ties. Groups of two or
                        // more go to next as (from + groupStart, size), so groups 0,0,1,2,2,2
                        // queue (from,2) and (from+3,3).
                        int groupStart = 0;
                        order[from] = items[0].Index;
                        int group = items[0].GetGroup();
                        for (int k = 1; k < items.Length; k++)
                        {
                            order[from + k] = items[k].Index;
                            if (items[k].GetGroup() != group)
                            {
                                group = items[k].GetGroup();
                                if ((k - groupStart) > 1)
                                {
                                    next.Add(from + groupStart);
                                    next.Add(k - groupStart);
                                }
                                groupStart = k;
                            }
                        }
                        if ((items.Length - groupStart) > 1)
                        {
                            next.Add(from + groupStart);
                            next.Add(items.Length - groupStart);
                        }
                    }
                }
            }
            // No ties left, so later keys are not applied.
            if (next.GetCount() < 1)
            {
                break;
            }
            ranges = next.ToArray(false);
        }
        // Identity check from the end; any moved entry returns the whole order.
        for (int i = order.Length - 1; i > -1; i--)
        {
            if (order[i] != i)
            {
                return order;
            }
        }
        return null;
    }

    /// <summary>
    /// Computes a sort permutation over cell positions from a list of key cursors. The starting
    /// key's cells go through a DiffTracker; if any Apply reports a change, each later key re-ranks
    /// only items whose groups still hold several entries. items cover only the span of positions
    /// where keys store cells, unless some MinValue is not blank, in which case CellCount is used.
    /// It returns null when no cursor stores cells, or when the span starts at 0 and nothing moved.
    /// </summary>
    public static int[] ComputeMergedIndices(ICursor[] cursors, EvalContext context, BitArrayBase descending, bool strict, bool stable, Hashtable[] tables)
    {
        ICursor cursor = cursors[0];
        int first = cursor.FirstIndex();
        if (first < 0)
        {
            if (cursors.Length < 2)
            {
                return null;
            }
        }
        // end is one past the last stored position of the first cursor.
        int end = cursor.LastIndex() + 1;
        Cell2 blank = null;
        int key = 0;
        // When the stored span misses some positions, a non-blank MinValue forces the full span.
        // Otherwise the span is widened to the other keys' stored cells, and if the first cursor
        // stores nothing, the first cursor that does becomes the starting key.
        if ((first > 0) || (end < cursor.CellCount()))
        {
            blank = cursor.MinValue().Dereference(context);
            if (!blank.IsBlank())
            {
                first = 0;
                end = cursor.CellCount();
            }
            else if (cursors.Length > 1)
            {
                for (int i = 1; i < cursors.Length; i++)
                {
                    cursor = cursors[i];
                    if (!cursor.MinValue().Dereference(context).IsBlank())
                    {
                        first = 0;
                        end = cursor.CellCount();
                        break;
                    }
                    if (first < 0)
                    {
                        first = cursor.FirstIndex();
                        if (first < 0)
                        {
                            continue;
                        }
                        key = i;
                        end = cursor.LastIndex() + 1;
                    }
                    else
                    {
                        if (first > 0)
                        {
                            int candidate = cursor.FirstIndex();
                            if ((candidate > -1) && (candidate < first))
                            {
                                first = candidate;
                            }
                        }
                        if (end < cursor.CellCount())
                        {
                            int candidateEnd = cursor.LastIndex() + 1;
                            if (candidateEnd > end)
                            {
                                end = candidateEnd;
                            }
                        }
                    }
                    // Stop widening once the span covers every position.
                    if ((first == 0) && (end == cursor.CellCount()))
                    {
                        break;
                    }
                }
                cursor = cursors[key];
            }
        }
        if (first < 0)
        {
            return null;
        }
        // items holds one IndexedValue per position in the span, so first 2 and end 5 give
        // positions 2, 3 and 4.
        IndexedValue[] items = new IndexedValue[end - first];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = new IndexedValue(i + first);
        }
        // The tracker works on positions relative to first, so each Apply subtracts first; tables,
        // when given, supply one Hashtable per key.
        DiffTracker tracker = new DiffTracker(items, descending != null && descending[key], context, strict, stable, tables == null ? null : tables[key]);
        bool changed = false;
        cursor.Reset();
        int position = first;
        while (cursor.MoveNext())
        {
            int index = cursor.CurrentIndex();
            if (position < index)
            {
                if (blank == null)
                {
                    blank = cursor.MinValue().Dereference(context);
                }
                if (tracker.Apply((object)blank, position - first, index - position, 0))
                {
                    changed = true;
                }
                position = index + 1;
            }
            else
            {
                position++;
            }
            if (tracker.Apply((object)cursor.Current().Dereference(context), index - first, 1, 0))
            {
                changed = true;
            }
        }
        if ((position - first) < items.Length)
        {
            if (blank == null)
            {
                blank = cursor.MinValue().Dereference(context);
            }
            if (tracker.Apply((object)blank, position - first, items.Length - (position - first), 0))
            {
                changed = true;
            }
        }
        // Later keys refine only when the starting key changed something; keys without stored
        // cells are skipped.
        if (changed)
        {
            key++;
            for (; key < cursors.Length; key++)
            {
                cursor = cursors[key];
                int start = cursor.FirstIndex();
                if (start < 0)
                {
                    continue;
                }
                bool resized = false;
                // A key whose stored cells reach outside the current span grows items. Positions
                // before first are inserted after the last item that is not pending, and positions
                // past end are appended, taking the group of the item next to them.
                if ((first > 0) || (end < cursor.CellCount()))
                {
                    int stop = cursor.LastIndex() + 1;
                    if (start < first)
                    {
                        IndexedValue[] grown = new IndexedValue[Math.Max(stop, end) - start];
                        int split = items.Length - 1;
                        if (items[split].IsPending())
                        {
                            split--;
                            while ((split > -1) && items[split].IsPending())
                            {
                                split--;
                            }
                        }
                        split++;
                        if (split > 0)
                        {
                            Array.Copy(items, 0, grown, 0, split);
                        }
                        IndexedValue inserted;
                        if (split < items.Length)
                        {
                            inserted = new IndexedValue(start, items[split].GetGroup());
                        }
                        else
                        {
                            inserted = new IndexedValue(start);
                            inserted.SetGroup(items[items.Length - 1].GetGroup());
                        }
                        grown[split] = inserted;
                        if ((start + 1) < first)
                        {
                            int leadGroup = inserted.GetGroup();
                            for (int i = start + 1; i < first; i++)
                            {
                                grown[(split + i) - start] = new IndexedValue(i, leadGroup);
                            }
                        }
                        if (split < items.Length)
                        {
                            Array.Copy(items, split, grown, split + (first - start), items.Length - split);
                        }
                        if (stop > end)
                        {
                            int shift = first - start;
                            int tailGroup = inserted.GetGroup();
                            for (int i = end; i < stop; i++)
                            {
                                grown[((items.Length + shift) + i) - end] = new IndexedValue(i, tailGroup);
                            }
                            end = stop;
                        }
                        items = grown;
                        first = start;
                        resized = true;
                    }
                    else if (stop > end)
                    {
                        IndexedValue[] grown = new IndexedValue[stop - first];
                        Array.Copy(items, 0, grown, 0, items.Length);
                        IndexedValue appended;
                        if (items[items.Length - 1].IsPending())
                        {
                            appended = new IndexedValue(end, items[items.Length - 1].GetGroup());
                        }
                        else
                        {
                            appended = new IndexedValue(end);
                            appended.SetGroup(items[items.Length - 1].GetGroup());
                        }
                        grown[items.Length] = appended;
                        if ((end + 1) < stop)
                        {
                            int appendedGroup = appended.GetGroup();
                            for (int i = end + 1; i < stop; i++)
                            {
                                grown[(items.Length + i) - end] = new IndexedValue(i, appendedGroup);
                            }
                        }
                        items = grown;
                        end = stop;
                        resized = true;
                    }
                }
                // A new tracker is built when items was replaced, when tables are given, or when
                // this key's direction differs; otherwise the previous tracker is reused.
                if (resized)
                {
                    tracker = new DiffTracker(items, descending != null && descending[key], context, strict, stable, tables == null ? null : tables[key]);
                }
                else if (tables != null)
                {
                    tracker = new DiffTracker(items, descending != null && descending[key], context, strict, stable, tables[key]);
                }
                else if (descending != null && (descending[key] != tracker.IsDescending()))
                {
                    tracker = new DiffTracker(items, descending[key], context, strict, stable, null);
                }
                // Walk the items group by group. A single-item group only has its pending mark
                // cleared when this key's value is not blank. A group of two or more is re-ranked
                // by Apply with groupStart as base, its first item applied once when the second is
                // reached.
                changed = false;
                int groupStart = 0;
                int currentGroup = items[0].GetGroup();
                bool single = true;
                for (int i = 1; i < items.Length; i++)
                {
                    if (items[i].GetGroup() != currentGroup)
                    {
                        if (single)
                        {
                            IndexedValue item = items[groupStart];
                            if (groupStart > 0)
                            {
                                int group = item.GetGroup();
                                if (group == items[groupStart - 1].GetGroup())
                                {
                                    item.SetGroup(group);
                                }
                            }
                            if (item.IsPending() && !cursor.Evaluate(item.Index).Dereference(context).IsBlank())
                            {
                                item.ClearPending();
                            }
                        }
                        else
                        {
                            single = true;
                        }
                        groupStart = i;
                        currentGroup = items[i].GetGroup();
                    }
                    else
                    {
                        if (single)
                        {
                            tracker.Apply((object)cursor.Evaluate(items[groupStart].Index).Dereference(context), groupStart, 1, groupStart);
                            single = false;
                        }
                        if (tracker.Apply((object)cursor.Evaluate(items[i].Index).Dereference(context), i, 1, groupStart))
                        {
                            changed = true;
                        }
                    }
                }
                if (single)
                {
                    IndexedValue lastItem = items[groupStart];
                    if (groupStart > 0)
                    {
                        int lastGroup = lastItem.GetGroup();
                        if (lastGroup == items[groupStart - 1].GetGroup())
                        {
                            lastItem.SetGroup(lastGroup);
                        }
                    }
                    if (lastItem.IsPending() && !cursor.Evaluate(lastItem.Index).Dereference(context).IsBlank())
                    {
                        lastItem.ClearPending();
                    }
                }
                // This key changed nothing, so later keys are not consulted.
                if (!changed)
                {
                    break;
                }
            }
        }
        // end becomes the full cell count of the last key cursor used.
        end = cursor.CellCount();
        // With a span starting after 0, the result lists the items in order and inserts positions
        // 0..first-1 before the first pending item, or after all items if none is pending.
        // Positions after the span stay in place. CellCount 6, first 2 and items [3, 2, 4] with 4
        // pending give [3, 2, 0, 1, 4, 5].
        if (first > 0)
        {
            int[] result = new int[end];
            bool shifted = false;
            for (int i = 0; i < items.Length; i++)
            {
                if (shifted)
                {
                    result[i + first] = items[i].Index;
                }
                else if (!items[i].IsPending())
                {
                    result[i] = items[i].Index;
                }
                else
                {
                    shifted = true;
                    for (int j = 0; j < first; j++)
                    {
                        result[i + j] = j;
                    }
                    result[i + first] = items[i].Index;
                }
            }
            if (!shifted)
            {
                for (int j = 0; j < first; j++)
                {
                    result[items.Length + j] = j;
                }
            }
            if ((first + items.Length) < end)
            {
                for (int j = first + items.Length; j < end; j++)
                {
                    result[j] = j;
                }
            }
            return result;
        }
        // Span starting at 0: positions before the first moved item and after the items keep their
        // own index, and an unmoved list returns null.
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].Index != (i + first))
            {
                int[] remapped = new int[end];
                if (end > items.Length)
                {
                    for (int j = 0; j < end; j++)
                    {
                        remapped[j] = ((j < i) || (j >= items.Length)) ? j : items[j].Index;
                    }
                }
                else
                {
                    for (int j = 0; j < remapped.Length; j++)
                    {
                        remapped[j] = (j < i) ? j : items[j].Index;
                    }
                }
                return remapped;
            }
        }
        return null;
    }
}
