/*
 * Implements spreadsheet function bodies that walk scalar arguments, arrays and cell references
 * and fold their values into accumulator objects. The result is either the accumulated value or an
 * error value met on the way. Most paths turn an argument into an ICursor through ToCursor or
 * ArrayViewFactory.Evaluate. They then pass it with an ICursorOps accumulator to
 * ArrayViewFactory.FindElement, check the returned cell for a fault, and finish with the
 * accumulator's Current(). Cursors are marked with SetFlag(true) once a path is done with them, so
 * any new early return has to keep that bookkeeping in step. Reference-based aggregation goes
 * through VisitReference, where a visitor carrying hidden, subtotal and aggregate flags walks
 * local sheets directly.
 */
using System;
using System.Text;
using System.Globalization;

/// <summary>
/// Holds only static members, which report problems by returning ErrorValue members or the fault
/// cells they meet rather than by throwing.
/// </summary>
internal abstract class ArrayEvaluator
{
    /// <summary>
    /// Feeds args from index onward into ops and returns ops.Current(), or the first fault any step
    /// yields. Scalars go straight to ops.Find. Array mode, array values and arguments that need
    /// array handling are walked as cursors through a ForwardingMapper wrapping ops. Other
    /// arguments are evaluated first and then found as scalars, read as their single cell, or
    /// walked directly with ops. EvaluateSeriesSum calls this with index 1 so that its rate
    /// argument is skipped.
    /// </summary>
    public static Cell2 EvaluateUntilTrue(ICursorOps ops, Cell2[] args, EvalContext context, int index)
    {
        // index is the caller's start position and advances in place; a start at or past
        // args.Length skips the loop and returns the accumulator's current value untouched.
        for (; index < args.Length; index++)
        {
            Cell2 arg = args[index];
            if (arg.IsScalar())
            {
                // Plain scalars always pass false as the third argument; a non-fault result,
                // including null, only means the value was absorbed and the loop moves on.
                arg = ops.Find(arg, context, false);
                if (arg != null && arg.IsFault())
                {
                    return arg;
                }
                continue;
            }
            CellFlags flags = arg.ValueType();
            // Dynamic kinds are resolved against the context so the branch choice sees the
            // concrete kind; the resolved value can itself still be Dynamic, which the single-cell
            // test below checks.
            if (flags == CellFlags.Dynamic)
            {
                flags = arg.ResolveFlags(context);
            }
            ICursor arrayCursor;
            ICursor cursor;
            // notReference is true for every resolved kind except Reference and becomes the flag
            // argument of most later Find and FindElement calls.
            bool notReference = flags != CellFlags.Reference;
            // Array mode, an Array value, or an argument reporting RequiresArray each force the
            // cursor path without evaluating arg first.
            if (context.IsArrayMode || flags == CellFlags.Array || arg.RequiresArray(context))
            {
                arrayCursor = arg.ToCursor(context, CellFlags.Reference);
                // A still-Dynamic argument that yields one cell whose cursor context is not
                // Reference is passed with false; otherwise array mode also forces the flag to
                // true.
                if (flags == CellFlags.Dynamic && arrayCursor.IsSingleCell() && arrayCursor.Context() != ValueKind4.Reference)
                {
                    // ForwardingMapper wraps ops so cursor elements reach the same accumulator as
                    // scalar arguments do.
                    arg = ArrayViewFactory.FindElement(arrayCursor, new ForwardingMapper(ops), context, false, true);
                }
                else
                {
                    arg = ArrayViewFactory.FindElement(arrayCursor, new ForwardingMapper(ops), context, notReference || context.IsArrayMode, true);
                }
                ((ComponentBase) arrayCursor).SetFlag(true);
            }
            else
            {
                // Outside the array path the argument is evaluated first, because the evaluated
                // result may be a scalar that needs no cursor at all.
                arg = arg.Evaluate(context);
                if (arg.IsScalar())
                {
                    arg = ops.Find(arg, context, false);
                    if (arg == null || !arg.IsFault())
                    {
                        continue;
                    }
                    return arg;
                }
                cursor = arg.ToCursor(context, CellFlags.Reference);
                if (cursor.IsSingleCell())
                {
                    // A single cell from a non-reference argument is read out and passed to Find
                    // with a flag computed from that cell's own resolved kind, so a cell resolving
                    // to Reference gets false.
                    if (notReference && arg.DataType() != ValueKind4.Reference)
                    {
                        arg = cursor.GetValue(0, 0);
                        arg = ops.Find(arg, context, !(arg.ResolveFlags(context) == CellFlags.Reference));
                    }
                    else
                    {
                        // Reference-typed single cells keep the flag taken from the argument's own
                        // kind.
                        arg = ops.Find(cursor.GetValue(0, 0), context, notReference);
                    }
                }
                else
                {
                    // Multi-cell cursors here go to FindElement with ops itself rather than a
                    // ForwardingMapper.
                    arg = ArrayViewFactory.FindElement(cursor, ops, context, notReference, true);
                }
                ((ComponentBase) cursor).SetFlag(true);
            }
            // Both cursor branches end here: a fault from Find or FindElement stops the whole
            // walk, while null or a non-fault result lets it continue.
            if (arg != null && arg.IsFault())
            {
                return arg;
            }
        }
        // Reached only when no argument produced a fault.
        return ops.Current();
    }

