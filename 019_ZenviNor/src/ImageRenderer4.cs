/// <summary>
/// Renders stored shape content.
/// </summary>
internal sealed class ImageRenderer4 : DrawingOperation
{
    private ShapeBuilder content;

    /// <summary>
    /// Gets or sets the content.
    /// </summary>
    /// <value>
    /// The content.
    /// </value>
    public ShapeBuilder GetContent()
    {
        var mf = this;
        return mf.content;
    }

    public void SetContent(ShapeBuilder value)
    {
        content = value;
    }

    /// <summary>
    /// Renders the content.
    /// </summary>
    /// <param name="canvas">The canvas.</param>
    /// <param name="image">The image.</param>
    /// <param name="bridge">The render bridge.</param>
    /// <param name="resource">The resource.</param>
    protected override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, DisposableResource resource)
    {
        // The primitive stream is disposed as soon as the bridge has loaded it.
        using (var stream = PrimitiveConverter.ToPrimitiveList(content))
        {
            bridge.Load(resource, stream);
        }
    }
}
