internal sealed partial class SequenceCollection
{
    /// <summary>
    /// Filled once at construction; the indexer setter can replace items, but the count never
    /// changes.
    /// </summary>
    private readonly System.Collections.Generic.List<IChainable> items;
    private readonly PageGrid source;
    /// <summary>
    /// Passed to each tile at construction, so a later SetPosition does not change tiles already
    /// built.
    /// </summary>
    private int position;

    private SequenceCollection(PageGrid grid, int position, int count)
    {
        this.source = grid;
        this.SetPosition(position);
        this.items = new System.Collections.Generic.List<IChainable>(count);
        // Items take 1-based indexes 1 to count, and each CellRange gets this collection and a
        // tile built from the position, its index and the grid.
        for (int index = 1; index <= count; ++index)
            this.items.Add((IChainable) new CellRange(this, new Tile2(position, index, grid)));
    }

    internal static SequenceCollection Create(PageGrid grid, int position, int count)
    {
        // Create is the only way in, so the position and count are at least 1 and the collection
        // is never empty.
        if (grid == (PageGrid) null)
            throw new System.ArgumentNullException(StringTable.Lookup(678622448));
        if (position < 1)
            throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678622413), (object) position, StringTable.Lookup(678622426));
        if (count < 1)
            throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678622229));
        return new SequenceCollection(grid, position, count);
    }

    public PageGrid Source()
    {
        return source;
    }

    public int Count()
    {
        return items.Count;
    }

    public int Position()
    {
        return position;
    }

    internal void SetPosition(int value)
    {
        position = value;
    }

    public IChainable this[int index]
    {
        get
        {
            // Index 0 is invalid because positive indexes count from 1 at the front and negative
            // ones from -1 at the back.
            if (index == 0)
                throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678622306), (object) index, StringTable.Lookup(678622426));
            // With 3 items the valid indexes are 1 to 3 and -1 to -3: index 2 gives items[1] and
            // -1 gives items[2], while 4 or -4 throw. Math.Abs(int.MinValue) throws
            // OverflowException before this check can run.
            if ((long) System.Math.Abs(index) > (long) items.Count)
                throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678622335), (object) index, string.Format(StringTable.Lookup(678622324), (object) index, (object) items.Count));
            return index <= 0 ? items[items.Count + index] : items[index - 1];
        }
        internal set
        {
            // The setter keeps the getter's index rules and also rejects null items.
            if (value == null)
                throw new System.ArgumentNullException(StringTable.Lookup(678611868));
            if (index == 0)
                throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678611945), (object) index, StringTable.Lookup(678622426));
            if ((long) System.Math.Abs(index) > (long) items.Count)
                throw new System.ArgumentOutOfRangeException(StringTable.Lookup(678611942), (object) index, string.Format(StringTable.Lookup(678622324), (object) index, (object) items.Count));
            if (index > 0)
                items[index - 1] = value;
            else
                items[items.Count + index] = value;
        }
    }

    public ChildElementContainer GetStyle()
    {
        // The style container is created on the first call and then reused, and it is filled from
        // the source's border only when that border is not null.
        if (gtt == null)
        {
            this.gtt = new ChildElementContainer();
            if (source.GetBorder() != (HtmlExportDocument) null)
                ((IHandler) gtt).Handle(source.GetBorder());
        }
        return gtt;
    }
}
