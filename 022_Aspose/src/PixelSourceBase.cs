using Aspose.PSD;

/// <summary>
/// Base class for pixel sources that estimate their buffer sizes.
/// </summary>
internal abstract class PixelSourceBase : IBufferEstimator, IRegionSetter, IInfoHolder
{
    /// <summary>
    /// The block kind.
    /// </summary>
    private BlockKind options;

    /// <summary>
    /// Sets the region to load.
    /// </summary>
    /// <param name="area">The area.</param>
    public abstract void SetRegion(Rectangle area);

    /// <summary>
    /// Gets the number of bytes required for one pixel.
    /// </summary>
    /// <returns>The byte count.</returns>
    public abstract ulong GetRequiredBytes();

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelSourceBase" /> class.
    /// </summary>
    protected PixelSourceBase()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelSourceBase" /> class.
    /// </summary>
    /// <param name="options">The block kind.</param>
    protected PixelSourceBase(BlockKind options)
    {
        // The block kind is stored through the same setter used elsewhere.
        this.Options(options);
    }

    /// <summary>
    /// Gets the block kind.
    /// </summary>
    public BlockKind Options()
    {
        return this.options;
    }

    /// <summary>
    /// Sets the block kind.
    /// </summary>
    public void Options(BlockKind value)
    {
        this.options = value;
    }

    /// <summary>
    /// Returns the size of horizontal line in bytes.
    /// </summary>
    /// <param name="area">The area.</param>
    /// <returns>
    /// The row size.
    /// </returns>
    public ulong EstimateStride(Rectangle area)
    {
        // The row size is bytes per pixel times width; for example 4 bytes and 100 pixels give
        // 400.
        return this.GetRequiredBytes() * (ulong)area.Width;
    }

    /// <summary>
    /// Returns the size of the area in bytes.
    /// </summary>
    /// <param name="area">The area.</param>
    /// <returns>
    /// The area size.
    /// </returns>
    public ulong EstimateBytes(Rectangle area)
    {
        // The area size is row size times height; for example 400 bytes and 50 rows give 20000.
        return this.EstimateStride(area) * (ulong)area.Height;
    }
}
