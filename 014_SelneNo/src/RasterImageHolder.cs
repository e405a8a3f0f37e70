/*
 * Pairs a raster image, kept only through a TypedWeakReference, with a cached
 * RasterImagePixelSource in an ordinary field that stays null until SetCachedState is called.
 */
using SelneNo;

internal sealed class RasterImageHolder
{
    private readonly TypedWeakReference<RasterImage> image;
    private RasterImagePixelSource cachedState;

    public RasterImageHolder(RasterImage image)
    {
        this.image = new TypedWeakReference<RasterImage>(image);
    }

    public RasterImage GetImage() => this.image.Target;

    public RasterImagePixelSource GetCachedState() => this.cachedState;

    public void SetCachedState(RasterImagePixelSource value)
    {
        this.cachedState = value;
    }
}
