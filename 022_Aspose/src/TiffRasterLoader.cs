/*
 * Subclass of TiffFrameWriter2 that adds nothing; its constructor passes the image, options and
 * bounds to the base.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

internal sealed class TiffRasterLoader : TiffFrameWriter2
{
    public TiffRasterLoader(RasterImage image, TiffOptions options, Rectangle bounds)
        : base(image, options, bounds)
    {
    }
}
