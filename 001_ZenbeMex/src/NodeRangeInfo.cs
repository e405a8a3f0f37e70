/*
 * Field-only holder for a named node range: start and end nodes, their offsets and an end marker.
 */
using ZenbeMex;

internal sealed class NodeRangeInfo
{
    internal Node StartNode;
    internal int StartOffset;
    internal Node EndNode;
    internal int EndOffset;
    internal string Name;
    internal string EndMarker;

    public NodeRangeInfo()
    {
    }
}
