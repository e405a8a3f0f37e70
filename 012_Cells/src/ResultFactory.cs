/*
 * Forms a binary operator node of a formula tree: each instance keeps a left and a right operand
 * cell plus an optional CacheEntry. Concrete nested operators supply the kind byte, symbol,
 * priority and the numeric or area computation. Most queries ask both operands and combine their
 * answers. Bind, BindSimple and BindDefault thread a shared bounds array through left then right
 * to find the combined size. WrapAs is the evaluation path: it emits cursors for both operands and
 * returns a scalar wrapper, a one-sided filter or a pairwise broadcast, handing the result to the
 * cache when the context is volatile.
 */
using System;
using System.Diagnostics;
using System.Text;

internal abstract partial class ResultFactory : Container2
{
    /// <summary>
    /// Operands of the operator. Most members dereference both without a null check, so they must
    /// be set before the node is queried or evaluated.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Cell2 Left;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected Cell2 Right;

    /// <summary>
    /// Per-node cache, where null means no caching. Apply and WrapAs create it on demand, and
    /// Simplify keeps its simplified form in Target.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected CacheEntry Cache;

    /// <summary>
    /// CreateEmpty must return a fresh node of the same concrete operator. CloneWithChildren,
    /// WithFlag, the Bind methods and WrapAs rely on it to copy the operator with new operands.
    /// </summary>
    public abstract ResultFactory CreateEmpty();
    public abstract FilterNode CreateResultFactory();

    /// <summary>
    /// Builds the simplified form of this node; Simplify calls it at most once per cache entry.
    /// </summary>
    protected abstract Cell2 CreateEntry(EvalContext context);

    public virtual bool IsLeaf2()
    {
        return false;
    }

    /// <summary>
    /// Each factory returns a new node with no operands and no cache, so SetLeft and SetRight must
    /// be called before use.
    /// </summary>
    public static ResultFactory CreateAlternation()
    {
        return new AlternationNode();
    }

    public static ResultFactory CreateConcatenation()
    {
        return new ConcatenationNode();
    }

    public static ResultFactory CreateOptional()
    {
        return new OptionalNode();
    }

    public static ResultFactory CreateRepetition()
    {
        return new RepetitionNode();
    }

    public static ResultFactory CreateGroup()
    {
        return new RangeNode();
    }

    public static ResultFactory CreateLookahead()
    {
        return new LookaheadNode();
    }

    public static ResultFactory CreateSubtract()
    {
        return new SubtractNode();
    }

    public static ResultFactory CreateMultiply()
    {
        return new MultiplyNode();
    }

    public static ResultFactory CreatePower()
    {
        return new PowerNode();
    }

    public Cell2 GetLeft()
    {
        return Left;
    }

    public void SetLeft(Cell2 value)
    {
        Left = value;
    }

    public Cell2 GetRight()
    {
        return Right;
    }

    public void SetRight(Cell2 value)
    {
        Right = value;
    }

    /// <summary>
    /// The copy refers to the same operand objects and starts with no cache.
    /// </summary>
    public ResultFactory CloneWithChildren()
    {
        ResultFactory copy = CreateEmpty();
        copy.Left = Left;
        copy.Right = Right;
        return copy;
    }

    public override bool IsConstant2
    {
        get { return false; }
    }

    /// <summary>
    /// Always true, so WrapAs attaches a cache entry to any node that has none when the context is
    /// volatile.
    /// </summary>
    public override bool IsDirty
    {
        get { return true; }
    }

    /// <summary>
    /// A deep call walks both operands so every node in the subtree gets a cache; a shallow call
    /// covers only this node.
    /// </summary>
    public override void Apply(bool deep)
    {
        if (Cache == null)
        {
            Cache = new CacheEntry();
        }
        if (deep)
        {
            Left.Apply(true);
            Right.Apply(true);
        }
    }

