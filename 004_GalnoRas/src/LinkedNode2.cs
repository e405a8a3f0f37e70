/// <summary>
/// Node with a long value and Next and Previous references to other LinkedNode2 instances.
/// </summary>
internal sealed class LinkedNode2
{
    internal long Value;
    internal LinkedNode2 Next;
    internal LinkedNode2 Previous;
}
