/// <summary>
/// Holds a rectangle and two spacing values that callers set beforehand through the setters. When
/// the base writer calls WriteWithResource, it passes the pen, the rectangle converted by
/// RectangleConverter2 and both spacings to the bridge's Render.
/// </summary>
internal sealed class BoundedShape : CadDrawingWriterBase
{
    private ZenviNor.RectangleF bounds;

    private float horizontalSpacing;

    private float verticalSpacing;

    public ZenviNor.RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(ZenviNor.RectangleF value)
    {
        bounds = value;
    }

    public float GetHorizontalSpacing()
    {
        return horizontalSpacing;
    }

    public void SetHorizontalSpacing(float value)
    {
        horizontalSpacing = value;
    }

    public float GetVerticalSpacing()
    {
        return verticalSpacing;
    }

    public void SetVerticalSpacing(float value)
    {
        verticalSpacing = value;
    }

    protected override void WriteWithResource(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, Pen4 pen)
    {
        bridge.Render(pen, RectangleConverter2.ConvertRectangleF(bounds), horizontalSpacing, verticalSpacing);
    }
}