    public override bool IsCompatible(EvalContext context, int flags)
    {
        // The non-short-circuit | checks both operands even when the left already reports a
        // change. Any change resets this node's cache. Bit 1 of flags forces a reset, and a true
        // result, whenever a cache exists.
        if (Left.IsCompatible(context, flags) | Right.IsCompatible(context, flags))
        {
            if (Cache != null)
            {
                Cache.Reset();
            }
            return true;
        }
        if ((flags & 1) != 0 && Cache != null)
        {
            Cache.Reset();
            return true;
        }
        return false;
    }

    public override CacheEntry Scope
    {
        get { return Cache; }
    }

    public override void SetScope(CacheEntry value)
    {
        Cache = value;
    }

    /// <summary>
    /// Operands are copied recursively with the same flag. The cache is cloned into the copy only
    /// when flag is true; otherwise the copy starts uncached.
    /// </summary>
    public override Cell2 WithFlag(bool flag)
    {
        ResultFactory copy = CreateEmpty();
        copy.Left = Left.WithFlag(flag);
        copy.Right = Right.WithFlag(flag);
        if (flag)
        {
            if (Cache != null)
            {
                copy.Cache = Cache.Clone();
            }
        }
        return copy;
    }

    /// <summary>
    /// Produces the FilterNode counterpart of this operator, resolving each operand in the same
    /// context.
    /// </summary>
    public override Expression2 ResolveAs(EvalContext2 context)
    {
        FilterNode node = CreateResultFactory();
        node.SetLeft(Left.ResolveAs(context));
        node.SetRight(Right.ResolveAs(context));
        return node;
    }

    /// <summary>
    /// Invalidate releases the entry but keeps the reference. ResetCache drops it, so the next
    /// Apply or WrapAs makes a new one.
    /// </summary>
    public override void Invalidate()
    {
        if (Cache != null)
        {
            Cache.Release();
        }
    }

    public void ResetCache()
    {
        Cache = null;
    }

    public override CellFlags ValueType
    {
        get
        {
            // Array wins over scalar: a scalar left with an array right reports Array.
            if (Left.ValueType == CellFlags.Array || Right.ValueType == CellFlags.Array)
            {
                return CellFlags.Array;
            }
            return CellFlags.Scalar;
        }
    }

    public override CellFlags GetFlagsFor(EvalContext context)
    {
        if (Left.GetFlagsFor(context) == CellFlags.Array || Right.GetFlagsFor(context) == CellFlags.Array)
        {
            return CellFlags.Array;
        }
        return CellFlags.Scalar;
    }

    public override void Reset()
    {
        Left.Reset();
        Right.Reset();
    }

    public override bool IsEmptyFor(EvalContext context)
    {
        // Either side being empty makes the whole node empty; the right side is not consulted once
        // the left is empty.
        if (Left.IsEmptyFor(context))
        {
            return true;
        }
        return Right.IsEmptyFor(context);
    }

    public override Result GetKindFor(EvalContext context, CellFlags flags)
    {
        Result kind = Left.GetKindFor(context, flags);
        // A left kind at or above Error is returned as is, without asking the right operand.
        // Otherwise the two kinds are merged with bitwise OR.
        if (kind >= Result.Error)
        {
            return kind;
        }
        return kind | Right.GetKindFor(context, flags);
    }

    public override Cell2 Rewrite(EvalContext context, int offset, Workbook workbook)
    {
        // Operands are replaced in place and the same node is returned, so callers keep their
        // reference.
        Left = Left.Rewrite(context, offset, workbook);
        Right = Right.Rewrite(context, offset, workbook);
        return this;
    }

    public override CellFlags3 Evaluate(EvalContext context, bool flag)
    {
        // Both operands are always evaluated, and their flags are combined with bitwise AND.
        return Left.Evaluate(context, flag) & Right.Evaluate(context, flag);
    }

