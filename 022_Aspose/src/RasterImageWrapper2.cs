/*
 * Wraps a raster image by passing it to the base constructor.
 */
using Aspose.PSD;

internal sealed class RasterImageWrapper2 : RasterImageBase
{
    public RasterImageWrapper2(RasterImage image) : base(image)
    {
    }
}
