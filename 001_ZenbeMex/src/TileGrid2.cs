/*
 * Combines several tile sources, each paired with an item index, into one grid whose size is the
 * largest content width and height among those items. The constructor checks that every item is a
 * single unoffset span, then works out for each item how many tiles across and down cover the
 * shared size, and rejects any item whose size differs from an even ceiling split of that size.
 * Afterwards the per-item queries forward to the paired source with its stored index, while the
 * grid itself reports zero insets, gap and offsets and cannot be split or cleared.
 */
using System;
using System.Collections.Generic;

internal sealed class TileGrid2 : ITabCollection, IIndexCollection
{
    private readonly int maxWidth;
    private readonly int maxHeight;
    private readonly int count;
    private readonly IList<ITileSource> sources;
    private readonly IList<int> indices;
    private readonly int[] columnTiles;
    private readonly int[] rowTiles;

    public TileGrid2(IList<ITileSource> sources, IList<int> indices)
    {
        this.sources = sources;
        this.indices = indices;
        // Sources and indices are parallel lists: entry i of each describes one item, so their
        // counts must match.
        if (this.sources.Count != this.indices.Count)
        {
            throw new ArgumentException(StringTable.Get(1247532408));
        }
        count = sources.Count;
        columnTiles = new int[count];
        rowTiles = new int[count];
        for (int i = 0; i < count; i++)
        {
            // Every item must span one cell and sit at offset zero, matching the zero offsets the
            // grid itself reports.
            if (sources[i].ItemSpan() != 1 || sources[i].ItemLeftOffset(indices[i]) != 0 || sources[i].ItemTopOffset(indices[i]) != 0)
            {
                throw new ArgumentException(StringTable.Get(1247532363));
            }
        }
        int width = 0;
        int height = 0;
        // The grid's size is the largest content width and the largest content height, which may
        // come from different items.
        for (int i = 0; i < count; i++)
        {
            if (sources[i].ItemContentWidth(indices[i]) > width)
            {
                width = sources[i].ItemContentWidth(indices[i]);
            }
            if (sources[i].ItemContentHeight(indices[i]) > height)
            {
                height = sources[i].ItemContentHeight(indices[i]);
            }
        }
        maxWidth = width;
        maxHeight = height;
        for (int i = 0; i < count; i++)
        {
            // Example: shared width 100 and an item 34 wide give ceil(100/34) = 3 tiles, and
            // ceil(100/3) = 34 matches; an item 30 wide gives 4 tiles but ceil(100/4) = 25, so
            // construction throws.
            columnTiles[i] = (width + sources[i].ItemContentWidth(indices[i]) - 1) / sources[i].ItemContentWidth(indices[i]);
            rowTiles[i] = (height + sources[i].ItemContentHeight(indices[i]) - 1) / sources[i].ItemContentHeight(indices[i]);
            if ((width + columnTiles[i] - 1) / columnTiles[i] != sources[i].ItemContentWidth(indices[i])
                || (height + rowTiles[i] - 1) / rowTiles[i] != sources[i].ItemContentHeight(indices[i]))
            {
                throw new InvalidOperationException(StringTable.Get(1247532278));
            }
        }
    }

    /// <summary>
    /// Total, content and outer sizes are all the shared maxima, as the grid adds no insets or gap.
    /// </summary>
    public int TotalWidth()
    {
        return maxWidth;
    }

    public int TotalHeight()
    {
        return maxHeight;
    }

    public int ContentWidth()
    {
        return maxWidth;
    }

    public int ContentHeight()
    {
        return maxHeight;
    }

    public int OuterWidth()
    {
        return maxWidth;
    }

    public int OuterHeight()
    {
        return maxHeight;
    }

    public int ItemCount()
    {
        return count;
    }

    public int LeftInset()
    {
        return 0;
    }

    public int TopInset()
    {
        return 0;
    }

    public int RightInset()
    {
        return 0;
    }

    public int BottomInset()
    {
        return 0;
    }

    public int Gap()
    {
        return 0;
    }

    public int ColumnTileCount(int index)
    {
        return columnTiles[index];
    }

    public int RowTileCount(int index)
    {
        return rowTiles[index];
    }

    public int ItemTotalWidth(int tile, int index)
    {
        return sources[index].ItemTotalWidth(tile, indices[index]);
    }

    public int ItemTotalHeight(int tile, int index)
    {
        return sources[index].ItemTotalHeight(tile, indices[index]);
    }

    public int ItemContentWidth(int index)
    {
        return sources[index].ItemContentWidth(indices[index]);
    }

    public int ItemContentHeight(int index)
    {
        return sources[index].ItemContentHeight(indices[index]);
    }

    public int ItemOuterWidth(int index)
    {
        return sources[index].ItemOuterWidth(indices[index]);
    }

    public int ItemOuterHeight(int index)
    {
        return sources[index].ItemOuterHeight(indices[index]);
    }

    public DataVector MeasureRegion(DataVector region, int index)
    {
        return sources[index].MeasureRegion(region, indices[index]);
    }

    public DataVector ArrangeRegion(DataVector region, int index)
    {
        return sources[index].ArrangeRegion(region, indices[index]);
    }

    public void ArrangeItems()
    {
        // Runs once per list entry, so a source listed for several items is arranged several
        // times.
        foreach (ITileSource source in sources)
        {
            source.ArrangeItems();
        }
    }

    public bool CanSplitItem(int index)
    {
        return false;
    }

    /// <summary>
    /// Only the origin is accepted.
    /// </summary>
    public void ValidateOffset(int x, int y)
    {
        if (x != 0 || y != 0)
        {
            throw new ArgumentException();
        }
    }

    public void Clear()
    {
        throw new InvalidLayoutException();
    }

    public Layout2 ZeroSize(Layout2 size)
    {
        // Reuses the given object when present and allocates only when it is null; UnitSize does
        // the same with 1 by 1.
        if (size != null)
        {
            size.Width = 0;
            size.Height = 0;
            return size;
        }
        return new Layout2(0, 0);
    }

    public int ItemLeftOffset(int index)
    {
        return 0;
    }

    public int ItemTopOffset(int index)
    {
        return 0;
    }

    public Layout2 UnitSize(Layout2 size)
    {
        if (size != null)
        {
            size.Width = 1;
            size.Height = 1;
            return size;
        }
        return new Layout2(1, 1);
    }

    public int ItemSpan()
    {
        return 1;
    }

    public override string ToString()
    {
        string result = StringTable.Get(1247532204) + maxWidth.ToString() + StringTable.Get(1247031777) + maxHeight.ToString();
        for (int i = 0; i < count; i++)
        {
            // A null source contributes only its label and index.
            result = result + StringTable.Get(1247532168) + i.ToString() + StringTable.Get(1247032340) + sources[i]?.ToString();
        }
        return result;
    }
}
