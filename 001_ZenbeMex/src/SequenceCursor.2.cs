/*
 * Cursor over wrl items that starts before the first item. ReadNext advances and returns wrl.evoa
 * past the end.
 */
using System;
using System.Collections.Generic;

internal sealed class SequenceCursor : mmx
{
    private readonly IList<wrl> items;
    private int index;

    internal SequenceCursor(IList<wrl> items)
    {
        this.items = items;
        this.index = -1;
    }

    internal override wrl ReadNext()
    {
        // The index stops at Count, so with two items ReadNext returns items 0 and 1 and then
        // evoa. A MovePrevious followed by ReadNext returns evoa again.
        if (this.index < this.items.Count)
        {
            this.index++;
        }
        if (this.index >= this.items.Count)
        {
            return wrl.evoa;
        }
        return this.items[this.index];
    }

    internal override void MovePrevious()
    {
        if (this.index >= 0)
        {
            this.index--;
        }
    }
}
