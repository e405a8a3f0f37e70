/*
 * Draws this renderer's image unscaled at its destination rectangle, rounded to whole pixels; the
 * temporary GDI image is disposed right after drawing.
 */
using SelneNo;
using SelneNo.Extensions;

internal sealed class RasterImageDrawer : ImageBlockRenderer
{
    protected override void RenderCore(RasterImage raster, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics)
    {
        using (System.Drawing.Image rasterWmfBitmap = this.GetImage().ToGdiImage())
        {
            graphics.DrawImageUnscaled(rasterWmfBitmap, Rectangle.Round(this.GetDestRect()).ToGdiRectangle());
        }
    }
}
