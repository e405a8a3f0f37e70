/*
 * Wraps a raster image by passing it unchanged to the base constructor.
 */
using Aspose.PSD;

internal sealed class RasterImageAdapter : RasterImageBase
{
    #region Constructors

    public RasterImageAdapter(RasterImage image)
        : base(image)
    {
    }

    #endregion
}
