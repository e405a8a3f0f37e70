/*
 * Abstract renderer base that keeps a cache and the settings built from TIFF options; subclasses
 * render tiles and report their data size.
 */
using Aspose.PSD;

internal abstract class TiffRenderBase : DisposableObject, BitmapImageBase, IPixelRegion, IMetadataHolder
{
    private readonly zs tiffSettings = null;
    private readonly Cache cache = null;

    protected TiffRenderBase(Aspose.PSD.ImageOptions.TiffOptions options, Cache cache)
    {
        this.cache = cache;
        this.tiffSettings = new zs(options);
    }

    public abstract void RenderTile(Rectangle tile);

    public abstract ulong GetDataSize();
}
