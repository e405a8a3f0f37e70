/*
 * Base for renderers that draw in one stored color. Render converts that color on every call and
 * passes the result to the subclass's DrawCore.
 */
using Color = ZenviNor.Color;

internal abstract class ColoredPrimitive : GraphicsRendererBase
{
    /// <summary>
    /// Read afresh at each Render, so a SetColor call between renders changes the next draw.
    /// </summary>
    private Color color;

    protected sealed override void Render(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge)
    {
        Color2 converted = ColorConverter5.ConvertColor(color);
        DrawCore(canvas, image, bridge, converted);
    }

    protected abstract void DrawCore(RasterCanvas canvas, RasterImage3 image, RenderBridge bridge, Color2 color);

    public Color GetColor()
    {
        return color;
    }

    public void SetColor(Color value)
    {
        this.color = value;
    }
}
