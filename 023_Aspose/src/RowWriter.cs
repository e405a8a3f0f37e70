/*
 * Writes a flat array of long pixel values into a mapper one row at a time. Each row is packed
 * into ARGB ints by WideArgbAdapter and then mapped at the current region position.
 */
using System.Reflection.Emit;

static class RowWriter
{
    public static void WriteRows(IRegionMapper mapper, ImageRegion region, long[] values, Extent first, Extent second)
    {
        int[] row = new int[region.c()];
        var current = region;
        current.t(1);
        var offset = 0;
        // Each pass consumes region.c() values and moves the top down by one. For example, with
        // c() = 4 and 8 values, two passes run, at offsets 0 and 4.
        while (offset < values.Length)
        {
            WideArgbAdapter.PackLongsToArgb(values, offset, row, 0, region.c());
            mapper.MapRegion(current, row, current.GetLocation(), current.GetBottomRight());
            offset += region.c();
            current.v(current.GetTop() + 1);
        }
    }
    /// <summary>
    /// Succeeds only when the mapper is a BitCursor, and always sets collector, to null on failure.
    /// </summary>
    public static bool TryGetCollector(IRegionMapper mapper, out BitCursor collector) { collector = mapper as BitCursor; return collector != null; }
}
