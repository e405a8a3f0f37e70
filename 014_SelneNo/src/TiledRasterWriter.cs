/*
 * Loads a raster region through the base partial loader and can run the base processing several
 * times. When clipping is needed and the source covers Bounds, it repeats once per count from the
 * JpegPixelLoader, resetting processed rows between passes.
 */
using SelneNo;

internal sealed class TiledRasterWriter : PartialRawDataLoader
{
    private readonly JpegPixelLoader _plus;

    public TiledRasterWriter(RasterImage image, RawDataSettings rawData, SelneNo.Rectangle bounds, JpegPixelLoader plus) :
        base(image, rawData, bounds, plus, true, 1)
    {
        _plus = plus;
    }

    protected override void ProcessRegion(SelneNo.Rectangle source, byte[] buffer)
    {
        bool boundsContained = source.Contains(Bounds);
        // The loader is marked complete only when the source does not contain Bounds.
        _plus.SetComplete(!boundsContained);
        // Example: NeedsClipping true, source containing Bounds and GetLoadedCount() of 3 gives
        // three passes. Processed rows are reset to 0 after the first two. Any other combination
        // gives one pass.
        int numChannels = NeedsClipping && boundsContained ? _plus.GetLoadedCount() : 1;
        for (int i = 0; i < numChannels; ++i)
        {
            base.ProcessRegion(source, buffer);
            if (i < numChannels - 1)
            {
                SetProcessedRows(0);
            }
        }
    }
}
