/*
 * Decorates an ICursor. Almost every member passes straight through to the wrapped cursor. Members
 * that produce another cursor send it through the abstract Wrap, so a subclass's decoration
 * carries over to columns, rows, sequences, iterators, transposes and slices. Subclasses supply
 * Wrap and override only what they change. GetFlag, SetFlag and Handle cast the inner cursor to
 * ComponentBase, and Get casts it to DescriptorBase, so the wrapped cursor must derive from those
 * types or an InvalidCastException is thrown.
 */
using System;

internal abstract class ForwardingNode : CellRange7
{
    /// <summary>
    /// Set once per node. Every derived cursor is wrapped by a new node rather than replacing this
    /// one.
    /// </summary>
    protected readonly ICursor inner;

    protected ForwardingNode(ICursor cursor)
    {
        inner = cursor;
    }

    /// <summary>
    /// Called on each cursor obtained from inner. It should return a subclass node around the
    /// cursor so that the same behavior applies to it.
    /// </summary>
    protected abstract ICursor Wrap(ICursor cursor);

    /// <summary>
    /// The read-only queries from here on report the inner cursor's values unchanged, so sizes,
    /// positions and bounds are those of the wrapped cursor.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override ValueKind4 Context()
    {
        return inner.Context();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int RowCount()
    {
        return inner.RowCount();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int ColumnCount()
    {
        return inner.ColumnCount();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int CellCount()
    {
        return inner.CellCount();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int CurrentRow()
    {
        return inner.CurrentRow();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int CurrentColumn()
    {
        return inner.CurrentColumn();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int CurrentIndex()
    {
        return inner.CurrentIndex();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Cell2 Current()
    {
        return inner.Current();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsSingleCell()
    {
        return inner.IsSingleCell();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsRowWise()
    {
        return inner.IsRowWise();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsColumnWise()
    {
        return inner.IsColumnWise();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsReadOnly()
    {
        return inner.IsReadOnly();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsEmpty()
    {
        return inner.IsEmpty();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsFiltered()
    {
        return inner.IsFiltered();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int LastRow()
    {
        return inner.LastRow();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int FirstRow()
    {
        return inner.FirstRow();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int LastColumn()
    {
        return inner.LastColumn();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int FirstColumn()
    {
        return inner.FirstColumn();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int LastIndex()
    {
        return inner.LastIndex();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override int FirstIndex()
    {
        return inner.FirstIndex();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Cell2 MinValue()
    {
        return inner.MinValue();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Cell2 FirstDefined()
    {
        return inner.FirstDefined();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsMerged()
    {
        return inner.IsMerged();
    }

    /// <summary>
    /// Reset and MoveNext move the shared inner cursor. Iterating through this node therefore also
    /// moves inner for anyone else holding it.
    /// </summary>
    public override void Reset()
    {
        inner.Reset();
    }

    public override bool MoveNext()
    {
        return inner.MoveNext();
    }

    public override bool Contains(int row, int column)
    {
        return inner.Contains(row, column);
    }

    public override bool IsValidIndex(int index)
    {
        return inner.IsValidIndex(index);
    }

    public override Cell2 GetValue(int row, int column)
    {
        return inner.GetValue(row, column);
    }

    /// <summary>
    /// When IsRowWise is true, this node itself is returned whatever the index. Otherwise the inner
    /// column at that index is wrapped. For example, Column(3) on a row-wise node returns this.
    /// </summary>
    public override ICursor Column(int index)
    {
        if (IsRowWise())
        {
            return this;
        }
        return Wrap(inner.Column(index));
    }

    /// <summary>
    /// Mirror of Column: when IsColumnWise is true this node is returned, and otherwise the inner
    /// row is wrapped.
    /// </summary>
    public override ICursor GetRow(int index)
    {
        if (IsColumnWise())
        {
            return this;
        }
        return Wrap(inner.GetRow(index));
    }

    public override bool IsFirstResult(Cell2 cell)
    {
        return inner.IsFirstResult(cell);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool GetFlag()
    {
        // The flag lives on the inner object, so setting it through this node changes it for the
        // inner cursor as well.
        ComponentBase obj = (ComponentBase)inner;
        return obj.GetFlag();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetFlag(bool value)
    {
        ComponentBase obj = (ComponentBase)inner;
        obj.SetFlag(value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsSparse()
    {
        return inner.IsSparse();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool CanWrite()
    {
        return inner.CanWrite();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetWrap(bool value)
    {
        inner.SetWrap(value);
    }

    public override void Handle(EvalContext evalContext)
    {
        ComponentBase obj = (ComponentBase)inner;
        obj.Handle(evalContext);
    }

    /// <summary>
    /// The same bounds array reaches inner, so any values it writes are visible to the caller.
    /// MergeBounds2 below behaves the same way.
    /// </summary>
    public override bool MergeBounds4(EvalContext evalContext, int[] bounds)
    {
        return inner.MergeBounds4(evalContext, bounds);
    }

    public override bool MergeBounds2(EvalContext evalContext, int[] bounds)
    {
        return inner.MergeBounds2(evalContext, bounds);
    }

    public override ICursor CreateSequence()
    {
        return Wrap(inner.CreateSequence());
    }

    public override ICursor CreateIterator()
    {
        return Wrap(inner.CreateIterator());
    }

    public override ICursor Get(EvalContext evalContext)
    {
        // When Get gives back inner itself, this node is returned and no new wrapper is made, so
        // the identity of an unchanged result is kept. Any other cursor is wrapped.
        ICursor cursor = ((DescriptorBase)inner).Get(evalContext);
        if (cursor != inner)
        {
            return Wrap(cursor);
        }
        return this;
    }

    /// <summary>
    /// A null transpose is returned as null and is not wrapped.
    /// </summary>
    public override ICursor Transpose()
    {
        ICursor cursor = inner.Transpose();
        if (cursor == null)
        {
            return null;
        }
        return Wrap(cursor);
    }

    /// <summary>
    /// Unlike Transpose, there is no null test here: whatever Slice returns goes to Wrap.
    /// </summary>
    public override ICursor Slice(EvalContext evalContext)
    {
        return Wrap(inner.Slice(evalContext));
    }
}
