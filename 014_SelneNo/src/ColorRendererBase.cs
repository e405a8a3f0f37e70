using System.Drawing;
using SelneNo.Extensions;

/// <summary>
/// Base Solid Brush
/// </summary>
internal abstract class ColorRendererBase :
    RasterRenderer
{
    private SelneNo.Color fillColor;

    protected ColorRendererBase()
    {
    }

    /// <summary>
    /// Gets the base brush color
    /// </summary>
    public SelneNo.Color GetFillColor()
    {
        return this.fillColor;
    }

    /// <summary>
    /// Sets the base brush color
    /// </summary>
    public void SetFillColor(SelneNo.Color color)
    {
        this.fillColor = color;
    }

    protected abstract void DrawWithColor(System.Drawing.Graphics graphics, System.Drawing.Color color);

    /// <summary>
    /// Fills using only the stored color; the source image and bitmap are not used.
    /// </summary>
    protected sealed override void RenderOnGraphics(SelneNo.RasterImage sourceImage, Bitmap bitmap, System.Drawing.Graphics gpDest)
    {
        System.Drawing.Color color = ColorExtensions.ToGdiColor(this.fillColor);

        DrawWithColor(gpDest, color);
    }
}
