/// <summary>
/// Renders with a pen created from the assigned stroke style.
/// </summary>
internal abstract class CadDrawingWriterBase : GraphicsRendererBase
{
    /// <summary>
    /// The stroke style the pen is built from; it is assigned through SetResource before rendering.
    /// </summary>
    private StrokeStyle3 resource;

    #region Properties

    public StrokeStyle3 GetResource()
    {
        return resource;
    }

    public void SetResource(StrokeStyle3 value)
    {
        resource = value;
    }
    #endregion
    #region Protected Methods and Operators

    protected abstract void WriteWithResource(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, Pen4 pen);

    /// <summary>
    /// A new pen is built from the current stroke style on each call and disposed when
    /// WriteWithResource returns, so subclasses must not keep it.
    /// </summary>
    protected sealed override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge)
    {
        using (Pen4 pen = CadEntityReader2.ReadEntity(GetResource()))
        {
            WriteWithResource(canvas, image, bridge, pen);
        }
    }
    #endregion
}
