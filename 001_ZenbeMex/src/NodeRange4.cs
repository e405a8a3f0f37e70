/*
 * A plain mutable holder of start and end nodes, their offsets, and two strings.
 */
using ZenbeMex;

internal sealed class NodeRange4
{
    internal Node StartNode;
    internal int StartOffset;
    internal Node EndNode;
    internal int EndOffset;
    internal string LeftText;
    internal string RightText;

    public NodeRange4()
    {
    }
}