    public override bool IsInRange(EvalContext context, int row, int column, bool flag)
    {
        // Operands are checked with flag false. The caller's flag reaches only the cache, which is
        // refreshed when either side changed.
        bool changed = Left.IsInRange(context, row, column, false) | Right.IsInRange(context, row, column, false);
        if (changed)
        {
            if (Cache != null)
            {
                Cache.ApplyWithoutTarget(context, row, column, flag);
            }
        }
        return changed;
    }

    public override bool Matches(EvalContext context, bool flag)
    {
        // True if either operand matches, checking the left first.
        if (Left.Matches(context, flag))
        {
            return true;
        }
        return Right.Matches(context, flag);
    }

    public override void AppendTo(StringBuilder sb, FormatOptions2 format)
    {
        // Writes the infix form without adding parentheses: left text, the symbol from AppendTo2,
        // then right text. For example, A1, '-' and B1 give A1-B1.
        Left.AppendTo(sb, format);
        AppendTo2(sb, format);
        Right.AppendTo(sb, format);
    }

    public override Cell2 Simplify(EvalContext context)
    {
        // With a cache, CreateEntry runs once and later calls return the same Target. Without a
        // cache, every call builds a fresh entry.
        if (Cache != null)
        {
            if (Cache.Target == null)
            {
                Cache.Target = CreateEntry(context);
            }
            return Cache.Target;
        }
        return CreateEntry(context);
    }

    public override bool IsValidFor(EvalContext context)
    {
        // Valid only when both operands are valid, and the right is skipped after a failing left.
        // IsDefinedFor and IsRequiredFor follow the same pattern.
        if (!Left.IsValidFor(context))
        {
            return false;
        }
        return Right.IsValidFor(context);
    }

    public override bool IsDefinedFor(EvalContext context)
    {
        if (!Left.IsDefinedFor(context))
        {
            return false;
        }
        return Right.IsDefinedFor(context);
    }

    public override bool IsRequiredFor(EvalContext context)
    {
        if (!Left.IsRequiredFor(context))
        {
            return false;
        }
        return Right.IsRequiredFor(context);
    }

    public override long GetCost(EvalContext context, CellFlags flags)
    {
        // Both operand costs are computed and merged by Calculator.MergeMasked.
        return Calculator.MergeMasked(Left.GetCost(context, flags), Right.GetCost(context, flags));
    }

    public override Cell2 Bind(int[] bounds, EvalContext context, bool flag)
    {
        int rows, columns;
        // bounds is both input and output: [0] holds rows and [1] columns. The incoming values are
        // saved so the right operand starts from the same bounds as the left. Afterwards each
        // entry takes the larger of the two sides, e.g. left 3×1 and right 1×4 give 3×4.
        int savedRows = bounds[0];
        int savedColumns = bounds[1];
        Cell2 left = Left.Bind(bounds, context, flag);
        rows = bounds[0];
        columns = bounds[1];
        bounds[0] = savedRows;
        bounds[1] = savedColumns;
        Cell2 right = Right.Bind(bounds, context, flag);
        if (rows > bounds[0])
        {
            bounds[0] = rows;
        }
        if (columns > bounds[1])
        {
            bounds[1] = columns;
        }
        // The test looks only at the left operand's size. When it came out 1×1 this node is
        // returned unchanged; otherwise a copy of the same operator carries the bound operands.
        if (rows == 1 && columns == 1)
        {
            return this;
        }
        ResultFactory copy = CreateEmpty();
        copy.Left = left;
        copy.Right = right;
        return copy;
    }

    public override Cell2 BindSimple(int[] bounds, EvalContext context)
    {
        // Same scheme as Bind, but only the row count in bounds[0] is saved, merged and tested.
        int savedRows = bounds[0];
        Cell2 left = Left.BindSimple(bounds, context);
        int rows = bounds[0];
        bounds[0] = savedRows;
        Cell2 right = Right.BindSimple(bounds, context);
        if (rows > bounds[0])
        {
            bounds[0] = rows;
        }
        if (rows == 1)
        {
            return this;
        }
        ResultFactory copy = CreateEmpty();
        copy.Left = left;
        copy.Right = right;
        return copy;
    }

