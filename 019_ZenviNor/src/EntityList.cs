/*
 * Record built from a long that holds a list of SegmentIndex items and exposes their count,
 * indexed access and an array copy.
 */
using System.Collections.Generic;

internal sealed class EntityList : DwfRecordBase
{
    private readonly List<SegmentIndex> items = new List<SegmentIndex>();

    internal EntityList(long a) : base(a)
    {
    }

    public int CountItems()
    {
        return this.items.Count;
    }

    public SegmentIndex this[int a] {
        // Throws ArgumentOutOfRangeException for indexes outside 0 to CountItems() - 1.
        get { return this.items[a]; }
    }

    public SegmentIndex[] ToItemArray()
    {
        // ToArray builds a new array, so changing it does not affect the list.
        return items.ToArray();
    }
}
