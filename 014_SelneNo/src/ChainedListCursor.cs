/*
 * Reads the items of a chain of buffers as one sequence. MoveNext loads the item at the current
 * position into current without moving, and Advance steps forward, switching to the next buffer
 * once the current one's count is reached; callers alternate the two. The walk ends when the chain
 * runs out, which nulls items, or when a null item is met.
 */
using System.Collections.Generic;

internal sealed class ChainedListCursor
{
    private IList<OperandValue> items;

    private ChainedBuffer buffer;

    private int index;

    private int count;

    private OperandValue current;

    public ChainedListCursor(BlockChain chain)
    {
        buffer = chain.GetHead();
        if (chain.GetHead() != null)
        {
            items = buffer.GetItems();
            count = buffer.GetCount();
            return;
        }

        items = null;
        count = 0;
    }

    public OperandValue GetCurrent()
    {
        return current;
    }

    public void SetCurrent(OperandValue value)
    {
        current = value;
    }

    public void Advance()
    {
        int next = index + 1;
        index = next;
        // Index is only compared for equality, so each buffer is left right after its last slot
        // has been passed.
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
            return GetCurrent() != null;
        }

        return false;
    }

    private void MoveToNextBuffer()
    {
        ChainedBuffer next = buffer.GetNext();
        // Reaching the end of the chain nulls items and zeroes count, so MoveNext then returns
        // false.
        items = ((next == null) ? null : next.GetItems());
        count = ((next != null) ? next.GetCount() : 0);
        buffer = next;
        index = 0;
    }
}
