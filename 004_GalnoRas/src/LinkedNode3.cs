/// <summary>
/// Node with a long position, previous and next LayoutNode links, and a parent.
/// </summary>
internal sealed class LinkedNode3
{
    internal long Position;
    internal LayoutNode Previous;
    internal LayoutNode Next;
    internal LinkedNode3 Parent;
}
