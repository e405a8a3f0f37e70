/// <summary>
/// A singly linked node that holds an int and a reference to the next node. Both can be changed
/// after construction, so chains can be relinked in place.
/// </summary>
internal sealed class LinkedNode
{
    private int value;
    private LinkedNode next;
    internal LinkedNode(int value, LinkedNode next)
    {
        this.value = value;
        this.next = next;
    }

    internal int GetValue()
    {
        return value;
    }

    internal void SetValue(int value)
    {
        this.value = value;
    }

    internal LinkedNode GetNext()
    {
        return next;
    }

    internal void SetNext(LinkedNode next)
    {
        this.next = next;
    }
}
