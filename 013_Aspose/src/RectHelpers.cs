/*
 * Rectangle helpers: copies, the bounding box of two float rectangles, and splitting a region into
 * full-width horizontal strips.
 */
using System;
using System.Collections.Generic;

[MarkerAttribute2]
internal static class RectHelpers
{
    public static BlockRegion CloneRect(BlockRegion region)
    {
        return new BlockRegion(region.GetLeft(), region.GetTop(), region.GetWidth(), region.GetHeight());
    }

    public static BlockRegionF CloneBox(BlockRegionF box)
    {
        return new BlockRegionF(box.GetLeft(), box.GetTop(), box.GetWidth(), box.GetHeight());
    }

    public static BlockRegionF Union(BlockRegionF first, BlockRegionF second)
    {
        float left = Math.Min(first.GetLeft(), second.GetLeft());
        float top = Math.Min(first.GetTop(), second.GetTop());
        float width = Math.Max(first.GetRight(), second.GetRight()) - left;
        float height = Math.Max(first.GetBottom(), second.GetBottom()) - top;
        return new BlockRegionF(left, top, width, height);
    }

    [MarkerAttribute2]
    internal static IEnumerable<BlockRegion> SplitRect(BlockRegion region, int size)
    {
        // The strip size in pixels is clamped to at least one row and at most the whole area, then
        // floored to whole rows. For a 100x50 region, 30 becomes one row, 250 gives two rows, and
        // 10000 becomes 5000, all 50 rows.
        size = Math.Max(size, region.GetWidth());
        size = Math.Min(size, region.GetWidth() * region.GetHeight());
        int rows = size / region.GetWidth();
        return region.GetTiles(region.GetWidth(), rows);
    }
}
