/// <summary>
/// Coordinate buffers with the accumulated bounds.
/// </summary>
internal sealed class BoundsAccumulator
{
    /// <summary>
    /// All four arrays have the length passed to the constructor.
    /// </summary>
    internal float[] xCoords;
    internal float[] yCoords;
    internal float[] zCoords;
    internal float[] wCoords;
    internal float minX;
    internal float minY;
    internal float maxX;
    internal float maxY;

    /// <summary>
    /// Initializes a new instance of the <see cref="BoundsAccumulator"/> class.
    /// </summary>
    /// <param name="count">The coordinate count.</param>
    public BoundsAccumulator(int count)
    {
        this.xCoords = new float[count];
        this.yCoords = new float[count];
        this.zCoords = new float[count];
        this.wCoords = new float[count];
        // Min starts above and max below any realistic coordinate, so the first point replaces
        // both. Until then min is greater than max.
        this.minX = 1e+30f;
        this.minY = 1e+30f;
        this.maxX = -1e+30f;
        this.maxY = -1e+30f;
    }
}
