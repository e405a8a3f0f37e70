/*
 * Walks tokens across a chain of blocks, each block giving its item list, its count and a link to
 * the next block. TryAdvance loads the token at the current index and reports whether it is
 * non-null; Advance steps the index and moves to the next block once the current one is used up.
 */
using System.Collections.Generic;

internal sealed class LayerEnumerator
{
    private IList<LzToken> items;
    private RowBuffer block;
    private int index;
    private int count;
    private LzToken current;

    public LayerEnumerator(BlockList2 blocks)
    {
        block = blocks.GetFirstBlock();
        if (blocks.GetFirstBlock() != null)
        {
            items = block.GetItems();
            count = block.GetCount();
        }
        else
        {
            items = null;
            count = 0;
        }
    }

    public LzToken GetCurrentItem()
    {
        return this.current;
    }

    public void SetCurrentItem(LzToken value)
    {
        current = value;
    }

    public void Advance()
    {
        if (++index != count)
        {
            return;
        }

        MoveToNextBlock();
    }

    public bool TryAdvance()
    {
        if (items != null)
        {
            SetCurrentItem(items[index]);
            return GetCurrentItem() != null;
        }

        return false;
    }

    /// <summary>
    /// At the end of the chain items becomes null and count zero, so TryAdvance then returns false.
    /// </summary>
    private void MoveToNextBlock()
    {
        var next = block.GetNext();
        items = null == next ? null : next.GetItems();
        count = null == next ? 0 : next.GetCount();
        block = next;
        index = 0;
    }
}
