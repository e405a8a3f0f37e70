/// <summary>
/// Draws the outline of a stored rectangle, which is the default empty rectangle until SetBounds is
/// called.
/// </summary>
internal sealed class BoundsRegion : CadDrawingWriterBase
{
    private ZenviNor.RectangleF bounds;

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <value>
    /// The bounds.
    /// </value>
    public ZenviNor.RectangleF GetBounds()
    {
        return this.bounds;
    }

    /// <summary>
    /// Sets the bounds.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetBounds(ZenviNor.RectangleF value)
    {
        bounds = value;
    }

    protected override void WriteWithResource(
        RasterCanvas canvas,
        RasterImage3 image,
        RenderBridge bridge,
        Pen4 pen)
    {
        // The float bounds are rounded to whole pixels first, e.g. X 1.5 becomes 2 under
        // Rectangle.Round.
        bridge.Place(pen, RectangleConverter2.ConvertRectangle(ZenviNor.Rectangle.Round(this.bounds)));
    }
}
