/// <summary>
/// Singly linked node: set and read the next node.
/// </summary>
internal interface ILinkedNode
{
    void SetNext(ILinkedNode next);
    ILinkedNode Next();
}
