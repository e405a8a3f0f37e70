/*
 * Draws the image from crye() at the bounds from cryc(), either straight onto GDI+ graphics or by
 * serializing it into a raster node added to a canvas.
 */
using SelneNo;
using SelneNo.Extensions;
using Aspose.Rendering;

internal sealed class ImageRasterizer : ImageDrawable {
    public ImageRasterizer()
    {
    }
    protected override void DrawImageInto(RasterImage image, System.Drawing.Bitmap bmp, System.Drawing.Graphics g)
      {
          // The converted image is disposed once drawn, unscaled and clipped to the rounded
          // bounds.
          using (System.Drawing.Image gdiImage = ImageExtensions.dkap(crye()))
          {
              SelneNo.Rectangle bounds = SelneNo.Rectangle.Round(cryc());
              g.DrawImageUnscaledAndClipped(gdiImage, RectangleExtensions.ToGdiRectangle(bounds));
          }
      }
    public override void RenderTo(SelneNo.Graphics a)
      {
          System.Drawing.RectangleF b = GraphicsConversions.ToDrawing(this.cryc());
          ChunkedMemoryStream stream = new ChunkedMemoryStream(32768);
          this.crye().Save(stream);
          // Rewinds after Save so the node reads the image bytes from the start.
          stream.Position = 0L;
          GarmenixCanvas garmenixCanvas = new GarmenixCanvas();
          garmenixCanvas.akwx(GarmenixPath.dptx(b));
          RasterImageNode node = new RasterImageNode(b.Location, GraphicsConversions.ToDrawing(this.crye().Size), stream);
          garmenixCanvas.qoz(node);
          a.dnzw().qoz(garmenixCanvas);
      }
}
