/// <summary>
/// Category list that yields a labeled category for each non-null string argument and a boundary
/// tick otherwise, and that can also read names counted from the end.
/// </summary>
internal sealed class ReversedNameList : FieldCode4
{
    internal ReversedNameList(int count) : base(count, AxisKind2.Category)
    {
    }

    internal override DataPoint GetItemAt(int index)
    {
        if (index < 0 || index >= ArgumentCount() || GetArguments()[index] == null) {
            return new BoundaryTick(BaseIndex(), MaxIndex());
        }
        return new LabeledCategory(BaseIndex(), (string)GetArguments()[index]);
    }

    internal string GetNameFromEnd(int index)
    {
        // Index 0 gives the last argument: with three arguments, index 1 reads argument 1 and
        // index 2 reads argument 0.
        if (index >= ArgumentCount()) {
            return null;
        }
        return (string)GetArguments()[ArgumentCount() - index - 1];
    }

    internal override double MaxIndex()
    {
        return BaseIndex() + 1;
    }
}
