/*
 * Draws the source image onto a GDI graphics surface, unscaled, at its rounded source bounds, and
 * disposes the temporary GDI image after each draw.
 */
using System.Drawing;
using SelneNo;
using SelneNo.Extensions;

internal sealed class CachedImageDrawer : ImageDrawable {
  public CachedImageDrawer() {
  }

  protected override void DrawImageInto(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics) {
    using (System.Drawing.Image gdiImage = GetSourceImage().ToDrawingImage()) {
      graphics.DrawImageUnscaled(gdiImage, SelneNo.Rectangle.Round(GetSourceBounds()).ToGdiRectangle());
    }
  }
}