    /// <summary>
    /// Combines its arguments cell by cell in an array context and returns a numeric total, with
    /// separate paths for one, two, and three or more arguments. One argument is summed element by
    /// element. Two arguments must share row and column counts and are combined through a
    /// ComparisonOperation cursor. Three or more are checked for equal shape and for a shared
    /// window of bounds before a ListNode cursor, a CrossRangeIterator cursor or the single-cell
    /// MultiplyAt shortcut is chosen. The single-cell paths multiply values directly.
    /// </summary>
    public static Cell2 EvaluateArguments(Cell2[] args, EvalContext context)
    {
        // Every argument below is evaluated with the array form of the context, which replaces the
        // caller's context for the rest of the method.
        context = context.ToArrayContext();
        Cell2 value;
        ICursor cursor;
        ICursor[] cursors;
        ICursor first;
        ICursor second;
        // firstRow through lastColumn hold a window taken from the first cursor's bounds, widened
        // to the full grid when its MinValue is a non-zero number and narrowed by later cursors'
        // bounds; -1 means unset.
        int firstRow;
        int firstColumn;
        // invalid ends in InvalidValue unless a fault is found first; irregular ends in zero, or
        // for 1×1 arguments in InvalidValue when a cell is neither numeric nor read through a
        // Range cursor.
        bool invalid;
        ArgumentCounter counter;
        int index;
        int argIndex;
        int rowCount;
        int columnCount;
        int lastRow;
        int lastColumn;
        bool irregular;
        int otherFirstRow;
        int otherLastRow;
        int otherFirstColumn;
        int otherLastColumn;
        bool hasZero;
        Cell2 found;
        double product;
        // One argument: its elements are summed, with a shortcut for a single cell.
        if (args.Length == 1)
        {
            value = args[0];
            // Invalid-argument markers are checked before faults here, while the two-argument path
            // checks faults first.
            if (value.IsInvalidArgument())
            {
                return ErrorValue.InvalidValue;
            }
            if (value.IsFault())
            {
                return value;
            }
            cursor = ArrayViewFactory.Evaluate(value, context);
            if (cursor.Context() == ValueKind4.Error)
            {
                return cursor.GetValue(0, 0);
            }
            // A single numeric cell is returned as is, a fault is passed on, and a non-numeric
            // cell gives zero from a Range cursor but InvalidValue otherwise; e.g. text in a range
            // cell yields 0.
            if (cursor.IsSingleCell())
            {
                value = cursor.GetValue(0, 0).ToValue(context);
                if (value.IsNumber())
                {
                    return value;
                }
                if (value.IsFault())
                {
                    return value;
                }
                if (cursor.Context() == ValueKind4.Range)
                {
                    return NumberValue.Zero;
                }
                return ErrorValue.InvalidValue;
            }
            // FindElement's return matters only when it is a fault; otherwise the accumulator's
            // total is the answer.
            ScalarAccumulator sum = new ScalarAccumulator(false);
            value = ArrayViewFactory.FindElement(cursor, sum, context, true, true);
            ((ComponentBase) cursor).SetFlag(true);
            if (value != null)
            {
                if (value.IsFault())
                {
                    return value;
                }
            }
            return sum.Current();
        }
        // Two arguments: each is checked for faults, invalid markers and Error-context cursors
        // before the second is evaluated, then both are compared by shape.
        if (args.Length == 2)
        {
            value = args[0];
            if (value.IsFault())
            {
                return value;
            }
            if (value.IsInvalidArgument())
            {
                return ErrorValue.InvalidValue;
            }
            first = ArrayViewFactory.Evaluate(value, context);
            // An Error-context cursor carries its error in cell (0,0), which is returned after the
            // cursor is flagged.
            if (first.Context() == ValueKind4.Error)
            {
                ((ComponentBase) first).SetFlag(true);
                return first.GetValue(0, 0);
            }
            value = args[1];
            if (value.IsFault())
            {
                return value;
            }
            if (value.IsInvalidArgument())
            {
                return ErrorValue.InvalidValue;
            }
            second = ArrayViewFactory.Evaluate(value, context);
            if (second.Context() == ValueKind4.Error)
            {
                ((ComponentBase) first).SetFlag(true);
                ((ComponentBase) second).SetFlag(true);
                return second.GetValue(0, 0);
            }
            // Different shapes end in InvalidValue, but only after both cursors are scanned with
            // one RecordFilter so a fault inside either argument is returned instead; e.g. a 2×3
            // against a 3×2 range with no fault cells yields InvalidValue.
            if (first.RowCount() != second.RowCount() || first.ColumnCount() != second.ColumnCount())
            {
                RecordFilter filter = new RecordFilter();
                value = ArrayViewFactory.FindElement(first, filter, context, true, true);
                ((ComponentBase) first).SetFlag(true);
                if (value != null && value.IsFault())
                {
                    ((ComponentBase) second).SetFlag(true);
                    return value;
                }
                value = ArrayViewFactory.FindElement(second, filter, context, true, true);
                ((ComponentBase) second).SetFlag(true);
                if (value != null && value.IsFault())
                {
                    return value;
                }
                return ErrorValue.InvalidValue;
            }
            // Equal single-cell shapes are multiplied directly; e.g. 4 and 2.5 give 10.
            if (first.IsSingleCell())
            {
                ((ComponentBase) first).SetFlag(true);
                ((ComponentBase) second).SetFlag(true);
                value = first.GetValue(0, 0).ToValue(context);
                if (value.IsNumber())
                {
                    double factor = ((NumberValue) value).ToDouble();
                    value = second.GetValue(0, 0).ToValue(context);
                    if (value.IsNumber())
                    {
                        // A zero on either side returns the shared NumberValue.Zero without
                        // multiplying.
                        if (factor == 0 || ((NumberValue) value).IsZero())
                        {
                            return NumberValue.Zero;
                        }
                        return new NumberValue(factor * ((NumberValue) value).ToDouble());
                    }
                    if (value.IsFault())
                    {
                        return value;
                    }
                    // A non-numeric second value counts as zero when it comes from a Range cursor,
                    // else it is InvalidValue.
                    if (second.Context() == ValueKind4.Range)
                    {
                        return NumberValue.Zero;
                    }
                    return ErrorValue.InvalidValue;
                }
                // A non-numeric, non-fault first value is tolerated only when args[0] was written
                // as an array; the second value then decides between its own fault, zero and
                // InvalidValue.
                if (value.IsFault())
                {
                    return value;
                }
                if (args[0].ValueType() != CellFlags.Array)
                {
                    return ErrorValue.InvalidValue;
                }
                value = second.GetValue(0, 0).ToValue(context);
                if (value.IsFault())
                {
                    return value;
                }
                if (value.IsNumber() || second.Context() == ValueKind4.Range)
                {
                    return NumberValue.Zero;
                }
                return ErrorValue.InvalidValue;
            }
            // Larger equal-shaped pairs are walked through a ComparisonOperation cursor over both
            // arrays and summed by ScalarAccumulator, with tracker counting during the walk.
            CountTracker tracker = new CountTracker(context);
            cursor = new ComparisonOperation(first, second, tracker, context);
            ScalarAccumulator pairSum = new ScalarAccumulator(false);
            value = ArrayViewFactory.FindElement(cursor, pairSum, context, true, true);
            // On a fault, if the tracker counted anything, first is scanned again with a
            // RecordFilter (last flag false), and a fault found there replaces the combined walk's
            // fault.
            if (value != null && value.IsFault())
            {
                if (tracker.Count() > 0)
                {
                    RecordFilter errorFilter = new RecordFilter();
                    found = ArrayViewFactory.FindElement(first, errorFilter, context, true, false);
                    if (found != null && found.IsFault())
                    {
                        value = found;
                    }
                }
                ((ComponentBase) first).SetFlag(true);
                ((ComponentBase) second).SetFlag(true);
                return value;
            }
            ((ComponentBase) first).SetFlag(true);
            ((ComponentBase) second).SetFlag(true);
            return pairSum.Current();
        }
        // Three or more arguments: all are turned into cursors first, recording shape and window,
        // so the method can settle on a fault, InvalidValue or zero before multiplying anything.
        cursors = new ICursor[args.Length];
        rowCount = 0;
        columnCount = 0;
        firstRow = -1;
        firstColumn = -1;
        lastRow = -1;
        lastColumn = -1;
        irregular = false;
        invalid = false;
        for (argIndex = 0; argIndex < args.Length; argIndex++)
        {
            value = args[argIndex];
            // Early exits flag only the cursors already stored in cursors[0..argIndex); the
            // current one has not been stored yet.
            if (value.IsInvalidArgument())
            {
                for (int k = 0; k < argIndex; k++)
                {
                    ((ComponentBase) cursors[k]).SetFlag(true);
                }
                return ErrorValue.InvalidValue;
            }
            if (value.IsFault())
            {
                for (int k = 0; k < argIndex; k++)
                {
                    ((ComponentBase) cursors[k]).SetFlag(true);
                }
                return value;
            }
            cursor = ArrayViewFactory.Evaluate(value, context);
            if (cursor.Context() == ValueKind4.Error)
            {
                for (int k = 0; k < argIndex; k++)
                {
                    ((ComponentBase) cursors[k]).SetFlag(true);
                }
                return cursor.GetValue(0, 0);
            }
            cursors[argIndex] = cursor;
            // The first cursor sets the expected row and column counts and the starting window.
            if (argIndex == 0)
            {
                rowCount = cursor.RowCount();
                columnCount = cursor.ColumnCount();
                firstRow = cursor.FirstRow();
                // A negative FirstRow means the cursor gives no bounds, so MinValue decides: null,
                // zero or a non-number marks irregular, an error marks invalid, and a non-zero
                // number opens the full grid, e.g. 3×4 gives rows 0..2 and columns 0..3.
                if (firstRow < 0)
                {
                    value = cursor.MinValue();
                    switch (value.DataType())
                    {
                    case ValueKind4.Null:
                        irregular = true;
                        continue;
                    case ValueKind4.Error:
                        invalid = true;
                        continue;
                    case ValueKind4.Double:
                        if (((NumberValue) value).IsZero())
                        {
                            irregular = true;
                            continue;
                        }
                        firstRow = 0;
                        lastRow = rowCount - 1;
                        firstColumn = 0;
                        lastColumn = columnCount - 1;
                        continue;
                    default:
                        irregular = true;
                        continue;
                    }
                }
                lastRow = cursor.LastRow();
                firstColumn = cursor.FirstColumn();
                lastColumn = cursor.LastColumn();
                // Bounds narrower than the grid are kept unless MinValue is a non-zero number,
                // which widens the window back to the full grid.
                if (firstRow > 0 || firstColumn > 0 || lastRow < rowCount - 1 || lastColumn < columnCount - 1)
                {
                    value = cursor.MinValue();
                    if (value.IsNumber() && !((NumberValue) value).IsZero())
                    {
                        firstRow = 0;
                        firstColumn = 0;
                        lastRow = rowCount - 1;
                        lastColumn = columnCount - 1;
                    }
                }
                continue;
            }
            // Once invalid is set, later cursors are only stored so they can be scanned and
            // flagged afterwards.
            if (!invalid)
            {
                // Any shape mismatch with the first cursor makes the call invalid.
                if (rowCount != cursor.RowCount() || columnCount != cursor.ColumnCount())
                {
                    invalid = true;
                    continue;
                }
                // After irregular is set, later cursors are still checked for shape but no longer
                // narrow the window.
                if (!irregular)
                {
                    otherFirstRow = cursor.FirstRow();
                    // A later cursor without bounds is judged by MinValue alone: empty, zero or
                    // non-numeric marks irregular, while a non-zero number leaves the window
                    // unchanged.
                    if (otherFirstRow < 0)
                    {
                        value = cursor.MinValue();
                        if (value == ArgumentSentinels.Empty2 || value == NumberValue.Zero || !value.IsNumber() || ((NumberValue) value).ToDouble() == 0)
                        {
                            irregular = true;
                            continue;
                        }
                        if (value.IsFault())
                        {
                            invalid = true;
                            continue;
                        }
                        continue;
                    }
                    otherLastRow = cursor.LastRow();
                    otherFirstColumn = cursor.FirstColumn();
                    otherLastColumn = cursor.LastColumn();
                    // Narrower bounds matter only when MinValue is a fault, which marks invalid,
                    // or is not a non-zero number; then the window is intersected with these
                    // bounds.
                    if (otherFirstRow > 0 || otherFirstColumn > 0 || otherLastRow < rowCount - 1 || otherLastColumn < columnCount - 1)
                    {
                        value = cursor.MinValue();
                        if (value.IsFault())
                        {
                            invalid = true;
                            continue;
                        }
                        if (!value.IsNumber() || ((NumberValue) value).IsZero())
                        {
                            // E.g. window rows 0..5, columns 0..2 and bounds rows 3..8, columns
                            // 1..4 leave rows 3..5, columns 1..2; bounds of rows 6..8 share no row
                            // and mark irregular.
                            if (otherLastRow < firstRow || otherFirstRow > lastRow || otherLastColumn < firstColumn || otherFirstColumn > lastColumn)
                            {
                                irregular = true;
                            }
                            else
                            {
                                if (otherLastRow < lastRow)
                                {
                                    lastRow = otherLastRow;
                                }
                                if (otherFirstRow > firstRow)
                                {
                                    firstRow = otherFirstRow;
                                }
                                if (otherLastColumn < lastColumn)
                                {
                                    lastColumn = otherLastColumn;
                                }
                                if (otherFirstColumn > firstColumn)
                                {
                                    firstColumn = otherFirstColumn;
                                }
                            }
                        }
                    }
                }
            }
        }
        if (invalid | irregular)
        {
            // For 1×1 arguments that are only irregular, any cell that is neither numeric nor read
            // through a Range cursor gives InvalidValue; otherwise the answer is zero.
            if (!invalid && rowCount == 1 && columnCount == 1)
            {
                for (index = 0; index < cursors.Length; index++)
                {
                    if (!cursors[index].GetValue(0, 0).ToValue(context).IsNumber() && cursors[index].Context() != ValueKind4.Range)
                    {
                        // Every cursor is flagged before the early return.
                        for (index = 0; index < cursors.Length; index++)
                        {
                            ((ComponentBase) cursors[index]).SetFlag(true);
                        }
                        return ErrorValue.InvalidValue;
                    }
                }
                for (index = 0; index < cursors.Length; index++)
                {
                    ((ComponentBase) cursors[index]).SetFlag(true);
                }
                return NumberValue.Zero;
            }
            // Otherwise each cursor is scanned in order with one shared RecordFilter; the first
            // fault is returned after flagging the remaining cursors, else invalid gives
            // InvalidValue and irregular gives zero.
            RecordFilter mixedFilter = new RecordFilter();
            for (index = 0; index < cursors.Length; index++)
            {
                cursor = cursors[index];
                value = ArrayViewFactory.FindElement(cursor, mixedFilter, context, true, true);
                ((ComponentBase) cursor).SetFlag(true);
                if (value != null && value.IsFault())
                {
                    // index moves past the cursor just flagged so it is not flagged twice.
                    index++;
                    for (; index < cursors.Length; index++)
                    {
                        ((ComponentBase) cursors[index]).SetFlag(true);
                    }
                    return value;
                }
            }
            if (invalid)
            {
                return ErrorValue.InvalidValue;
            }
            return NumberValue.Zero;
        }
        // From here the shapes agree and the window is set; counter stays null only on paths that
        // return before the combined walk.
        counter = null;
        if (rowCount == 1)
        {
            // All arguments are single cells and are multiplied directly; invalid is known to be
            // false on entry and is reused for this loop.
            if (columnCount == 1)
            {
                product = 1;
                hasZero = false;
                for (index = 0; index < cursors.Length; index++)
                {
                    value = cursors[index].GetValue(0, 0).ToValue(context);
                    // A Null value or a non-numeric value outside a Range cursor marks invalid,
                    // errors return at once, and zero or a non-numeric Range cell forces zero;
                    // invalid wins over zero, e.g. 2, 3, 4 give 24, while 2, 0 and non-range text
                    // give InvalidValue.
                    switch (value.DataType())
                    {
                    case ValueKind4.Null:
                        invalid = true;
                        break;
                    case ValueKind4.Error:
                        // Flags this cursor and the rest here, because the return skips the flag
                        // after the switch.
                        for (; index < cursors.Length; index++)
                        {
                            ((ComponentBase) cursors[index]).SetFlag(true);
                        }
                        return value;
                    case ValueKind4.Double:
                        // After a zero the product is no longer updated, but later cells are still
                        // read so errors or invalid values still surface.
                        if (!hasZero)
                        {
                            NumberValue number = (NumberValue) value;
                            if (number.IsZero())
                            {
                                hasZero = true;
                            }
                            else
                            {
                                product *= number.ToDouble();
                            }
                        }
                        break;
                    default:
                        if (cursors[index].Context() == ValueKind4.Range)
                        {
                            hasZero = true;
                        }
                        else
                        {
                            invalid = true;
                        }
                        break;
                    }
                    ((ComponentBase) cursors[index]).SetFlag(true);
                }
                if (invalid)
                {
                    return ErrorValue.InvalidValue;
                }
                if (hasZero)
                {
                    return NumberValue.Zero;
                }
                return new NumberValue(product);
            }
            // A row vector whose window is one column needs only that cell of each argument,
            // handled by MultiplyAt; otherwise a ListNode walks all arguments.
            if (firstColumn == lastColumn)
            {
                return MultiplyAt(cursors, context, 0, firstColumn);
            }
            // The window only decides whether the single-cell shortcut applies; ListNode and
            // CrossRangeIterator receive the whole cursors.
            counter = new ArgumentCounter(context);
            cursor = new ListNode(cursors, counter, context);
        }
        else if (columnCount == 1)
        {
            if (firstRow == lastRow)
            {
                return MultiplyAt(cursors, context, firstRow, 0);
            }
            counter = new ArgumentCounter(context);
            cursor = new ListNode(cursors, counter, context);
        }
        else if (firstRow == lastRow)
        {
            // Two-dimensional arguments use CrossRangeIterator unless the window is a single cell;
            // a one-row window with several columns takes the same iterator as the general case.
            if (firstColumn == lastColumn)
            {
                return MultiplyAt(cursors, context, firstRow, firstColumn);
            }
            counter = new ArgumentCounter(context);
            cursor = new CrossRangeIterator(cursors, counter, context);
        }
        else
        {
            counter = new ArgumentCounter(context);
            cursor = new CrossRangeIterator(cursors, counter, context);
        }
        // The chosen cursor is summed; on a fault, if counter counted anything, cursors[0..count)
        // are rescanned with one RecordFilter and the first fault among them replaces the combined
        // walk's fault.
        ScalarAccumulator total = new ScalarAccumulator(false);
        value = ArrayViewFactory.FindElement(cursor, total, context, true, true);
        if (value != null && value.IsFault())
        {
            if (counter.Count() > 0)
            {
                RecordFilter resultFilter = new RecordFilter();
                int limit = counter.Count();
                for (index = 0; index < limit; index++)
                {
                    found = ArrayViewFactory.FindElement(cursors[index], resultFilter, context, true, false);
                    if (found != null && found.IsFault())
                    {
                        value = found;
                        break;
                    }
                }
            }
        }
        else
        {
            value = total.Current();
        }
        // Every argument cursor is flagged on both the fault and success paths of the combined
        // walk.
        foreach (ICursor item in cursors)
        {
            ((ComponentBase) item).SetFlag(true);
        }
        return value;
    }