    public override Cell2 BindDefault(int[] bounds, EvalContext context)
    {
        // Mirrors BindSimple, calling BindDefault on each operand.
        int savedRows = bounds[0];
        Cell2 left = Left.BindDefault(bounds, context);
        int rows = bounds[0];
        bounds[0] = savedRows;
        Cell2 right = Right.BindDefault(bounds, context);
        if (rows > bounds[0])
        {
            bounds[0] = rows;
        }
        if (rows == 1)
        {
            return this;
        }
        ResultFactory copy = CreateEmpty();
        copy.Left = left;
        copy.Right = right;
        return copy;
    }

    public override ICursor WrapAs(EvalContext context, CellFlags flags)
    {
        CacheEntry entry = null;
        ICursor right, left, result, cached;
        Cell2 leftValue, rightValue;
        // Saved so the context's result flags can be restored after the result is handed to the
        // cache.
        CellFlags3 savedFlags = context.ResultFlags;
        if (context.IsVolatile)
        {
            // An existing entry can end the call early. A Target is evaluated in place of this
            // node. A primary cache in a nonzero state yields its stored cursor, sliced unless
            // that cursor's flag is already set.
            entry = Scope;
            if (entry != null)
            {
                if (entry.Target != null)
                {
                    return entry.Target.WrapAs(context, flags);
                }
                if (entry.PrimaryCache != null)
                {
                    if (entry.PrimaryCache.GetState() != 0)
                    {
                        cached = entry.PrimaryCache.GetCursor(context);
                        if (cached != null)
                        {
                            if (!((ComponentBase)cached).GetFlag())
                            {
                                cached = cached.Slice(context);
                            }
                            ((ComponentBase)cached).Handle(context);
                            return cached;
                        }
                    }
                    else
                    {
                        // A primary cache in state zero drops the entry, so this evaluation is not
                        // stored.
                        entry = null;
                    }
                }
                else
                {
                    // An entry without a primary cache is kept, so the result computed below goes
                    // to it through ResolveValue; context flags are cleared first.
                    context.ResetFlags();
                }
            }
            else if (IsDirty)
            {
                // With no entry yet, and IsDirty always true, a new entry is attached before
                // evaluation.
                entry = new CacheEntry();
                SetScope(entry);
                context.ResetFlags();
            }
        }
        left = Emit(Left, context, flags);
        right = Emit(Right, context, flags);
        // When both operands are single cells the result is scalar. A constant operand value is
        // returned wrapped, with the left checked first. Otherwise this node is reused when both
        // values are the operands themselves; if not, a new node of the same operator holds the
        // values.
        if (left.IsSingleCell())
        {
            ((ComponentBase)left).SetFlag(true);
            if (right.IsSingleCell())
            {
                ((ComponentBase)right).SetFlag(true);
                leftValue = left.GetValue(0, 0);
                if (leftValue.IsConstant())
                {
                    return new ScalarTensorWrapper(leftValue, ValueKind4.Operator);
                }
                rightValue = right.GetValue(0, 0);
                if (rightValue.IsConstant())
                {
                    return new ScalarTensorWrapper(rightValue, ValueKind4.Operator);
                }
                if (ReferenceEquals(leftValue, Left) && ReferenceEquals(rightValue, Right))
                {
                    Apply(false);
                    return new ScalarTensorWrapper(this);
                }
                ResultFactory copy = CreateEmpty();
                copy.Left = leftValue;
                copy.Right = rightValue;
                copy.Apply(false);
                return new ScalarTensorWrapper(copy);
            }
            // Left single, right multi-cell: an error on the left fills a view the size of the
            // right with that error. Otherwise the right cursor is filtered, with the left value
            // held alongside the current row and column.
            if (left.Context() == ValueKind4.Error)
            {
                result = new EmptyView(left.GetValue(0, 0), ValueKind4.Operator, right.RowCount(), right.ColumnCount());
            }
            else
            {
                result = new CursorFilter(right, new LeftOperandCursor(context, this, context.CurrentRow, context.CurrentColumn, left.GetValue(0, 0)), context);
            }
        }
        else if (right.IsSingleCell())
        {
            ((ComponentBase)right).SetFlag(true);
            // Mirror case with the right operand as the single cell, sized after the left.
            if (right.Context() == ValueKind4.Error)
            {
                result = new EmptyView(right.GetValue(0, 0), ValueKind4.Operator, left.RowCount(), left.ColumnCount());
            }
            else
            {
                result = new CursorFilter(left, new ResumableChannel(context, this, context.CurrentRow, context.CurrentColumn, right.GetValue(0, 0)), context);
            }
        }
        else
        {
            // Two multi-cell operands go to ArrayViewFactory.BroadcastPair together with a
            // PairOperationResult for this node.
            result = ArrayViewFactory.BroadcastPair(left, right, context, new PairOperationResult(context, this, context.CurrentRow, context.CurrentColumn));
        }
        // Only a volatile evaluation that kept an entry stores the result and restores the saved
        // flags.
        if (context.IsVolatile && entry != null)
        {
            result = entry.ResolveValue(result, context);
            context.ResetFlags(savedFlags);
        }
        return result;
    }

