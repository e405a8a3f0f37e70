/*
 * Exception that records where a reading error happened, taking positions from the state object
 * passed in. The constructor stores the state's total as Code, then fills Info, Row, Column and
 * Line by the state's runtime kind. A glyph map supplies its entry at offset 1, an attribute store
 * goes through Resolve, a CharReader gives its own row and column, and any other state sets only
 * Line. ResolveValue later reads one position back using the same checks. Source and Data hide the
 * Exception members of the same names, so code typed as Exception sees the base members instead.
 */
using System;

internal class ReaderException : Exception
{
    /// <summary>
    /// NonSerialized leaves the state object out when the exception is serialized.
    /// </summary>
    [NonSerialized]
    protected new ICounterState Source;

    protected int Code;

    protected IGlyphEntry Info;

    protected new object Data;

    protected int Line;

    protected int Row;

    protected int Column;

    internal bool IsFallback;

    internal ReaderException(string message, Exception inner, ICounterState state)
        : base(message, inner)
    {
        this.Source = state;
        this.Code = state.Total();
        // A glyph map that is also an attribute store or CharReader can have Row and Column
        // overwritten by the later branches.
        if (state is IGlyphMap)
        {
            this.Info = ((IGlyphMap)state).GetEntryAt(1);
            this.Row = this.Info.GetRow();
            this.Column = this.Info.GetRightEdge();
        }

        if (state is IAttributeStore)
        {
            this.Resolve(state);
            return;
        }

        if (state is CharReader)
        {
            this.Line = state.Adjust(1);
            this.Row = ((CharReader)state).GetRow();
            this.Column = ((CharReader)state).GetColumn();
            return;
        }

        this.Line = state.Adjust(1);
    }

    internal ICounterState GetSource() => this.Source;

    internal void SetSource(ICounterState value) => this.Source = value;

    internal int GetCode() => this.Code;

    internal void SetCode(int value) => this.Code = value;

    internal IGlyphEntry GetInfo() => this.Info;

    internal void SetInfo(IGlyphEntry value) => this.Info = value;

    internal object GetData() => this.Data;

    internal void SetData(object value) => this.Data = value;

    internal int GetLine() => this.Line;

    internal void SetLine(int value) => this.Line = value;

    internal int GetColumn() => this.Column;

    internal void SetColumn(int value) => this.Column = value;

    internal int GetRow() => this.Row;

    internal void SetRow(int value) => this.Row = value;

    public virtual int ResolveValue()
    {
        // The checks run in the constructor's order, so a state that is both map and store returns
        // Info's left edge.
        if (this.Source is IGlyphMap)
        {
            return this.Info.GetLeftEdge();
        }

        if (this.Source is IAttributeStore)
        {
            return ((IAttributeStore)this.Source).GetAccessor().GetPosition(this.Data);
        }

        return this.Line;
    }

    protected void Resolve(ICounterState state)
    {
        IAttributeStore store = (IAttributeStore)state;
        this.Data = store.GetValueAt(1);
        IObjectAccessor accessor = store.GetAccessor();
        // A null result falls through to the tree-node or position handling below.
        IGlyphEntry info = accessor.ToQuery(this.Data);
        if (info != null)
        {
            this.Info = info;
            // A row of zero or less counts as unknown, so earlier values at offsets -1, -2 and so
            // on are tried until one has a positive row or GetValueAt returns null.
            if (info.GetRow() <= 0)
            {
                int offset = -1;
                object value = store.GetValueAt(offset);
                while (value != null)
                {
                    IGlyphEntry candidate = accessor.ToQuery(value);
                    if (candidate != null && candidate.GetRow() > 0)
                    {
                        this.Row = candidate.GetRow();
                        this.Column = candidate.GetRightEdge();
                        this.IsFallback = true;
                        return;
                    }

                    offset--;
                    value = store.GetValueAt(offset);
                }

                // If no earlier value has a row, Row and Column keep their defaults and Info stays
                // the rowless entry.
                return;
            }

            this.Row = info.GetRow();
            this.Column = info.GetRightEdge();
            return;
        }

        // Tree nodes give their row and size directly, and only an ErrorResult also supplies Info.
        if (this.Data is ITreeNode)
        {
            this.Row = ((ITreeNode)this.Data).GetRow();
            this.Column = ((ITreeNode)this.Data).GetSize();
            if (this.Data is ErrorResult)
            {
                this.Info = ((ErrorResult)this.Data).GetEntry();
                return;
            }
        }
        else
        {
            // Other values get an Info built from the accessor's position and node name, with Row
            // and Column left unset.
            int position = accessor.GetPosition(this.Data);
            string name = accessor.GetNodeName(this.Data);
            this.Info = new TokenSpan(position, name);
        }
    }
}
