/*
 * Routes partial pixel-load requests through RectangleTiler. Each request wraps the host's pixel
 * loader and the caller's loader in an ARGB32 or raw-data adapter, then processes the requested
 * bounds with the current progress source.
 */
using SelneNo;

internal sealed class PartialLoadingImageAdapter : PixelLoaderHost
{
    public PartialLoadingImageAdapter(RasterImage image, IRasterImageArgb32PixelLoader pixelLoader) : base(
        image, pixelLoader)
    {
    }

    internal override void RaiseArgbLoad(
        Rectangle bounds, 
        IPartialArgb32PixelLoader loader)
    {
        var pixelSource = new PartialLoaderAdapter(this.PixelLoader, loader);
        RectangleTiler.ProcessRegion(bounds, pixelSource, (IProgressSource)ImageHolder.GetProgressSource());
    }
    
    internal override void RaiseRawLoad(
        Rectangle bounds, 
        RawDataSettings rawDataSettings,
        IPartialRawDataLoader loader)
    {
        var pixelSource = new RawDataLoadAdapter(this.PixelLoader, loader, rawDataSettings);
        RectangleTiler.ProcessRegion(bounds, pixelSource, (IProgressSource)ImageHolder.GetProgressSource());
    }
}