    public override bool MatchesValue(Cell2 other)
    {
        // Structural equality requires the same operator kind byte and matching operands on both
        // sides, checked recursively.
        if (other.Kind() != ValueKind4.Operator)
        {
            return false;
        }
        if (((Container2)other).ValueKind != ValueKind)
        {
            return false;
        }
        ResultFactory factory = (ResultFactory)other;
        return Left.MatchesValue(factory.Left) && Right.MatchesValue(factory.Right);
    }

    public override Cell2 Intersect(Cell2 other)
    {
        // Searches this node first, then the left subtree, then the right, and returns the first
        // match found.
        if (MatchesValue(other))
        {
            return this;
        }
        Cell2 found = Left.Intersect(other);
        if (found != null)
        {
            return found;
        }
        return Right.Intersect(other);
    }

    public override void Visit(IVisitor2 visitor)
    {
        // The visitor may replace each operand, and the returned cells are stored back.
        Left = Left.ApplyVisitor(visitor);
        Right = Right.ApplyVisitor(visitor);
    }

    private sealed class SubtractNode : NumericNode
    {
        /// <summary>
        /// Kind byte compared by MatchesValue; each nested operator returns its own value.
        /// </summary>
        public override byte ValueKind
        {
            get { return 4; }
        }

        public override ResultFactory CreateEmpty()
        {
            return new SubtractNode();
        }

        public override FilterNode CreateResultFactory()
        {
            return FilterNode.CreateOptionalNode();
        }

        public override string GetText()
        {
            return StringPool.Lookup(-187815500);
        }

        public override void AppendTo2(StringBuilder sb, FormatOptions2 format)
        {
            sb.Append('-');
        }

        /// <summary>
        /// Priorities across the nested operators are 1 for ':', 2 for '^', 3 for '*' and 4 for
        /// '-'.
        /// </summary>
        public override int GetPriority()
        {
            return 4;
        }

        protected override Cell2 ComputeNumeric(double value1, double value2, IArithmeticOps helper, bool afterNumeric)
        {
            // Subtraction adds the negated right value, passing afterNumeric through to
            // DoubleComparer.Add.
            return new NumberValue(DoubleComparer.Add(value1, -value2, afterNumeric));
        }
    }

    private sealed class PowerNode : NumericNode
    {
        public override byte ValueKind
        {
            get { return 7; }
        }

        public override ResultFactory CreateEmpty()
        {
            return new PowerNode();
        }

        public override FilterNode CreateResultFactory()
        {
            return FilterNode.CreateConcatNode();
        }

