internal partial class ExpressionNode3 : ValueMatcher
{
    /// <summary>
    /// Each child gets the given kind byte, and this node is passed to its constructor.
    /// </summary>
    internal override ValueMatcher CreateChild(byte kind)
    {
        return new ExpressionNode3(kind, this);
    }

    public override ValueKind4 GetNull
    {
        get
        {
            return ValueKind4.Null;
        }
    }

    public override Cell2 EmptyValue
    {
        get
        {
            return ArgumentSentinels.Empty2;
        }
    }

    /// <summary>
    /// Only the Empty kind goes to OnMatch, just as only an empty cell does in Accepts. Everything
    /// else goes to OnMismatch.
    /// </summary>
    public override bool Matches(ValueKind11 kind, object value)
    {
        if (kind == ValueKind11.Empty)
        {
            return OnMatch();
        }
        return OnMismatch();
    }

    public override bool Accepts(Cell2 cell)
    {
        if (cell.IsEmpty())
        {
            return OnMatch();
        }
        return OnMismatch();
    }

    /// <summary>
    /// AlwaysAccepts is true for any cell, and GetPriority and Compare both return 0, so no cell
    /// ranks above another.
    /// </summary>
    public override bool AlwaysAccepts(Cell2 cell)
    {
        return true;
    }

    public override int GetPriority(Cell2 cell)
    {
        return 0;
    }

    public override int Compare(Cell2 first, Cell2 second)
    {
        return 0;
    }
}
