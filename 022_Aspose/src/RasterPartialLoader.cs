/*
 * Loads a raster area by wrapping the caller's loader in an adapter and running PixelPipeline.gry
 * over the area with qxf. ARGB32 requests use Argb32LoaderAdapter, and raw requests use agd with
 * the given RawDataSettings; both adapters are built with qxe.
 */
using Aspose.PSD;

internal sealed class RasterPartialLoader : RasterLoaderBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RasterPartialLoader"/> class.
    /// </summary>
    /// <param name="loadContext">The parent raster image.</param>
    public RasterPartialLoader(RasterImage loadContext, IRasterImageArgb32PixelLoader loadOptions): base(loadContext, loadOptions)
    {
    }

    internal override void ProcessPartialArgb32(Rectangle area, IPartialArgb32PixelLoader pixelLoader)
    {
        Argb32LoaderAdapter partialLoader = new Argb32LoaderAdapter(qxe, pixelLoader);

        PixelPipeline.gry(area, partialLoader, qxf);
    }

    internal override void ProcessPartialRaw(Rectangle area, RawDataSettings settings, IPartialRawDataLoader pixelLoader)
    {
        agd partialLoader = new agd(qxe, pixelLoader, settings);

        PixelPipeline.gry(area, partialLoader, qxf);
    }
}
