#region Usings

using System.Collections.Generic;

#endregion

/// <summary>
/// Chain of fixed-size blocks holding operand values.
/// </summary>
internal sealed class BlockChain
{
    #region [Fields]

    private readonly MemoryTracker _tracker;
    private ChainedBuffer _spareBlocks;
    private ChainedBuffer _tail;
    private ChainedBuffer _cursor;
    private int _blockSize;
    private ChainedBuffer _head;

    #endregion

    #region [Constructors]
    /// <summary>
    /// Initializes a new instance of the <see cref="BlockChain"/> class.
    /// </summary>
    /// <param name="blockSize">The block size; at least 256 is used.</param>
    /// <param name="tracker">The memory tracker passed to new blocks.</param>
    public BlockChain(int blockSize, MemoryTracker tracker)
    {
        // _head is still null here, so the cursor starts at null.
        _tracker = tracker;
        _cursor = GetHead();
        // Sizes below 256 are raised to 256.
        SetBlockSize(blockSize < 256 ? 256 : blockSize);
    }
    #endregion

    #region [Public Methods]

    public int GetBlockSize()
    {
        return _blockSize;
    }

    public ChainedBuffer GetHead()
    {
        return _head;
    }

    /// <summary>
    /// Replaces the contents with a copy of another chain.
    /// </summary>
    /// <param name="source">The chain to copy.</param>
    /// <returns>Always <c>true</c>.</returns>
    public bool CopyFrom(BlockChain source)
    {
        // If the source is this same chain, Reset clears its head first and nothing is copied.
        ChainedBuffer block = source.GetHead();
        Reset();
        while (block != null)
        {
            ChainedBuffer copy = AllocateBlock();
            ChainedBuffer.CopyItems(block.GetItems(), 0, copy.GetItems(), 0, block.GetCount());
            copy.SetCount(block.GetCount());

            block = block.GetNext();
        }
        return true;
    }

    /// <summary>
    /// Appends a value, optionally reusing an index from the hash set.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="reuse">if set to <c>true</c> the hash set is consulted.</param>
    /// <param name="table">The hash set.</param>
    public void WriteValue(int value, bool reuse, IntHashSet table)
    {
        OperandValue operand;
        // With reuse, a value already in its hash slot is written as that slot index instead of as
        // the value. On a miss the slot is overwritten with the value.
        if (reuse)
        {
            long index = table.ComputeIndex(value);
            if (table.GetSlot(index) == value)
            {
                operand = new OperandValue((int)index);
            }
            else
            {
                operand = new OperandValue((long)value);
                table.SetSlot(index, value);
            }
        }
        else
        {
            operand = new OperandValue((long)value);
        }

        AddItem(operand);
    }

    /// <summary>
    /// Clears this instance; the old blocks are kept for reuse.
    /// </summary>
    public void Reset()
    {
        // Old blocks become the spare list and are reused by AllocateBlock before any new block is
        // made.
        _spareBlocks = GetHead();
        _cursor = GetHead();
        _tail = null;
        SetHead(null);
    }

    public void AddItem(OperandValue item)
    {
        ChainedBuffer block = _tail;
        // A new block is needed when there is no tail yet or the tail is full.
        if (block == null || block.GetCount() == GetBlockSize())
        {
            block = AllocateBlock();
            if (block == null)
            {
                // AllocateBlock never returns null in this code, so this early return is not
                // reached.
                return;
            }
        }

        IList<OperandValue> items = block.GetItems();
        int count = block.GetCount();
        block.SetCount(count + 1);
        items[count] = item;
    }

    #endregion

    private void SetBlockSize(int value)
    {
        _blockSize = value;
    }

    private void SetHead(ChainedBuffer value)
    {
        _head = value;
    }

    /// <summary>
    /// Takes a spare block if one exists, otherwise creates one. Links it as the new tail and
    /// empties it.
    /// </summary>
    private ChainedBuffer AllocateBlock()
    {
        ChainedBuffer block = _spareBlocks;
        if (block == null)
        {
            block = new ChainedBuffer(GetBlockSize(), _tracker);
        }
        else
        {
            _spareBlocks = block.GetNext();
        }

        if (GetHead() == null)
        {
            SetHead(block);
        }
        else
        {
            _tail.SetNext(block);
        }

        // Read before SetNext(null) clears the link, so the cursor points past the reused block.
        _cursor = block.GetNext();
        _tail = block;
        block.SetNext(null);
        block.SetCount(0);
        return block;
    }
}
