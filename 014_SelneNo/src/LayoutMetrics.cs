/// <summary>
/// Holds the origin, extent and dash settings of a layout.
/// </summary>
internal sealed class LayoutMetrics
{
    [Serialized]
    internal float originX;

    [Serialized]
    internal float originY;

    [Serialized]
    internal float extentX;

    [Serialized]
    internal float extentY;

    [Serialized]
    internal bool hasOrigin;

    [Serialized]
    internal bool hasExtent;

    [Serialized]
    internal bool isClipped;

    [Serialized]
    internal float[] dashPattern;

    private LayoutMetrics()
    {
    }

    /// <summary>
    /// Sets only the four coordinates, so hasOrigin, hasExtent and isClipped stay false and
    /// dashPattern stays null.
    /// </summary>
    public LayoutMetrics(float originX, float originY, float extentX, float extentY)
    {
        this.originX = originX;
        this.originY = originY;
        this.extentX = extentX;
        this.extentY = extentY;
    }
}
