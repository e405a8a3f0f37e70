/// <summary>
/// Singly linked node that pairs a long position with a reference to the following node.
/// </summary>
internal sealed class PositionNode
{
    internal PositionNode(long position, PositionNode next)
    {
        this.position = position;
        this.next = next;
    }

    internal long position;

    internal PositionNode next;
}
