/*
 * Holds a rectangle and an X/Y offset set by callers. Writing converts the rectangle with
 * RectangleConverter2 and passes it, the two offsets and the pen to the bridge's Scale call.
 */
using ZenviNor;

internal sealed class RectangleShape2 : CadDrawingWriterBase
{
    private RectangleF bounds;

    private float offsetX;

    private float offsetY;

    public RectangleF GetBounds()
    {
        return bounds;
    }

    public void SetBounds(RectangleF value)
    {
        bounds = value;
    }

    public float GetOffsetX()
    {
        return offsetX;
    }

    public void SetOffsetX(float value)
    {
        offsetX = value;
    }

    public float GetOffsetY()
    {
        return offsetY;
    }

    public void SetOffsetY(float value)
    {
        offsetY = value;
    }

    protected override void WriteWithResource(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, Pen4 pen)
    {
        // Offsets are passed unchanged; only the rectangle is converted first.
        bridge.Scale(pen, RectangleConverter2.ConvertRectangleF(bounds), offsetX, offsetY);
    }
}
