/// <summary>
/// Base class for processors working on regions of a raster image.
/// </summary>
internal abstract class RasterRegionProcessor : IRegionSetter
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RasterRegionProcessor"/> class.
    /// </summary>
    /// <param name="rasterImage">The raster image.</param>
    /// <param name="bufferSize">Size of the input chunk.</param>
    protected RasterRegionProcessor(Aspose.PSD.RasterImage rasterImage, int bufferSize)
    {
        this.rasterImage = rasterImage;
        this.bufferSize = bufferSize;
    }

    /// <summary>
    /// Processes the specified region.
    /// </summary>
    /// <param name="region">The region.</param>
    public abstract void SetRegion(Aspose.PSD.Rectangle region);

    protected readonly Aspose.PSD.RasterImage rasterImage;
    protected readonly int bufferSize;
}
