/*
 * Stores tokens in a singly linked chain of fixed-size RowBuffer blocks, appending at the tail.
 * AddValue can turn a value into a slot reference when an IntHashTable already holds it there.
 * Append places each token in the last block and starts a new block when that one is full. Reset
 * keeps the old chain as a free list, so AllocateBlock reuses those blocks before creating new
 * buffers from the pool.
 */
using System.Collections.Generic;

internal sealed class BlockList2
{
    private readonly BufferPool2 pool;
    private RowBuffer freeBlocks;
    private RowBuffer lastBlock;
    private int capacity;
    private RowBuffer firstBlock;

    public BlockList2(int capacity, BufferPool2 pool)
    {
        this.pool = pool;
        // Capacity is per block and is never below 256: a request of 100 becomes 256, and a
        // request of 1000 stays 1000.
        SetCapacity(capacity < 256 ? 256 : capacity);
    }

    public int GetCapacity()
    {
        return capacity;
    }

    private void SetCapacity(int value)
    {
        capacity = value;
    }

    public RowBuffer GetFirstBlock()
    {
        return firstBlock;
    }

    private void SetFirstBlock(RowBuffer value)
    {
        firstBlock = value;
    }

    public bool CopyFrom(BlockList2 source)
    {
        RowBuffer block = source.GetFirstBlock();
        // Reset turns this list's current blocks into the free list, so the copy fills them before
        // asking the pool for new ones.
        Reset();
        for (; block != null; block = block.GetNext())
        {
            RowBuffer copy = AllocateBlock();
            RowBuffer.CopyItems(block.GetItems(), 0, copy.GetItems(), 0, block.GetCount());
            copy.SetCount(block.GetCount());
        }
        return true;
    }

    public void AddValue(int value, bool useTable, IntHashTable table)
    {
        long slot;
        LzToken token;
        if (useTable)
        {
            // A hit in the computed slot emits the slot index instead of the value. A miss emits
            // the literal value and stores it, so a later equal value can hit.
            slot = table.ComputeIndex(value);
            if (table.GetSlot(slot) == value)
            {
                token = new LzToken((int)slot);
            }
            else
            {
                token = new LzToken((long)value);
                table.SetSlot(slot, value);
            }
        }
        else
        {
            token = new LzToken((long)value);
        }
        Append(token);
    }

    public void Reset()
    {
        freeBlocks = GetFirstBlock();
        lastBlock = null;
        SetFirstBlock(null);
    }

    public void Append(LzToken token)
    {
        RowBuffer block = lastBlock;
        if (block == null || block.GetCount() == GetCapacity())
        {
            block = AllocateBlock();
            if (block == null)
            {
                return;
            }
        }
        IList<LzToken> items = block.GetItems();
        int count = block.GetCount();
        block.SetCount(count + 1);
        items[count] = token;
    }

    private RowBuffer AllocateBlock()
    {
        RowBuffer block = freeBlocks;
        if (block == null)
        {
            block = new RowBuffer(GetCapacity(), pool);
        }
        else
        {
            freeBlocks = block.GetNext();
        }
        if (GetFirstBlock() == null)
        {
            SetFirstBlock(block);
        }
        else
        {
            lastBlock.SetNext(block);
        }
        lastBlock = block;
        block.SetNext(null);
        block.SetCount(0);
        return block;
    }
}
