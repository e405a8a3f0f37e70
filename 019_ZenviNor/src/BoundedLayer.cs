using ZenviNor;

/// <summary>
/// Drawing operation that resizes its target to stored bounds.
/// </summary>
internal sealed class BoundedLayer : DrawingOperation
{
    //Bounds applied when rendering
    private RectangleF bounds;

    /// <summary>
    /// Gets the bounds.
    /// </summary>
    /// <returns>The rectangle.</returns>
    public RectangleF GetBounds() => this.bounds;

    /// <summary>
    /// Sets the bounds.
    /// </summary>
    /// <param name="value">Rectangle to set.</param>
    public void SetBounds(RectangleF value) => this.bounds = value;


    /// <summary>
    /// Only the resize is done; the canvas and image arguments are not used.
    /// </summary>
    protected override void Render(RasterCanvas textCharacter, RasterImage3 font, RenderBridge startPoint, DisposableResource settings)
    {
        startPoint.Resize(settings, RectangleConverter2.ConvertRectangleF(this.bounds));
    }
}
