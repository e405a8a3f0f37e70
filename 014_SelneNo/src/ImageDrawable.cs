/*
 * Draws a raster image into a destination rectangle, either through GDI+ or by adding an encoded
 * copy to a render target. GetBounds inflates the destination for the graphics unit. DrawImageInto
 * converts the image to a GDI image on each call and disposes it afterwards. RenderTo saves the
 * image into a memory stream for a RasterImageNode.
 */
using SelneNo;
using SelneNo.Extensions;

internal class ImageDrawable : DrawableBase
{
    public ImageDrawable()
    {
    }

    public override Rectangle GetBounds(System.Drawing.Graphics graphics)
    {
        return RasterRenderer.GetBoundsInflated(graphics, (System.Drawing.GraphicsUnit)this.GetUnit(), this.GetDestinationRectangle());
    }

    protected override void DrawImageInto(RasterImage image, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics)
    {
        using (var gdiImage = ImageExtensions.ToGdiImage(this.GetImage()))
        {
            // Without image attributes, the rectangle overload is used directly.
            if (this.GetImageAttributes() == null)
            {
                graphics.DrawImage(gdiImage, RectangleExtensions.ToGdiRectangle(this.GetDestinationRectangle()), RectangleExtensions.ToGdiRectangle(this.GetSourceRectangle()), (System.Drawing.GraphicsUnit)this.GetSourceUnit());
                return;
            }

            // The overload taking attributes needs integer coordinates, so each edge and size is
            // rounded by adding 0.5 and truncating; for non-negative values, 10.4 becomes 10 and
            // 10.6 becomes 11.
            graphics.DrawImage(
                gdiImage,
                new System.Drawing.Rectangle((int)(this.GetDestinationRectangle().Left + 0.5), (int)(this.GetDestinationRectangle().Top + 0.5), (int)(this.GetDestinationRectangle().Width + 0.5), (int)(this.GetDestinationRectangle().Height + 0.5)), (int)(this.GetSourceRectangle().Left + 0.5),
                (int)(this.GetSourceRectangle().Top + 0.5), (int)(this.GetSourceRectangle().Width + 0.5), (int)(this.GetSourceRectangle().Height + 0.5), (System.Drawing.GraphicsUnit)this.GetSourceUnit(),
                ImageAttributesExtensions.ToGdiImageAttributes(this.GetImageAttributes()));
        }
    }

    public override void RenderTo(Graphics graphics)
    {
        var stream = new ChunkedMemoryStream(32768);
        this.GetImage().Save(stream);
        // Rewinds so that reading starts at the first byte of the saved image.
        stream.Position = 0;

        var node = new RasterImageNode(GraphicsConversions.ToDrawing(this.GetDestinationRectangle().Location), GraphicsConversions.ToDrawing(this.GetDestinationRectangle().Size), stream);

        graphics.GetRenderTarget().Add(node);
    }
}
