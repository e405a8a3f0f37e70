/*
 * Enumerates the first size items of an object array through the non-generic IEnumerator pattern,
 * starting before the first item at index -1.
 */
using System.Collections.Generic;
using System.Collections;

internal sealed class ObjectArrayEnumerator : System.Collections.IEnumerator
{
    private readonly object[] items;
    private readonly int count;
    private int index = -1;

    public ObjectArrayEnumerator(object[] values, int size)
    {
        items = values;
        count = size;
    }

    public bool MoveNext()
    {
        if (index < count - 1)
        {
            index++;
            return true;
        }
        return false;
    }

    public void Reset() { index = -1; }
    /// <summary>
    /// Before the first MoveNext, after Reset or when size is 0, this yields null; once MoveNext
    /// returns false it keeps returning the last item.
    /// </summary>
    public object Current => index == -1 ? null : items[index];
}