    /// <summary>
    /// Multiplies the value at (row, column) of each cursor, the one cell inside the shared window.
    /// An error cell is returned at once. A zero or non-numeric cell switches to fallback, after
    /// which that cursor and every later one are scanned whole with one RecordFilter so a fault
    /// still wins, and the result is zero. E.g. cells 2, 5, 0.5 give 5; cells 2, text, 5 give zero
    /// unless the second or third cursor holds a fault.
    /// </summary>
    private static Cell2 MultiplyAt(ICursor[] cursors, EvalContext context, int row, int column)
    {
        int index;
        Cell2 value;
        bool fallback;
        RecordFilter filter = null;
        double product = 1;
        fallback = false;
        for (index = 0; index < cursors.Length; index++)
        {
            // In fallback mode cells are no longer multiplied; each cursor is scanned for faults
            // and flagged.
            if (fallback)
            {
                value = ArrayViewFactory.FindElement(cursors[index], filter, context, true, true);
                if (value != null && value.IsFault())
                {
                    for (; index < cursors.Length; index++)
                    {
                        ((ComponentBase) cursors[index]).SetFlag(true);
                    }
                    return value;
                }
                ((ComponentBase) cursors[index]).SetFlag(true);
                continue;
            }
            value = cursors[index].GetValue(row, column).ToValue(context);
            switch (value.DataType())
            {
            case ValueKind4.Error:
                for (; index < cursors.Length; index++)
                {
                    ((ComponentBase) cursors[index]).SetFlag(true);
                }
                return value;
            case ValueKind4.Double:
                NumberValue number = (NumberValue) value;
                if (number.IsZero())
                {
                    fallback = true;
                }
                else
                {
                    product *= number.ToDouble();
                }
                break;
            default:
                fallback = true;
                break;
            }
            // The cursor that triggered fallback is scanned in full right away, then flagged by
            // the common line below.
            if (fallback)
            {
                filter = new RecordFilter();
                value = ArrayViewFactory.FindElement(cursors[index], filter, context, true, true);
                if (value != null && value.IsFault())
                {
                    for (; index < cursors.Length; index++)
                    {
                        ((ComponentBase) cursors[index]).SetFlag(true);
                    }
                    return value;
                }
            }
            ((ComponentBase) cursors[index]).SetFlag(true);
        }
        // Fallback without faults means some factor was zero or non-numeric, so the product is
        // zero.
        if (fallback)
        {
            return NumberValue.Zero;
        }
        return new NumberValue(product);
    }

