/// <summary>
/// Layout node that passes both arguments to its base and whose ToString returns a fixed table
/// string.
/// </summary>
internal sealed class WrappedFailure : LayoutNode2
{
    internal WrappedFailure(StringSlice thisParameter, LayoutNode2 baseParameter) : base(thisParameter, baseParameter)
    {
    }

    /// @inheritdoc
    public override string ToString()
    {
        return StringTable.Lookup(678623900);
    }
}
