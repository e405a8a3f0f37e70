/*
 * A RasterExporterBase subtype taking TIFF options and forwarding image, options and bounds to the
 * base constructor.
 */
using Aspose.PSD;
using Aspose.PSD.ImageOptions;
internal sealed class TiffRasterizer: RasterExporterBase
{
    public TiffRasterizer(RasterImage img, TiffOptions options, Rectangle doNotNormalizeBounds): base(img, options, doNotNormalizeBounds)
    {
    }
}