    /// <summary>
    /// Reads args[0] as a rate and sums the remaining arguments through EvaluateUntilTrue. A
    /// non-zero rate uses a DiscountedSumAccumulator built from the sheet settings and the rate; a
    /// zero rate uses a plain ScalarAccumulator.
    /// </summary>
    public static Cell2 EvaluateSeriesSum(Cell2[] args, EvalContext context)
    {
        ICursorOps accumulator = null;
        Cell2 value = args[0].Evaluate(context);
        if (value.IsFault())
        {
            return value;
        }
        // Resolve with ArgFlags.All is expected to give a NumberValue; a null result becomes
        // InvalidValue.
        NumberValue rate = (NumberValue) value.Resolve(context, ArgFlags.All);
        if (rate == null)
        {
            return ErrorValue.InvalidValue;
        }
        if (rate.ToDouble() != 0)
        {
            accumulator = new DiscountedSumAccumulator(context.Sheet.GetSettings(), rate.ToDouble());
        }
        if (accumulator == null)
        {
            accumulator = new ScalarAccumulator(false);
        }
        // Starts at index 1 so the rate itself is not accumulated.
        return EvaluateUntilTrue(accumulator, args, context, 1);
    }

    /// <summary>
    /// Takes a function code from args[0] and applies the matching accumulator to every later
    /// argument, each of which must evaluate to a reference. Codes 1-11 and 101-111 pick the same
    /// accumulators; codes above 100 also set ignoreHidden on the ReferenceVisitor. The code is
    /// truncated to int, so 9.5 acts as 9, and any other code gives InvalidValue.
    /// </summary>
    public static Cell2 EvaluateDispersion(Cell2[] args, EvalContext context)
    {
        ICursorOps accumulator;
        Cell2 value;
        int index;
        double[] numbers = new double[1];
        // FillDoubleArgs converts args[0] into numbers[0]; a non-null return is an error to pass
        // on.
        Cell2 error = ValueFactory2.FillDoubleArgs(args, context, 0, numbers, ArgFlags.All);
        if (error != null)
        {
            return error;
        }
        accumulator = null;
        int function = (int) numbers[0];
        switch (function)
        {
        case 1:
        case 101:
            accumulator = new RunningMean(false, false);
            break;
        case 2:
        case 102:
            accumulator = new CountAggregator(false, false);
            break;
        case 3:
        case 103:
            accumulator = new CountAggregator(true, false);
            break;
        case 4:
        case 104:
            accumulator = new AverageCollector(false, false);
            break;
        case 5:
        case 105:
            accumulator = new MaxCollector(false, false);
            break;
        case 6:
        case 106:
            accumulator = new ProductAccumulator(false);
            break;
        case 7:
        case 107:
            accumulator = new StatisticAggregate(FunctionId.STDEV, false);
            break;
        case 8:
        case 108:
            accumulator = new StatisticAggregate(FunctionId.STDEVP, false);
            break;
        case 9:
        case 109:
            accumulator = new ScalarAccumulator(false);
            break;
        case 10:
        case 110:
            accumulator = new CountCollector(false, false, false);
            break;
        case 11:
        case 111:
            accumulator = new CountCollector(true, false, false);
            break;
        default:
            return ErrorValue.InvalidValue;
        }
        System.Text.StringBuilder message;
        // E.g. 109 gives true and 9 gives false, though both pick ScalarAccumulator.
        bool ignoreHidden = (int) numbers[0] > 100;
        ReferenceVisitor visitor = new ReferenceVisitor(context, accumulator, ignoreHidden);
        for (index = 1; index < args.Length; index++)
        {
            value = args[index].Evaluate(context);
            if (value.IsFault())
            {
                return value;
            }
            // References go through VisitReference, whose non-null return ends the call with that
            // value.
            if (value.IsReference())
            {
                value = VisitReference(accumulator, visitor, context, (ReferenceOperand2) value);
                if (value != null)
                {
                    return value;
                }
                continue;
            }
            // A non-reference argument is InvalidValue; when ErrorLogger is enabled, the value is
            // first appended to a pooled message text and logged.
            if (ErrorLogger.IsEnabled())
            {
                message = new System.Text.StringBuilder(StringPool.Lookup(-187795064));
                value.AppendTo(message, context.GetFormatSettings());
                ErrorLogger.Log(message.ToString());
            }
            return ErrorValue.InvalidValue;
        }
        // With only the code argument the loop is skipped and the accumulator's initial Current()
        // is returned.
        return accumulator.Current();
    }

