/// <summary>
/// Static helpers over a GroupLayer's BlockFactory items and BlockRegion rectangles, plus two
/// single-bit tests on a byte. FlattenImage drives the main path: ClipAll passes the layer's render
/// region to every item's CreatePixelBuffer, RasterizeItem recomposites each item whose lco()
/// region differs from lch(), and ClearCanvas finally passes every item an empty region.
/// </summary>
[MarkerAttribute2]
internal static class BitmapTools
{
    [MarkerAttribute2]
    public static bool IsFlag64Set(byte flags)
    {
        return (flags & 0x40) != 0;
    }

    [MarkerAttribute2]
    public static bool IsFlag32Set(byte flags)
    {
        return (flags & 0x20) != 0;
    }

    [MarkerAttribute2]
    public static void ClipAll(GroupLayer layer, BlockRegion region)
    {
        foreach (BlockFactory item in layer.EnumerateItems())
        {
            item.CreatePixelBuffer(region);
        }
    }

    [MarkerAttribute2]
    public static void ClearCanvas(GroupLayer layer)
    {
        ClipAll(layer, BlockRegion.Empty());
    }

    [MarkerAttribute2]
    public static BlockRegion ScaleRegion(BlockRegion source, BlockRegion clip, double scaleX, double scaleY)
    {
        int left, top, width, height;
        BlockRegion region = source;
        // npb receives 7.5 percent of c() and t(), truncated toward zero, so 40 and 20 give 3 and
        // 1.
        region.npb((int) (region.c() * 0.075), (int) (region.t() * 0.075));
        // Adding 0.5 before the int cast rounds non-negative products to nearest: left 10 at scale
        // 1.25 gives 12.5 + 0.5, so 13.
        left = (int) (region.GetLeft() * scaleX + 0.5);
        top = (int) (region.GetTop() * scaleY + 0.5);
        width = (int) (region.c() * scaleX + 0.5);
        height = (int) (region.t() * scaleY + 0.5);
        var result = new BlockRegion(left, top, width, height);
        result.Intersect(clip);
        return result;
    }

    [MarkerAttribute2]
    public static void RasterizeItem(BlockFactory item)
    {
        BlockRegion bounds = item.lch();
        BlockRegion current = item.lco();
        // Items whose lco() already equals lch() are left untouched.
        if (current != bounds)
        {
            var composite = new BlockFactory((ushort) bounds.c(), (ushort) bounds.t());
            composite.CompositeWith(current.GetLocation(), (RasterImageBase) item, 0xff);
            item.SetHost((IStreamProcessor) composite, new Bitmap3?(bounds.GetSize()));
            item.ReadPixels(bounds);
        }
    }

    [MarkerAttribute2]
    public static void FlattenImage(GroupLayer layer)
    {
        ClipAll(layer, layer.GetRenderInfo());
        foreach (BlockFactory item in layer.EnumerateItems())
        {
            RasterizeItem(item);
        }

        ClearCanvas(layer);
    }
}
