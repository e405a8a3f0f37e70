/*
 * Walks items across a chain of ElementBuffer blocks, starting at the list's head and following
 * each buffer's parent once its items run out. MoveNext loads the item at the current index into
 * current without moving forward. Advance steps the index and, when it reaches the buffer's count,
 * switches to the parent buffer at index 0. Once no parent remains, items becomes null and
 * MoveNext returns false.
 */
using System.Collections.Generic;

internal sealed class PageEnumerator
{
    private IList<Variant2> items;

    private ElementBuffer currentBuffer;

    private int index;

    private int count;

    private Variant2 current;

    public PageEnumerator(NodeList3 list)
    {
        currentBuffer = list.GetHead();
        if (list.GetHead() != null)
        {
            items = currentBuffer.GetItems();
            count = currentBuffer.GetCount();
        }
        else
        {
            items = null;
            count = 0;
        }
    }

    public Variant2 GetCurrent()
    {
        return current;
    }

    public void SetCurrent(Variant2 value)
    {
        current = value;
    }

    public void Advance()
    {
        int next = index + 1;
        index = next;
        if (next == count)
        {
            MoveToNextBuffer();
        }
    }

    public bool MoveNext()
    {
        if (items != null)
        {
            SetCurrent(items[index]);
            // A null item also ends the walk.
            return GetCurrent() != null;
        }
        return false;
    }

    private void MoveToNextBuffer()
    {
        ElementBuffer parent = currentBuffer.GetParent();
        items = parent?.GetItems();
        count = parent?.GetCount() ?? 0;
        currentBuffer = parent;
        index = 0;
    }
}