    /// <summary>
    /// Joins the text forms of all arguments in order, each reduced to one Cell2 with ToValue
    /// rather than walked as a cursor. A fault is returned as soon as it is met, and a value that
    /// Normalize cannot turn into a SortKey gives InvalidValue.
    /// </summary>
    public static Cell2 EvaluateConcatenate(Cell2[] args, EvalContext context)
    {
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        for (int index = 0; index < args.Length; index++)
        {
            Cell2 value = args[index].ToValue(context);
            if (value.IsFault())
            {
                return value;
            }
            SortKey text = value.Normalize(context);
            if (text == null)
            {
                return ErrorValue.InvalidValue;
            }
            builder.Append(text.Text());
        }
        return new SortKey(builder.ToString());
    }

    /// <summary>
    /// Walks every cell of every argument as a cursor into one TextAccumulator with an empty
    /// delimiter, stopping at the first fault. Its first flag is fixed to true; this is the flag
    /// EvaluateConcatWithDelimiter takes from its ignoreEmpty argument.
    /// </summary>
    internal static Cell2 EvaluateAppendValues(Cell2[] args, EvalContext context)
    {
        TextAccumulator joiner = new TextAccumulator(true, string.Empty);
        for (int index = 0; index < args.Length; index++)
        {
            ICursor cursor = args[index].ToCursor(context, CellFlags.Reference);
            Cell2 result = ArrayViewFactory.FindElement(cursor, joiner, context, true, true);
            ((ComponentBase) cursor).SetFlag(true);
            if (result != null && result.IsFault())
            {
                return result;
            }
        }
        return joiner.Current();
    }

