/// <summary>
/// Region loader over a raster image and its bounds that also keeps a scale factor and an index.
/// The three-argument constructor sets the index to -1.
/// </summary>
internal sealed class RasterCropOperation : RegionPixelLoaderBase
{
    readonly double scale;
    readonly int index;
    cby context;
    public RasterCropOperation(Aspose.PSD.RasterImage image, Aspose.PSD.Rectangle bounds, double scale) : this(image, bounds, scale, -1)
    {
    }
    
    public RasterCropOperation(Aspose.PSD.RasterImage image, Aspose.PSD.Rectangle bounds, double scale, int index) : base(image, bounds)
    {
        this.scale = scale;
        this.index = index;
    }
}
