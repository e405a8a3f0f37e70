/*
 * A stack built on ArrayList. Push appends, and Pop and Peek work on the last element. Calling
 * either on an empty stack throws from the index Count - 1.
 */
using System.Collections;

internal sealed class ObjectStack : ArrayList
{
    public void Push(object item)
    {
        Add(item);
    }

    public object Pop()
    {
        var item = this[Count - 1];
        RemoveAt(Count - 1);
        return item;
    }

    public object Peek()
    {
        return this[Count - 1];
    }
}
