using SelneNo;
using SelneNo.Extensions;
using Gdi = System.Drawing;

/// <summary>
/// Draw operation that renders a <see cref="RasterImage" /> into a destination rectangle.
/// </summary>
internal class ImageBlockRenderer : ImageDrawOperation
{
    /// <summary>
    /// Gets rectangle of the fill area.
    /// </summary>
    /// <param name="graphics">
    /// Specifies the graphics that is used to fill
    /// background rectangle.
    /// </param>
    /// <returns>
    /// Rectangle of the fill area according to
    /// specified units.
    /// </returns>
    public override Rectangle MeasureBounds(Gdi.Graphics graphics)
    {
        // Converts the destination rectangle from PageUnit into device coordinates.
        return RenderSurfaceBase.ToDeviceRectangle(graphics, this.PageUnit, this.GetDestRect());
    }

    protected override void RenderCore(RasterImage image, Gdi.Bitmap backgroundBitmap, Gdi.Graphics graphics)
    {
        // The GDI+ image is disposed once drawing ends.
        using (Gdi.Image bitmap = image.csvu())
        {
            if (this.GetImageAttributes() == null)
            {
                graphics.DrawImage(bitmap, this.GetDestRect().ToGdiRectangle(), this.GetSourceRect().ToGdiRectangle(), this.GetUnits());
            }
            else
            {
                // This overload takes integer coordinates, so each value is rounded by adding 0.5
                // and truncating. 10.4 becomes 10, 10.5 becomes 11, and since truncation goes
                // toward zero, -0.7 becomes 0.
                var x = (int)(this.GetDestRect().Left + 0.5f);
                var y = (int)(this.GetDestRect().Top + 0.5f);
                var width = (int)(this.GetDestRect().Width + 0.5f);
                var height = (int)(this.GetDestRect().Height + 0.5f);

                graphics.DrawImage(bitmap, new Gdi.Rectangle(x, y, width, height),
                    (int)(this.GetSourceRect().Left + 0.5f), (int)(this.GetSourceRect().Top + 0.5f), (int)(this.GetSourceRect().Width + 0.5f),
                    (int)(this.GetSourceRect().Height + 0.5f), this.GetUnits(), this.GetImageAttributes().ToGdiImageAttributes());
            }
        }
    }

    /// <summary>Accepts the specified graphics.</summary>
    /// <param name="graphics">The graphics.</param>
    public override void __n8030d65253cafe937d3586e6(SelneNo.Graphics graphics)
    {
        // 32 << 10 = 32768.
        ChunkedMemoryStream memStream = new ChunkedMemoryStream(32 << 10);
        this.GetImage().Save(memStream);
        // Rewinds so the shape reads the saved image from its first byte.
        memStream.Position = 0;

        var boundRect = this.GetDestRect();
        var position = GeometryConverter2.ToDrawing(boundRect.Location);
        var rasterImage = new PictureShape(position, GeometryConverter2.ToDrawing(this.GetDestRect().Size), memStream);

        graphics.cwdd().AddChild(rasterImage);
    }
}