        public override string GetText()
        {
            return StringPool.Lookup(-187800416);
        }

        public override void AppendTo2(StringBuilder sb, FormatOptions2 format)
        {
            sb.Append('^');
        }

        public override int GetPriority()
        {
            return 2;
        }

        protected override Cell2 ComputeNumeric(double value1, double value2, IArithmeticOps helper, bool afterNumeric)
        {
            // Power is computed entirely by WorksheetFunctions.ComputePower.
            return WorksheetFunctions.ComputePower(value1, value2);
        }
    }

    private sealed class RangeNode : BoundsNode
    {
        public override byte ValueKind
        {
            get { return 17; }
        }

        public override ResultFactory CreateEmpty()
        {
            return new RangeNode();
        }

        public override FilterNode CreateResultFactory()
        {
            return FilterNode.CreateChoiceNode();
        }

        public override string GetText()
        {
            return StringPool.Lookup(-187745934);
        }

        public override void AppendTo2(StringBuilder sb, FormatOptions2 format)
        {
            sb.Append(':');
        }

        public override int GetPriority()
        {
            return 1;
        }

        /// <summary>
        /// Builds the bounding area of both areas from the smallest first row and column and the
        /// largest last row and column. Example: rows 2–4, column 1 combined with rows 3–6, columns
        /// 2–3 gives rows 2–6, columns 1–3.
        /// </summary>
        protected override Cell2 IntersectBounds(AreaToken first, AreaToken second, CellRef reference, EvalContext context)
        {
            int firstRow = Math.Min(first.GetFirstRow(), second.GetFirstRow());
            int firstColumn = Math.Min(first.GetFirstColumn(), second.GetFirstColumn());
            AreaToken area;
            int lastRow = Math.Max(first.GetLastRow(), second.GetLastRow());
            int lastColumn = Math.Max(first.GetLastColumn(), second.GetLastColumn());
            // A box that collapses to one cell becomes a single-cell token. A non-null reference
            // selects the overloads that carry it.
            if (firstRow == lastRow && firstColumn == lastColumn)
            {
                if (reference == null)
                {
                    area = AreaToken.Create(firstRow, firstColumn);
                }
                else
                {
                    area = AreaToken.Create(reference, firstRow, firstColumn);
                }
            }
            else if (reference == null)
            {
                area = AreaToken.Create(firstRow, firstColumn, lastRow, lastColumn);
            }
            else
            {
                area = AreaToken.Create(reference, firstRow, firstColumn, lastRow, lastColumn);
            }
            return new ReferenceOperand2(ValueType, area);
        }
    }

    private sealed class MultiplyNode : NumericNode
    {
        public override byte ValueKind
        {
            get { return 5; }
        }

        public override ResultFactory CreateEmpty()
        {
            return new MultiplyNode();
        }

        public override FilterNode CreateResultFactory()
        {
            return FilterNode.CreateEqualityNode();
        }

        public override string GetText()
        {
            return StringPool.Lookup(-187752008);
        }

        public override void AppendTo2(StringBuilder sb, FormatOptions2 format)
        {
            sb.Append('*');
        }

        public override int GetPriority()
        {
            return 3;
        }

        protected override Cell2 ComputeNumeric(double value1, double value2, IArithmeticOps helper, bool afterNumeric)
        {
            // Multiplication is handed to the helper's Multiply.
            return new NumberValue(helper.Multiply(value1, value2));
        }
    }

    private abstract class NumericNode : ResultFactory
    {
        /// <summary>
        /// Numeric operators compute their result from two doubles in ComputeNumeric, while area
        /// operators combine two AreaTokens in IntersectBounds.
        /// </summary>
        protected abstract Cell2 ComputeNumeric(double value1, double value2, IArithmeticOps helper, bool afterNumeric);
    }

    private abstract class BoundsNode : ResultFactory
    {
        protected abstract Cell2 IntersectBounds(AreaToken first, AreaToken second, CellRef reference, EvalContext context);
    }
}
