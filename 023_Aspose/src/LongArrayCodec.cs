/// <summary>
/// Writes int pixels into a region by widening them to longs with WideArgbAdapter.ToWideLongs and
/// passing them through WriteLongs, which hands them to the inherited uDiFB. Subclasses can
/// override either step.
/// </summary>
internal class LongArrayCodec : ArrayHandlerBase<long[]>, BitCursor, IRegionMapper
{
    public LongArrayCodec(ImageRegion region, Extent extent = default) : base(region, extent)
    {
    }

    public virtual void MapRegion(ImageRegion region, int[] pixels, Extent offset, Extent size)
    {
        long[] widePixels = WideArgbAdapter.ToWideLongs(pixels);
        WriteLongs(region, widePixels, offset, size);
    }

    public virtual void WriteLongs(ImageRegion region, long[] pixels, Extent offset, Extent size)
    {
        uDiFB(region, pixels, offset, size);
    }
}
