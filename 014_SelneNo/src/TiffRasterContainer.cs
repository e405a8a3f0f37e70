/*
 * Adds nothing to TiffExportBase; its constructor passes the image, options and rectangle straight
 * to the base.
 */
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class TiffRasterContainer : TiffExportBase
{
    public TiffRasterContainer(RasterImage image, TiffOptions options, Rectangle rect)
        : base(image, options, rect)
    {
    }
}
