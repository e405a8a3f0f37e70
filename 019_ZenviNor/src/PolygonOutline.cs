#pragma warning disable 1591

using ZenviNor;

/// <summary>
/// Holds a list of values and a rectangle.
/// </summary>
internal struct PolygonOutline
{
    /// <summary>
    /// The values.
    /// </summary>
    private int[] points;

    /// <summary>
    /// The rectangle.
    /// </summary>
    private Rectangle bounds;

    /// <summary>
    /// Gets the values.
    /// </summary>
    /// <returns>The values.</returns>
    public int[] Points()
    {
        // The array reference is returned as is, so callers share it with this struct.
        return this.points;
    }

    /// <summary>
    /// Sets the values.
    /// </summary>
    /// <param name="newValue">The new value.</param>
    public void SetPoints(int[] newValue)
    {
        this.points = newValue;
    }

    /// <summary>
    /// Gets the rectangle.
    /// </summary>
    /// <returns>The rectangle.</returns>
    public Rectangle Bounds()
    {
        return this.bounds;
    }

    /// <summary>
    /// Sets the rectangle.
    /// </summary>
    /// <param name="newRect">The new rectangle.</param>
    public void SetBounds(Rectangle newRect)
    {
        // As a struct, a copy keeps its own bounds but shares the points array with the original.
        this.bounds = newRect;
    }
}
