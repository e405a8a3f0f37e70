/// <summary>
/// A header node that records its host and index; StartIndex, EndIndex and NodeData are left for
/// callers to set.
/// </summary>
internal sealed class HeaderSource : Node
{
    internal int StartIndex;

    internal int EndIndex;

    internal NodeData NodeData;

    internal HeaderSource(ModuleHost host, int index)
    {
        Index = index;
        Host = host;
    }

    internal override NodeCategory DefaultKind()
    {
        return NodeCategory.Header;
    }
}
