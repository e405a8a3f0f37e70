/// <summary>
/// Acts as a pass-through filter that reports itself as non-blocking, writes no layout data, and
/// returns its layout name from the string table.
/// </summary>
internal sealed class NullTransform : PassThroughStreamFilter
{
    public NullTransform()
    {
    }

    internal override bool IsBlocking()
    {
        return false;
    }

    internal override void ApplyLayout(IBinaryWriter writer)
    {
    }

    internal override string GetLayoutName()
    {
        return StringTable2.Lookup(-2076958431);
    }
}
