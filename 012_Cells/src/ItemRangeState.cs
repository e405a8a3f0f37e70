/*
 * A mutable holder for an item list, a start and end position and locked and complete flags, set
 * and read through paired accessors with no checks, so start may exceed end.
 */
using System.Collections;

internal sealed class ItemRangeState
{
    private ArrayList items;
    private long start;
    private long end;
    private bool locked;
    private bool complete;

    internal bool IsLocked()
    {
        return this.locked;
    }

    internal bool IsComplete()
    {
        return this.complete;
    }

    internal ArrayList GetItems()
    {
        return this.items;
    }

    internal void SetItems(ArrayList d)
    {
        // Keeps the caller's list reference, so later changes to d show through GetItems.
        this.items = d;
    }

    internal void SetStart(long itemsCount)
    {
        this.start = itemsCount;
    }

    internal void SetLocked(bool fnd)
    {
        this.locked = fnd;
    }

    internal void SetComplete(bool flag)
    {
        this.complete = flag;
    }

    internal void SetEnd(long itemsCount)
    {
        this.end = itemsCount;
    }

    internal long GetStart()
    {
        return this.start;
    }

    internal long GetEnd()
    {
        return this.end;
    }
}
