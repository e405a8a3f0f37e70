/// <summary>
/// Node of a doubly linked list that holds one long value.
/// </summary>
internal sealed class LinkedNode
{
    internal long Value;
    internal LinkedNode Previous;
    internal LinkedNode Next;
}
