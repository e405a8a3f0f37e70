/*
 * Abstract pixel source holding a raster image and an integer offset; subclasses process regions,
 * report bounds and finish.
 */
using SelneNo;

internal abstract class RasterVisitorBase : IPixelSource
{
    protected readonly RasterImage image;
    protected readonly int offset;

    internal abstract bool HasBounds();

    public abstract void ProcessRegion(Rectangle region);

    internal abstract void Finish();

    protected RasterVisitorBase(RasterImage image, int offset)
    {
        this.image = image;
        this.offset = offset;
    }
}
