/*
 * Adds horizontal and vertical scale factors and a weight to a region loader over a raster image
 * and rectangle. All three are fixed at construction.
 */
using Aspose.PSD;

internal sealed class ScaledRasterRegion : RegionPixelLoaderBase
{
    private readonly float scaleX;
    private readonly float scaleY;
    private readonly float weight;

    public ScaledRasterRegion(RasterImage image, Rectangle region, float scaleX, float scaleY, float weight)
        : base(image, region)
    {
        this.weight = weight;
        this.scaleY = scaleY;
        this.scaleX = scaleX;
    }
}
