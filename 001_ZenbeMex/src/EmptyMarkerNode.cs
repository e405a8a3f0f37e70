/// <summary>
/// Node whose IsEmpty always returns false and whose SetKind does nothing; GetKind returns a fixed
/// string-table value.
/// </summary>
internal sealed class EmptyMarkerNode : ipp
{
    public EmptyMarkerNode()
    {
    }

    internal override bool IsEmpty()
    {
        return false;
    }

    internal override void SetKind(AttributeWriter2 value)
    {
    }

    internal override string GetKind()
    {
        return StringTable.cgza(1247085061);
    }
}