    /// <summary>
    /// args[0] gives the delimiter text, and args[1] gives a boolean, read through Locate, that
    /// becomes the TextAccumulator's ignoreEmpty flag. Every argument from index 2 is walked cell
    /// by cell into the accumulator. Either leading argument failing to convert gives InvalidValue,
    /// and a fault anywhere is returned as is.
    /// </summary>
    internal static Cell2 EvaluateConcatWithDelimiter(Cell2[] args, EvalContext context)
    {
        Cell2 value = args[0].ToValue(context);
        if (value.IsFault())
        {
            return value;
        }
        int index;
        SortKey delimiter = value.Normalize(context);
        if (delimiter == null)
        {
            return ErrorValue.InvalidValue;
        }
        value = args[1].ToValue(context);
        if (value.IsFault())
        {
            return value;
        }
        BoolValue ignoreEmpty = value.Locate(context);
        if (ignoreEmpty == null)
        {
            return ErrorValue.InvalidValue;
        }
        TextAccumulator joiner = new TextAccumulator(ignoreEmpty.IsTrue(), delimiter.Text());
        for (index = 2; index < args.Length; index++)
        {
            ICursor cursor = args[index].ToCursor(context, CellFlags.Reference);
            value = ArrayViewFactory.FindElement(cursor, joiner, context, true, true);
            ((ComponentBase) cursor).SetFlag(true);
            if (value != null && value.IsFault())
            {
                return value;
            }
        }
        return joiner.Current();
    }

    /// <summary>
    /// Tests arguments in (condition, result) pairs and returns the unevaluated result argument of
    /// the first condition whose boolean is true. The loop stops before the last index, so with an
    /// odd count the final argument is never tested; e.g. five arguments test indices 0 and 2 only.
    /// No true condition gives NotAvailable, and a condition Locate cannot convert gives
    /// InvalidValue even if a later pair would match.
    /// </summary>
    internal static Cell2 EvaluateSwitch(Cell2[] args, EvalContext context)
    {
        for (int index = 0; index < args.Length - 1; index += 2)
        {
            Cell2 value = args[index].ToValue(context);
            if (value.IsFault())
            {
                return value;
            }
            BoolValue condition = value.Locate(context);
            if (condition == null)
            {
                return ErrorValue.InvalidValue;
            }
            if (condition.IsTrue())
            {
                return args[index + 1];
            }
        }
        return ErrorValue.NotAvailable;
    }

    /// <summary>
    /// Builds one matcher from args[0] and tests case values at odd indices, returning the
    /// unevaluated argument after the first match. With an even count the last argument is the
    /// default: four arguments are value, case, result, default, and a miss returns args[3]. Five
    /// arguments have no default, and a miss returns ArgumentSentinels.Empty2.
    /// </summary>
    internal static Cell2 EvaluateCaseMatch(Cell2[] args, EvalContext context)
    {
        Cell2 value = args[0].ToValue(context);
        if (value.IsFault())
        {
            return value;
        }
        ValueMatcher matcher = ((ValueVisitor) new EntryFactory(0)).Dispatch((byte) 11, value, context);
        for (int index = 1; index < args.Length - 1; index += 2)
        {
            value = args[index].ToValue(context);
            if (value.IsFault())
            {
                return value;
            }
            if (matcher.Matches(value))
            {
                return args[index + 1];
            }
        }
        if (args.Length % 2 == 0)
        {
            return args[args.Length - 1];
        }
        return ArgumentSentinels.Empty2;
    }

    /// <summary>
    /// Reads a name from args[0] and a reference from args[1]. It then asks the referenced sheet's
    /// table collection to resolve the name within the reference's start and end cells, passing all
    /// arguments on. A reference into another sheet counts only if it carries this workbook's book
    /// index and one sheet inside the sheet count; otherwise the result is InvalidReference.
    /// </summary>
    public static Cell2 EvaluateLookupByName(Cell2[] args, EvalContext context)
    {
        Cell2 value;
        CellRef external;
        AreaToken area;
        string[] names = new string[1];
        value = ValueFactory2.FillStringArgs(args, context, 0, names);
        if (value != null)
        {
            return value;
        }
        // FillStringArgs can succeed yet leave the name null, which is treated as InvalidValue.
        if (names[0] == null)
        {
            return ErrorValue.InvalidValue;
        }
        value = args[1].Evaluate(context);
        if (value.IsFault())
        {
            return value;
        }
        // args[1] must evaluate to a Reference; any other kind is InvalidValue.
        if (value.DataType() != ValueKind4.Reference)
        {
            return ErrorValue.InvalidValue;
        }
        area = ((ReferenceOperand2) value).Token();
        Workbook3 sheets;
        Worksheet3 sheet = context.Sheet;
        // Without an external part the context's own sheet is used.
        if (area.GetExternalRef() != null)
        {
            external = area.GetExternalRef();
            sheets = context.Workbook.Sheets;
            if (external.BookIndex != sheets.GetBookIndex() || external.FirstSheet != external.LastSheet || external.FirstSheet >= sheets.Count)
            {
                return ErrorValue.InvalidReference;
            }
            sheet = sheets[(int) external.FirstSheet];
        }
        return sheet.GetTables().FindByName(area.StartCell(), area.EndCell(), names[0], args, context);
    }

