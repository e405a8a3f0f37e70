internal abstract class DrawingOperation : GraphicsRendererBase
{
    private ScalarBase brush;

    protected abstract void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, DisposableResource resource);

    public ScalarBase Brush()
    {
        return brush;
    }

    public void SetBrush(ScalarBase value)
    {
        brush = value;
    }

    /// <summary>
    /// The brush resource exists only for the duration of the inner Render and is disposed even if
    /// that call throws.
    /// </summary>
    protected sealed override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge)
    {
        using (DisposableResource resource = EntityMapper.MapEntity(brush))
        {
            Render(canvas, image, bridge, resource);
        }
    }
}
