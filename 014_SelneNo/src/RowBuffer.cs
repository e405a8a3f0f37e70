using System;
using System.Collections.Generic;

internal sealed class RowBuffer
{
    /// <summary>
    /// Next element at the level
    /// </summary>
    private RowBuffer next;
    /// <summary>
    /// Items held by this buffer
    /// </summary>
    private IList<LzToken> items;
    /// <summary>
    /// Number of used items
    /// </summary>
    private int count;

    /// <summary>
    /// memoryMgr must not be null: a buffer limit selects a pooled list, otherwise a plain array of
    /// that length is used.
    /// </summary>
    public RowBuffer(int length, BufferPool2 memoryMgr)
    {
        if (memoryMgr.HasBufferLimit())
        {
            this.SetItems(new ReadOnlyIntBufferList(length, memoryMgr));
        }
        else
        {
            this.SetItems(new LzToken[length]);
        }
    }

    /// <summary>
    /// Gets the next.
    /// </summary>
    /// <returns>next element</returns>
    public RowBuffer GetNext() => this.next;

    /// <summary>
    /// Sets the next.
    /// </summary>
    /// <param name="value">next element</param>
    public void SetNext(RowBuffer value) => this.next = value;

    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <returns>the items</returns>
    public IList<LzToken> GetItems() => this.items;

    /// <summary>
    /// Sets the items.
    /// </summary>
    /// <param name="value">the items</param>
    private void SetItems(IList<LzToken> value) => this.items = value;

    /// <summary>
    /// Gets the number of used items.
    /// </summary>
    /// <returns>number of used items</returns>
    public int GetCount() => this.count;

    /// <summary>
    /// Sets the number of used items.
    /// </summary>
    /// <param name="value">number of used items</param>
    public void SetCount(int value) => this.count = value;

    /// <summary>
    /// Bulk copies are used only when both lists share a kind; mixed kinds copy one item at a time,
    /// and a length of zero or less copies nothing.
    /// </summary>
    public static void CopyItems(IList<LzToken> source, int srcOffset, IList<LzToken> destination, int targetOffset, int length)
    {
        if ((source is LzToken[]) && (destination is LzToken[]))
        {
            Array.Copy((LzToken[])source, srcOffset, (LzToken[])destination, targetOffset, length);
        }
        else if ((source is ReadOnlyIntBufferList) && (destination is ReadOnlyIntBufferList))
        {
            ReadOnlyIntBufferList.CopyBuffer((ReadOnlyIntBufferList)source, srcOffset, (ReadOnlyIntBufferList)destination, targetOffset, length);
        }
        else
        {
            while (length-- > 0)
            {
                destination[targetOffset++] = source[srcOffset++];
            }
        }
    }
}