    /// <summary>
    /// Reads args[0] as a function number 1-19 and args[1] as an option 0-7 that sets the
    /// ignoreErrors, ignoreHidden, skipSubtotals and skipAggregates flags. Functions 1-13 fold one
    /// or more reference arguments into a chosen accumulator. Functions 14-19 take one data
    /// argument and one numeric parameter, collect the numbers into a sorted sample array and pick
    /// a value by rank or fractional position. Too few arguments or an unknown option or function
    /// give InvalidValue.
    /// </summary>
    internal static Cell2 EvaluatePercentile(Cell2[] args, EvalContext context)
    {
        if (args.Length < 3)
        {
            return ErrorValue.InvalidValue;
        }
        Cell2 value;
        int count;
        double[] numbers = new double[2];
        value = ValueFactory2.FillDoubleArgs(args, context, 0, numbers, ArgFlags.All);
        if (value != null)
        {
            return value;
        }
        bool ignoreErrors = false;
        ICursor data;
        double parameter;
        bool skipSubtotals = false;
        bool skipAggregates = false;
        bool ignoreHidden = false;
        // Options 0-3 also set both skip flags; 4-7 repeat the same ignoreErrors/ignoreHidden
        // pattern without them, e.g. option 5 sets only ignoreHidden and option 2 sets
        // ignoreErrors plus both skips.
        switch ((int) numbers[1])
        {
        case 0:
            skipSubtotals = true;
            skipAggregates = true;
            break;
        case 1:
            ignoreHidden = true;
            skipSubtotals = true;
            skipAggregates = true;
            break;
        case 2:
            ignoreErrors = true;
            skipSubtotals = true;
            skipAggregates = true;
            break;
        case 3:
            ignoreErrors = true;
            ignoreHidden = true;
            skipSubtotals = true;
            skipAggregates = true;
            break;
        case 4:
            break;
        case 5:
            ignoreHidden = true;
            break;
        case 6:
            ignoreErrors = true;
            break;
        case 7:
            ignoreErrors = true;
            ignoreHidden = true;
            break;
        default:
            return ErrorValue.InvalidValue;
        }
        // The function number is truncated to int, so 14.9 selects 14.
        int function = (int) numbers[0];
        numbers = null;
        if (function < 1 || function > 19)
        {
            return ErrorValue.InvalidValue;
        }
        int rank;
        int position;
        // Functions 1-13 use reference form: every argument from index 2 is resolved through
        // ResolveCycleReference and must be a Reference, all checked before any cell is read.
        if (function < 14)
        {
            ReferenceOperand2[] references = new ReferenceOperand2[args.Length - 2];
            for (int index = 0; index < references.Length; index++)
            {
                Cell2 operand = ValueFactory2.ResolveCycleReference(args[2 + index], context);
                if (operand.IsFault())
                {
                    return operand;
                }
                if (operand.DataType() != ValueKind4.Reference)
                {
                    return ErrorValue.InvalidValue;
                }
                references[index] = (ReferenceOperand2) operand;
            }
            ICursorOps accumulator = null;
            switch (function)
            {
            case 1:
                accumulator = new RunningMean(false, ignoreErrors);
                break;
            case 2:
                accumulator = new CountAggregator(false, ignoreErrors);
                break;
            case 3:
                accumulator = new CountAggregator(true, ignoreErrors);
                break;
            case 4:
                accumulator = new AverageCollector(false, ignoreErrors);
                break;
            case 5:
                accumulator = new MaxCollector(false, ignoreErrors);
                break;
            case 6:
                accumulator = new ProductAccumulator(ignoreErrors);
                break;
            case 7:
                accumulator = new StatisticAggregate(FunctionId.STDEV, ignoreErrors);
                break;
            case 8:
                accumulator = new StatisticAggregate(FunctionId.STDEVP, ignoreErrors);
                break;
            case 9:
                accumulator = new ScalarAccumulator(ignoreErrors);
                break;
            case 10:
                accumulator = new CountCollector(false, false, ignoreErrors);
                break;
            case 11:
                accumulator = new CountCollector(true, false, ignoreErrors);
                break;
            case 12:
                accumulator = new StatisticAggregate(FunctionId.MEDIAN, ignoreErrors);
                break;
            case 13:
                accumulator = new ColorHistogram(ignoreErrors, 1);
                break;
            default:
                return ErrorValue.InvalidValue;
            }
            // With none of ignoreHidden, skipSubtotals or skipAggregates set (options 4 and 6),
            // each reference is walked as a plain cursor; otherwise an ArgumentIterator carrying
            // those flags visits cells through VisitReference.
            if (!ignoreHidden && !skipSubtotals && !skipAggregates)
            {
                for (int index = 0; index < references.Length; index++)
                {
                    ICursor cursor = references[index].ToCursor(context, CellFlags.Reference);
                    value = ArrayViewFactory.FindElement(cursor, accumulator, context, true, true);
                    ((ComponentBase) cursor).SetFlag(true);
                    if (value != null && value.IsFault())
                    {
                        return value;
                    }
                }
            }
            else
            {
                ArgumentIterator iterator = new ArgumentIterator(context, accumulator, ignoreHidden, skipAggregates, skipSubtotals);
                for (int index = 0; index < references.Length; index++)
                {
                    ReferenceOperand2 reference = references[index];
                    value = VisitReference(accumulator, iterator, context, reference);
                    if (value != null)
                    {
                        return value;
                    }
                }
            }
            return accumulator.Current();
        }
        // Functions 14-19 need exactly the data and the parameter after the two codes.
        if (args.Length != 4)
        {
            return ErrorValue.InvalidValue;
        }
        value = args[2];
        // In array mode or when array handling is required, the data is read as a cursor, and a
        // single-cell result is replaced by a cursor over the value held in that cell.
        if (context.IsArrayMode || value.RequiresArray(context))
        {
            data = value.ToCursor(context, CellFlags.Reference);
            if (data.IsSingleCell())
            {
                ((ComponentBase) data).SetFlag(true);
                data = data.GetValue(0, 0).ToCursor(context, CellFlags.Reference);
            }
        }
        else if (value.ValueType() == CellFlags.Reference)
        {
            // A plain reference is read with the array form of the context; other arguments are
            // evaluated first.
            data = value.ToCursor(context.ToArrayContext(), CellFlags.Reference);
        }
        else
        {
            value = value.Evaluate(context);
            data = value.ToCursor(context, CellFlags.Reference);
        }
        if (data.Context() == ValueKind4.Error)
        {
            return data.GetValue(0, 0);
        }
        parameter = 0;
        numbers = new double[1];
        // FillDoubleArgs fills numbers[0] from args[3], the parameter.
        value = ValueFactory2.FillDoubleArgs(args, context, 3, numbers, ArgFlags.All);
        if (value != null)
        {
            return value;
        }
        parameter = numbers[0];
        // count = -1 marks that no samples are collected yet; each collection path below replaces
        // it with a real count.
        count = -1;
        // A reference read with any skip flag set is collected through ArgumentIterator via
        // VisitReference so those flags apply; data is flagged here because this path does not
        // walk it.
        if (data.Context() == ValueKind4.Reference && (ignoreHidden | skipSubtotals | skipAggregates))
        {
            value = ValueFactory2.ResolveCycleReference(args[2], context);
            if (value.IsReference())
            {
                ((ComponentBase) data).SetFlag(true);
                DoubleSink visibleSamples = new DoubleSink(64, false, false, ignoreErrors);
                ArgumentIterator iterator = new ArgumentIterator(context, visibleSamples, ignoreHidden, skipAggregates, skipSubtotals);
                value = VisitReference(visibleSamples, iterator, context, (ReferenceOperand2) value);
                if (value != null)
                {
                    return value;
                }
                numbers = visibleSamples.GetSamples();
                count = visibleSamples.GetSampleCount();
                // No surviving sample gives NumberInvalid.
                if (count < 1)
                {
                    return ErrorValue.NumberInvalid;
                }
            }
        }
        if (count < 0)
        {
            // A single cell from a non-range, non-reference argument becomes one sample if it
            // converts to a number and InvalidValue if not; single-cell ranges and references fall
            // through to the cursor walk.
            if (data.IsSingleCell())
            {
                value = ValueFactory2.ResolveCycleReference(args[2], context);
                if (value.DataType() != ValueKind4.Range && value.DataType() != ValueKind4.Reference)
                {
                    value = value.ToValue(context);
                    if (value.IsNumber())
                    {
                        numbers = new double[] {((NumberValue) value).ToDouble()};
                        count = 1;
                    }
                    else
                    {
                        return ErrorValue.InvalidValue;
                    }
                }
            }
            if (count < 0)
            {
                // Same DoubleSink arguments as the reference path, so both collect samples under
                // the same ignoreErrors setting.
                DoubleSink samples = new DoubleSink(64, false, false, ignoreErrors);
                value = ArrayViewFactory.FindElement(data, samples, context, true, true);
                ((ComponentBase) data).SetFlag(true);
                if (value != null && value.IsFault())
                {
                    return value;
                }
                numbers = samples.GetSamples();
                count = samples.GetSampleCount();
                if (count < 1)
                {
                    return ErrorValue.NumberInvalid;
                }
            }
        }
        int quart;
        switch (function)
        {
        // Rank is counted from the largest: the parameter is rounded up, must lie in 1..count and
        // indexes from the end of the ascending sort; e.g. samples 3, 1, 2 and 1.2 give rank 2 and
        // return 2.
        case 14:
            rank = (int) System.Math.Ceiling(parameter);
            if (rank < 1 || rank > count)
            {
                return ErrorValue.NumberInvalid;
            }
            // Sorting covers only the first count entries, the collected samples.
            System.Array.Sort<double>(numbers, 0, count);
            return new NumberValue(numbers[count - rank]);
        // Position is counted from the smallest: the parameter is truncated and must lie in
        // 1..count; e.g. samples 3, 1, 2 and 1.9 give position 1 and return 1.
        case 15:
            position = (int) parameter;
            if (position < 1 || position > count)
            {
                return ErrorValue.NumberInvalid;
            }
            System.Array.Sort<double>(numbers, 0, count);
            return new NumberValue(numbers[position - 1]);
        // The parameter must lie within 0..1 and scales over count − 1 gaps; e.g. 5 samples and
        // 0.3 ask Interpolate for position 1.2 in the sorted samples.
        case 16:
            if (count < 1 || parameter < 0 || parameter > 1)
            {
                return ErrorValue.NumberInvalid;
            }
            System.Array.Sort<double>(numbers, 0, count);
            return new NumberValue(StatisticalDistributions.Interpolate(numbers, (count - 1) * parameter));
        // The truncated parameter must be 0-4: 0 and 4 return the smallest and largest samples,
        // and 1-3 ask for a quarter, half or three quarters of count − 1, e.g. 9 samples and 1
        // give position 2.
        case 17:
            if (count > 0)
            {
                System.Array.Sort<double>(numbers, 0, count);
                quart = (int) parameter;
                switch (quart)
                {
                case 0:
                    return new NumberValue(numbers[0]);
                case 1:
                    return new NumberValue(StatisticalDistributions.Interpolate(numbers, (count - 1) * 0.25));
                case 2:
                    return new NumberValue(StatisticalDistributions.Interpolate(numbers, (count - 1) * 0.5));
                case 3:
                    return new NumberValue(StatisticalDistributions.Interpolate(numbers, (count - 1) * 0.75));
                case 4:
                    return new NumberValue(numbers[count - 1]);
                default:
                    break;
                }
            }
            return ErrorValue.NumberInvalid;
        // The position is (count + 1) × parameter − 1 and must fall in 0..count − 1; e.g. 4
        // samples and 0.5 give 1.5, while 0.1 gives −0.5 and NumberInvalid.
        case 18:
            if (count < 1)
            {
                return ErrorValue.NumberInvalid;
            }
            parameter = (count + 1) * parameter - 1;
            if (parameter < 0 || parameter > count - 1)
            {
                return ErrorValue.NumberInvalid;
            }
            System.Array.Sort<double>(numbers, 0, count);
            return new NumberValue(StatisticalDistributions.Interpolate(numbers, parameter));
        // Only 1, 2 and 3 are accepted after truncation, at (count + 1) × 0.25, 0.5 or 0.75 minus
        // 1; 1 and 3 need three samples, and with exactly three they give positions 0 and 2.
        case 19:
            if (count > 0)
            {
                System.Array.Sort<double>(numbers, 0, count);
                quart = (int) parameter;
                switch (quart)
                {
                case 1:
                    if (count < 3)
                    {
                        return ErrorValue.NumberInvalid;
                    }
                    return new NumberValue(StatisticalDistributions.Interpolate(numbers, (count + 1) * 0.25 - 1));
                case 2:
                    return new NumberValue(StatisticalDistributions.Interpolate(numbers, (count + 1) * 0.5 - 1));
                case 3:
                    if (count < 3)
                    {
                        return ErrorValue.NumberInvalid;
                    }
                    return new NumberValue(StatisticalDistributions.Interpolate(numbers, (count + 1) * 0.75 - 1));
                default:
                    break;
                }
            }
            return ErrorValue.NumberInvalid;
        default:
            return ErrorValue.InvalidValue;
        }
    }

