/// <summary>
/// Represents the origin, extent and wrapping of a frame.
/// </summary>
internal sealed class FrameInfo
{
    /// <summary>
    /// Horizontal extent.
    /// </summary>
    private readonly int extentX;

    /// <summary>
    /// Vertical extent.
    /// </summary>
    private readonly int extentY;

    /// <summary>
    /// Horizontal origin.
    /// </summary>
    private readonly int originX;

    /// <summary>
    /// Vertical origin.
    /// </summary>
    private readonly int originY;

    /// <summary>
    /// Horizontal wrapping.
    /// </summary>
    private readonly bool wrapsX;

    /// <summary>
    /// Vertical wrapping.
    /// </summary>
    private readonly bool wrapsY;

    /// <summary>
    /// Whether the frame has changed.
    /// </summary>
    private bool dirty;

    /// <summary>
    /// Initializes a new instance of the <see cref="FrameInfo"/> class.
    /// </summary>
    /// <param name="originX">Horizontal origin.</param>
    /// <param name="originY">Vertical origin.</param>
    /// <param name="extentX">Horizontal extent.</param>
    /// <param name="extentY">Vertical extent.</param>
    /// <param name="wrapsX">Horizontal wrapping.</param>
    /// <param name="wrapsY">Vertical wrapping.</param>
    public FrameInfo(
        int originX,
        int originY,
        int extentX,
        int extentY,
        bool wrapsX, 
        bool wrapsY)
    {
        this.originX = originX;
        this.originY = originY;
        this.extentX = extentX;
        this.extentY = extentY;
        this.wrapsX = wrapsX;
        this.wrapsY = wrapsY;
    }

    /// <summary>
    /// Gets the horizontal origin.
    /// </summary>
    /// <returns>Horizontal origin.</returns>
    public int OriginX()
    {
        // Origin, extent and wrapping are fixed at construction; only the dirty flag can change.
        return this.originX;
    }

    /// <summary>
    /// Gets the vertical origin.
    /// </summary>
    /// <returns>Vertical origin.</returns>
    public int OriginY()
    {
        return this.originY;
    }

    /// <summary>
    /// Gets the horizontal extent.
    /// </summary>
    /// <returns>Horizontal extent.</returns>
    public int ExtentX()
    {
        return this.extentX;
    }

    /// <summary>
    /// Gets the vertical extent.
    /// </summary>
    /// <returns>Vertical extent.</returns>
    public int ExtentY()
    {
        return this.extentY;
    }

    /// <summary>
    /// Gets the horizontal wrapping.
    /// </summary>
    /// <returns>Horizontal wrapping.</returns>
    public bool WrapsX()
    {
        return this.wrapsX;
    }

    /// <summary>
    /// Gets the vertical wrapping.
    /// </summary>
    /// <returns>Vertical wrapping.</returns>
    public bool WrapsY()
    {
        return this.wrapsY;
    }

    /// <summary>
    /// Gets whether the frame has changed.
    /// </summary>
    /// <returns>True if the frame has changed.</returns>
    public bool IsDirty()
    {
        return this.dirty;
    }

    /// <summary>
    /// Sets whether the frame has changed.
    /// </summary>
    /// <param name="dirty">True if the frame has changed.</param>
    public void SetDirty(bool dirty)
    {
        // Nothing in this class sets the flag on its own; callers must set and clear it.
        this.dirty = dirty;
    }
}
