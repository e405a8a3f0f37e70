/*
 * Keeps a floating-point region plus separate horizontal and vertical scale factors. When
 * rendered, it passes the resource, the region converted to an integer rectangle, and both scales
 * to the bridge's Shift call.
 */
using ZenviNor;

/// <summary>
/// Draws a scaled bounded region.
/// </summary>
internal sealed class BoundedDrawable : DrawingOperation
{
    private RectangleF bounds;
    /// <summary>
    /// Float fields start at zero, so Shift receives zero scales unless they are set first.
    /// </summary>
    private float scaleX;
    private float scaleY;

    public RectangleF GetBounds()
    {
        return this.bounds;
    }

    public void SetBounds(RectangleF value)
    {
        this.bounds = value;
    }

    public float GetScaleX()
    {
        return this.scaleX;
    }

    public void SetScaleX(float value)
    {
        this.scaleX = value;
    }

    public float GetScaleY()
    {
        return this.scaleY;
    }

    public void SetScaleY(float value)
    {
        this.scaleY = value;
    }

    protected override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, DisposableResource resource)
    {
        bridge.Shift(resource, IntRectangle.CreateRounded(RectangleConverter2.ConvertRectangleF(this.bounds)), this.scaleX, this.scaleY);
    }
}