    /// <summary>
    /// Applies visitor to the cells of one reference and returns an early result, a fault, or null
    /// when the caller should carry on. A reference with no external part uses the current
    /// worksheet, and a single-sheet reference into a local book uses that sheet; both are walked
    /// by VisitCells with the visitor as the cell test. A reference into a non-local book is walked
    /// as a cursor into ops instead, so the visitor's filtering does not apply there. Multi-sheet
    /// references give InvalidValue, and references the operand reports invalid give
    /// InvalidReference.
    /// </summary>
    private static Cell2 VisitReference(ICursorOps ops, IReferenceVisitor visitor, EvalContext context, ReferenceOperand2 reference)
    {
        CellRef external = reference.Token().ResolveRef(context);
        Worksheet2 sheet = null;
        if (external != null)
        {
            if (reference.IsInvalid(external, context))
            {
                return ErrorValue.InvalidReference;
            }
            if (external.FirstSheet != external.LastSheet)
            {
                return ErrorValue.InvalidValue;
            }
            if (context.Workbook.IsLocalBook((int) external.BookIndex))
            {
                sheet = context.Workbook.Sheets[(int) external.FirstSheet].GetWorksheet();
            }
        }
        else
        {
            sheet = context.CurrentWorksheet;
        }
        if (sheet != null)
        {
            AreaToken area = reference.Token();
            // Begin runs before every visit, and callers reuse one visitor across all their
            // references.
            visitor.Begin(sheet.workbook);
            sheet.VisitCells(area.GetBounds(), area.StartCell(), area.EndCell(), (IMatchTest) visitor, false, true);
            // A result the visitor holds after the walk is returned as the early answer for the
            // caller.
            if (visitor.HasResult())
            {
                return visitor.GetResult();
            }
        }
        else
        {
            ICursor cursor = reference.ToCursor(context, CellFlags.Reference);
            Cell2 value = ArrayViewFactory.FindElement(cursor, ops, context, true, true);
            ((ComponentBase) cursor).SetFlag(true);
            if (value != null && value.IsFault())
            {
                return value;
            }
        }
        // null tells the caller this reference was absorbed without an early result.
        return null;
    }
}
