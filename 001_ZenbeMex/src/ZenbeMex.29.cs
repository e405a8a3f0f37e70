/*
 * Supplies enumeration and cell-navigation pieces for a table-based document. A family of nested
 * cursor classes each capture what their host gives them at construction, and ItemList wraps an
 * ArrayList behind a ListEntry-typed IList. ChainedEnumerator lazily evaluates a scope expression
 * and writes each item into a scope variable. DataReaderEnumerable walks an IDataReader forward
 * only. ParsedDirective.Parse turns a keyword into one of four directions relative to the
 * containing table cell. StepLimitCondition and ColumnWidthStepper switch on that directive's
 * Kind: the first steps left or right by cells, the second steps up or down by rows and picks the
 * cell whose right edge lines up with the starting cell's.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;

internal sealed partial class ItemSourceHost
{
    private sealed partial class ItemSource : IEnumerable
    {
        internal sealed partial class ItemCursor : IEnumerator
        {
            /// <summary>
            /// Takes the host's source once at construction; the other nested cursors in this file
            /// follow the same pattern with their own host types.
            /// </summary>
            internal ItemCursor(ItemSourceHost host)
            {
                source = host.GetSource();
            }
        }
    }
}

internal sealed partial class StepLimitCondition : DirectiveBase
{
    /// <summary>
    /// Left maps to a step of -1 and Right to +1. Any other kind goes to HandleUnexpectedKind and
    /// returns without assigning step.
    /// </summary>
    internal StepLimitCondition(ParsedDirective parsed) : base(parsed)
    {
        switch (parsed.Kind())
        {
            case DirectiveKind.Left:
                step = -1;
                return;
            case DirectiveKind.Right:
                step = 1;
                return;
            default:
                DirectiveBase.HandleUnexpectedKind();
                return;
        }
    }

    /// <summary>
    /// Shifts the current position by one cell in the chosen direction and returns whatever
    /// MoveByCells reports.
    /// </summary>
    protected override bool TryMove()
    {
        return current.MoveByCells(step);
    }
}

internal sealed partial class ReaderSourceHost
{
    private sealed partial class FirstSource : IEnumerable
    {
        internal sealed partial class FirstCursor : IEnumerator
        {
            /// <summary>
            /// Like the other cursors, it reads its source from the host when created.
            /// </summary>
            internal FirstCursor(ReaderSourceHost host)
            {
                source = host.GetSource();
            }
        }
    }

    private sealed partial class SecondSource : IEnumerable
    {
        internal sealed partial class SecondCursor : IEnumerator
        {
            /// <summary>
            /// Same capture as FirstCursor, on the same host type.
            /// </summary>
            internal SecondCursor(ReaderSourceHost host)
            {
                source = host.GetSource();
            }
        }
    }
}

internal sealed partial class ItemList : IList, ICollection, IEnumerable
{
    /// <summary>
    /// Backing store for every member. All calls forward to this ArrayList, so ordering, capacity
    /// and index range errors come from it.
    /// </summary>
    public ItemList()
    {
        items = new ArrayList();
    }

    public IEnumerator GetEnumerator()
    {
        return items.GetEnumerator();
    }

    public int Count
    {
        get
        {
            return items.Count;
        }
    }

    /// <summary>
    /// The untyped IList path throws ArgumentException for anything that is not a ListEntry. This
    /// includes null, since a null reference fails the is test. The typed Add overload below skips
    /// this check.
    /// </summary>
    int IList.Add(object value)
    {
        if (!(value is ListEntry))
        {
            throw new ArgumentException(StringDecoder.Decode(-1689981968), StringDecoder.Decode(-1689983565));
        }
        return items.Add(value);
    }

    /// <summary>
    /// The parameter type already restricts the value to ListEntry, but a null entry is accepted
    /// here because nothing tests for it.
    /// </summary>
    public int Add(ListEntry entry)
    {
        return items.Add(entry);
    }

    public void Clear()
    {
        items.Clear();
    }

    /// <summary>
    /// Contains, IndexOf, Insert and Remove repeat the same type guard on their untyped paths. A
    /// non-ListEntry argument therefore throws instead of returning false or -1.
    /// </summary>
    bool IList.Contains(object value)
    {
        if (!(value is ListEntry))
        {
            throw new ArgumentException(StringDecoder.Decode(-1689981968), StringDecoder.Decode(-1689983612));
        }
        return items.Contains(value);
    }

    public bool Contains(ListEntry entry)
    {
        return items.Contains(entry);
    }

    int IList.IndexOf(object value)
    {
        if (!(value is ListEntry))
        {
            throw new ArgumentException(StringDecoder.Decode(-1689981968), StringDecoder.Decode(-1689983591));
        }
        return items.IndexOf(value);
    }

    public int IndexOf(ListEntry entry)
    {
        return items.IndexOf(entry);
    }

    /// <summary>
    /// ArrayList.Insert accepts any index from 0 to Count, where Count appends; other indexes throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    void IList.Insert(int index, object value)
    {
        if (!(value is ListEntry))
        {
            throw new ArgumentException(StringDecoder.Decode(-1689981968), StringDecoder.Decode(-1689983598));
        }
        items.Insert(index, value);
    }

    public void Insert(int index, ListEntry entry)
    {
        items.Insert(index, entry);
    }

    /// <summary>
    /// ArrayList.Remove removes only the first equal occurrence and does nothing when the entry is
    /// absent.
    /// </summary>
    void IList.Remove(object value)
    {
        if (!(value is ListEntry))
        {
            throw new ArgumentException(StringDecoder.Decode(-1689981968), StringDecoder.Decode(-1689983641));
        }
        items.Remove(value);
    }

    public void Remove(ListEntry entry)
    {
        items.Remove(entry);
    }

    public void RemoveAt(int index)
    {
        items.RemoveAt(index);
    }

    public bool IsFixedSize
    {
        get
        {
            return items.IsFixedSize;
        }
    }

    public bool IsReadOnly
    {
        get
        {
            return items.IsReadOnly;
        }
    }

    /// <summary>
    /// Reads straight from the ArrayList and casts. A null stored through a typed overload comes
    /// back as null.
    /// </summary>
    public ListEntry ItemAt(int index)
    {
        return (ListEntry)items[index];
    }

    /// <summary>
    /// IndexerName makes this indexer compile to a property named Entry instead of Item. Both
    /// accessors route through the explicit IList indexer, so typed writes also pass the setter's
    /// type guard.
    /// </summary>
    [IndexerName("Entry")]
    public ListEntry this[int index]
    {
        get
        {
            return (ListEntry)((IList)this)[index];
        }
        set
        {
            ((IList)this)[index] = value;
        }
    }

    object IList.this[int index]
    {
        get
        {
            return items[index];
        }
        // Writes are guarded like Add. Reads are not, because only guarded or typed values can get
        // in.
        set
        {
            if (!(value is ListEntry))
            {
                throw new ArgumentException(StringDecoder.Decode(-1689981968), StringDecoder.Decode(-1689983624));
            }
            items[index] = value;
        }
    }

    public void CopyTo(Array array, int index)
    {
        items.CopyTo(array, index);
    }

    /// <summary>
    /// Copies into a typed array starting at index. ArrayList.CopyTo throws if the array has too
    /// little room from that index.
    /// </summary>
    public void CopyTo2(ListEntry[] array, int index)
    {
        items.CopyTo(array, index);
    }

    public object SyncRoot
    {
        get
        {
            return items.SyncRoot;
        }
    }

    public bool IsSynchronized
    {
        get
        {
            return items.IsSynchronized;
        }
    }
}

internal sealed partial class ChainedEnumerator : IScriptContext, IEnumerable, IEnumerator
{
    /// <summary>
    /// Position starts at -1, meaning no item yet. The scope supplies both the expression to
    /// iterate and the variable that receives each item.
    /// </summary>
    internal ChainedEnumerator(IterationScope scope)
    {
        position = -1;
        source = scope;
    }

    /// <summary>
    /// Interns, once per type, the two member names that Resolve recognises.
    /// </summary>
    static ChainedEnumerator()
    {
        FirstMemberName = StringPool.Intern(StringDecoder.Decode(-1689691274));
        SecondMemberName = StringPool.Intern(StringDecoder.Decode(-1689691324));
    }

    /// <summary>
    /// Returns itself after a non-finished reset, so each foreach restarts the sequence. Two
    /// enumerations at once would share one state.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        ResetState(false);
        return this;
    }

    /// <summary>
    /// Reads from the wrapped enumerator, which ResetState sets to null. It only has a value after
    /// TryAdvance has returned true and before the sequence ends.
    /// </summary>
    object IEnumerator.Current
    {
        get
        {
            return currentEnumerator.GetCurrent();
        }
    }

    [Preserve]
    bool IEnumerator.MoveNext()
    {
        return TryAdvance();
    }

    /// <summary>
    /// Evaluates the scope expression on the first advance after a reset and caches its enumerator;
    /// later calls only step it.
    /// </summary>
    internal bool TryAdvance()
    {
        // Once finished, calls return false without evaluating again until Reset or GetEnumerator
        // clears the flag.
        if (finished)
        {
            return false;
        }

        if (currentEnumerator == null)
        {
            // The cast throws InvalidCastException for a non-null value that is not enumerable. A
            // null value ends the sequence at once and marks it finished.
            IEnumerable values = (IEnumerable)source.GetExpression().Evaluate();
            if (values == null)
            {
                finished = true;
                return false;
            }
            currentEnumerator = new EnumeratorWrapper(values.GetEnumerator());
        }
        // Each item is written to the scope variable before true is returned. Position counts
        // items from 0: after three successful calls it is 2.
        if (currentEnumerator.MoveNext())
        {
            source.Variable().SetCurrent(currentEnumerator.GetCurrent());
            position++;
            return true;
        }
        // At the end the variable is cleared and finished is set, so the next call returns false
        // instead of evaluating the expression again.
        ResetState(true);
        return false;
    }

    void IEnumerator.Reset()
    {
        ResetState(false);
    }

    /// <summary>
    /// Shared by Reset, GetEnumerator and the end of the sequence; only the end passes true.
    /// </summary>
    private void ResetState(bool isFinished)
    {
        source.Variable().ClearCurrent();
        position = -1;
        currentEnumerator = null;
        finished = isFinished;
    }

    /// <summary>
    /// Resolves a member only on the scope's own variable and only with zero arguments. The first
    /// interned name yields a BoolValueResult holding true and the second one holding false. Every
    /// other case returns null.
    /// </summary>
    IObjectResult IScriptContext.Resolve(IObjectResult target, string name, IObjectResult[] arguments, CallContext context)
    {
        if (target != source.Variable())
        {
            return null;
        }
        if (arguments.Length != 0)
        {
            return null;
        }
        if (string.Equals(name, FirstMemberName))
        {
            return new BoolValueResult(this, true);
        }
        if (string.Equals(name, SecondMemberName))
        {
            return new BoolValueResult(this, false);
        }
        return null;
    }

    /// <summary>
    /// The remaining lookups return null for every input.
    /// </summary>
    IObjectResult IScriptContext.Resolve(IObjectResult target, string name, CallContext context)
    {
        return null;
    }

    IValueResult IScriptContext.Resolve(IValueResult value, CallContext context)
    {
        return null;
    }

    IValueResult IScriptContext.ResolvePrefix(IValueResult value, CallContext context)
    {
        return null;
    }

    IValueResult IScriptContext.ResolvePostfix(IValueResult value, CallContext context)
    {
        return null;
    }

    internal bool IsFinished()
    {
        return finished;
    }

    private sealed partial class BoolValueResult : IObjectResult, IValueResult
    {
        /// <summary>
        /// Keeps a back-reference to the enumerator plus the flag chosen in Resolve.
        /// </summary>
        internal BoolValueResult(ChainedEnumerator enumerator, bool value)
        {
            owner = enumerator;
            flag = value;
        }
    }
}

internal sealed partial class ChildSource
{
    private sealed partial class ChildItems : IEnumerable
    {
        internal sealed partial class ChildCursor : IEnumerator
        {
            internal ChildCursor(ChildSource host)
            {
                source = host.GetSource();
            }
        }
    }
}

internal sealed partial class DataReaderEnumerable : IEnumerable, IEnumerator
{
    /// <summary>
    /// Nothing here closes or disposes the reader.
    /// </summary>
    internal DataReaderEnumerable(System.Data.IDataReader dataReader)
    {
        reader = dataReader;
    }

    /// <summary>
    /// The object is its own enumerator. Enumerating it a second time continues from wherever the
    /// reader stands.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return this;
    }

    /// <summary>
    /// Each call advances the reader one row. An empty result set gives false on the first call.
    /// </summary>
    bool IEnumerator.MoveNext()
    {
        return reader.Read();
    }

    /// <summary>
    /// IDataReader offers no way to rewind, so Reset is refused.
    /// </summary>
    void IEnumerator.Reset()
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Every item is the same reader object, positioned on the current row. Values must be read
    /// before the next MoveNext.
    /// </summary>
    object IEnumerator.Current
    {
        get
        {
            return reader;
        }
    }
}

internal sealed partial class RowSource
{
    private sealed partial class RowItems : IEnumerable
    {
        internal sealed partial class RowCursor : IEnumerator
        {
            internal RowCursor(RowSource host)
            {
                source = host.GetSource();
            }
        }
    }
}

internal sealed partial class ValueSource
{
    private sealed partial class ValueItems : IEnumerable
    {
        internal sealed partial class ValueCursor : IEnumerator
        {
            internal ValueCursor(ValueSource host)
            {
                source = host.GetSource();
            }
        }
    }
}

internal sealed partial class NodeSource
{
    private sealed partial class NodeItems : IEnumerable
    {
        internal sealed partial class NodeCursor : IEnumerator
        {
            internal NodeCursor(NodeSource host)
            {
                source = host.GetSource();
            }
        }
    }
}

internal sealed partial class GroupSource
{
    private sealed partial class GroupItems : IEnumerable
    {
        internal sealed partial class GroupCursor : IEnumerator
        {
            internal GroupCursor(GroupSource host)
            {
                source = host.GetSource();
            }
        }
    }
}

internal sealed partial class ColumnWidthStepper : DirectiveBase
{
    /// <summary>
    /// Above steps by -1 row and Below by +1. The target is the starting cell's right edge,
    /// measured before any move.
    /// </summary>
    internal ColumnWidthStepper(ParsedDirective parsed) : base(parsed)
    {
        switch (parsed.Kind())
        {
            case DirectiveKind.Above:
                direction = -1;
                break;
            case DirectiveKind.Below:
                direction = 1;
                break;
            default:
                DirectiveBase.HandleUnexpectedKind();
                break;
        }
        targetWidth = MeasureRightEdge(current.GetCell());
    }

    /// <summary>
    /// Sums the widths of the cells in the row from the first through this one. For example, widths
    /// 10, 20, 30 with the cell at index 1 give 30.
    /// </summary>
    private static double MeasureRightEdge(ZenbeMex.Tables.Cell cell)
    {
        double width = 0.0;
        ZenbeMex.Tables.Row row = cell.ParentRow;
        for (int index = 0; index <= cell.GetIndexInRow(); index++)
        {
            width += row.Cells[index].CellFormat.Width;
        }
        return width;
    }

    protected override bool TryMove()
    {
        // Once the fallback below has fired, completed blocks any further move.
        if (completed)
        {
            return false;
        }
        bool moved = current.MoveByRows(direction);
        if (moved)
        {
            bool adjacent;
            // In the row just reached, picks the cell whose span reaches the target edge and makes
            // it current.
            moved = SelectCellAtWidth();
            if (!moved)
            {
                // If no cell reaches the edge and the new row is directly next to the starting
                // row, falls back to the starting cell's index, counted from cell 0. It then
                // finishes after this one move; a non-adjacent row simply returns false.
                adjacent = (Math.Abs(current.GetRowIndex() - directive.Document().GetRowIndex()) == 1);
                if (adjacent)
                {
                    current.SetCellIndex(0);
                    moved = current.MoveByCells(directive.Document().GetCellIndex());
                    completed = true;
                }
            }
        }
        return moved;
    }

    private bool SelectCellAtWidth()
    {
        // Looks up the row at current's index in the starting cell's table, not in current's own
        // table.
        ZenbeMex.Tables.CellCollection cells = directive.Document().GetCell().GetParentTable().Rows[current.GetRowIndex()].Cells;
        double left = 0.0;
        int index;
        bool found = false;
        // Accumulates right edges and takes the first cell whose right edge is at least the
        // target, less 1E-13 to absorb rounding. With target 30 and widths 15, 15, 40, the edges
        // are 15 then 30, so index 1 is chosen.
        for (index = 0; index < cells.Count; index++)
        {
            double right = left + cells[index].CellFormat.Width;
            found = (right >= targetWidth - 1E-13);
            if (found)
            {
                break;
            }
            left = right;
        }
        // When no right edge reaches the target, current is left unchanged and false is returned.
        if (found)
        {
            current = new DocumentWrapper(cells[index]);
        }
        return found;
    }
}

internal sealed partial class LinkSource
{
    private sealed partial class LinkItems : IEnumerable
    {
        internal sealed partial class LinkCursor : IEnumerator
        {
            /// <summary>
            /// Captures the host's source, as the other cursors do.
            /// </summary>
            internal LinkCursor(LinkSource host)
            {
                source = host.GetSource();
            }
        }
    }
}

internal sealed partial class TokenSource
{
    private sealed partial class TokenItems : IEnumerable
    {
        internal sealed partial class TokenCursor : IEnumerator
        {
            /// <summary>
            /// Captures the host's source, as the other cursors do.
            /// </summary>
            internal TokenCursor(TokenSource host)
            {
                source = host.GetSource();
            }
        }
    }
}

internal abstract partial class BaseItemSource : IEnumerable
{
    private sealed partial class BaseCursor : IEnumerator
    {
        /// <summary>
        /// Unlike the other cursors, keeps the host itself rather than a source read from it.
        /// </summary>
        internal BaseCursor(BaseItemSource host)
        {
            owner = host;
        }
    }
}

internal sealed partial class AttributeSource
{
    private sealed partial class AttributeItems : IEnumerable
    {
        internal sealed partial class AttributeCursor : IEnumerator
        {
            /// <summary>
            /// Captures the host's source, as the other cursors do.
            /// </summary>
            internal AttributeCursor(AttributeSource host)
            {
                source = host.GetSource();
            }
        }
    }
}

internal sealed partial class ParsedDirective : IDirective, IEnumerable
{
    internal ParsedDirective(DocumentWrapper start, DirectiveKind directiveKind)
    {
        document = start;
        kind = directiveKind;
    }

    /// <summary>
    /// There are three possible outcomes. Null with directive still null means the keyword is not
    /// one of the four directions. Null with directive set means success. A result object means the
    /// keyword matched but cannot apply here.
    /// </summary>
    internal static DirectiveResult Parse(EvaluationContext context, string keyword, out IDirective directive)
    {
        directive = null;
        // Compares the upper-cased keyword, so case is ignored. Three spellings map to each of the
        // four directions.
        string upper = keyword.ToUpper();
        DirectiveKind parsedKind;
        if (upper == StringDecoder.Decode(-1689594168) || upper == StringDecoder.Decode(-1689594148) || upper == StringDecoder.Decode(-1689594159))
        {
            parsedKind = DirectiveKind.Above;
        }
        else if (upper == StringDecoder.Decode(-1689594211) || upper == StringDecoder.Decode(-1689594223) || upper == StringDecoder.Decode(-1689594267))
        {
            parsedKind = DirectiveKind.Below;
        }
        else if (upper == StringDecoder.Decode(-1689594204) || upper == StringDecoder.Decode(-1689594183) || upper == StringDecoder.Decode(-1689594227))
        {
            parsedKind = DirectiveKind.Left;
        }
        else if (upper == StringDecoder.Decode(-1689594248) || upper == StringDecoder.Decode(-1689594292) || upper == StringDecoder.Decode(-1689594301))
        {
            parsedKind = DirectiveKind.Right;
        }
        else
        {
            return null;
        }

        // A direction needs a containing table cell; without one, Parse yields an error result.
        if (context.GetContainingCell() == null)
        {
            return new ErrorResult(StringDecoder.Decode(-1689594287));
        }
        DocumentWrapper start = new DocumentWrapper(context.GetContainingCell());
        // Moving off the top or left edge gives the same error result. Moving past the bottom or
        // right edge gives ZeroWidthResult(0.0) and no directive.
        switch (parsedKind)
        {
            case DirectiveKind.Above:
            {
                if (start.IsFirstRow())
                {
                    return new ErrorResult(StringDecoder.Decode(-1689594319));
                }
                break;
            }
            case DirectiveKind.Below:
            {
                if (start.IsLastRow())
                {
                    return new ZeroWidthResult(0.0);
                }
                break;
            }
            case DirectiveKind.Left:
            {
                if (start.IsFirstCell())
                {
                    return new ErrorResult(StringDecoder.Decode(-1689594319));
                }
                break;
            }
            case DirectiveKind.Right:
            {
                if (start.IsLastCell())
                {
                    return new ZeroWidthResult(0.0);
                }
                break;
            }
            default:
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        directive = new ParsedDirective(start, parsedKind);
        return null;
    }

    /// <summary>
    /// Enumeration is delegated to DirectiveBase.Enumerate with this directive.
    /// </summary>
    [Preserve]
    IEnumerator IEnumerable.GetEnumerator()
    {
        return DirectiveBase.Enumerate(this);
    }

    /// <summary>
    /// This directive reports no explicit start cell, end cell or range.
    /// </summary>
    bool IDirective.HasStartCell()
    {
        return false;
    }

    bool IDirective.HasEndCell()
    {
        return false;
    }

    DocumentWrapper IDirective.StartCell()
    {
        return null;
    }

    DocumentWrapper IDirective.EndCell()
    {
        return null;
    }

    /// <summary>
    /// Horizontal directions fall back to EmptyResult.Instance and vertical ones to
    /// ZeroWidthResult(0.0).
    /// </summary>
    DirectiveResult IDirective.GetEmptyValue()
    {
        DirectiveMode mode = Mode();
        if (mode == DirectiveMode.Horizontal)
        {
            return EmptyResult.Instance;
        }
        if (mode != DirectiveMode.Vertical)
        {
            throw new ArgumentOutOfRangeException();
        }
        return new ZeroWidthResult(0.0);
    }

    bool IDirective.IsExplicitRange()
    {
        return false;
    }

    internal DocumentWrapper Document()
    {
        return document;
    }

    internal DirectiveKind Kind()
    {
        return kind;
    }

    /// <summary>
    /// Above and Below are vertical and Left and Right horizontal; any other kind throws.
    /// </summary>
    internal DirectiveMode Mode()
    {
        DirectiveKind current = Kind();
        DirectiveMode result;
        switch (current)
        {
            case DirectiveKind.Above:
            case DirectiveKind.Below:
            {
                result = DirectiveMode.Vertical;
                break;
            }
            case DirectiveKind.Left:
            case DirectiveKind.Right:
            {
                result = DirectiveMode.Horizontal;
                break;
            }
            default:
            {
                throw new ArgumentOutOfRangeException();
            }
        }
        return result;
    }
}

internal sealed partial class PairSource
{
    private sealed partial class FirstItems : IEnumerable
    {
        internal sealed partial class FirstCursor : IEnumerator
        {
            /// <summary>
            /// Takes the PairSource host's source when created.
            /// </summary>
            internal FirstCursor(PairSource host)
            {
                source = host.GetSource();
            }
        }
    }

    private sealed partial class SecondItems : IEnumerable
    {
        internal sealed partial class SecondCursor : IEnumerator
        {
            /// <summary>
            /// Same capture as FirstCursor, on the same PairSource host.
            /// </summary>
            internal SecondCursor(PairSource host)
            {
                source = host.GetSource();
            }
        }
    }
}
