/*
 * Draws an image into a destination rectangle in two ways. RenderCore paints it unscaled and
 * clipped onto a GDI+ Graphics. DrawOnGraphics saves it to a stream and adds it as a picture shape
 * inside a clipped group.
 */
using System.Drawing;
using SelneNo.Extensions;

internal sealed class ImageDrawer : ImageBlockRenderer
{
    protected override void RenderCore(SelneNo.RasterImage myBitmap, Bitmap drawingBitmap, Graphics graphics)
    {
        using (var icon = GetImage().ToGdiImage())
        {
            var drawRect = SelneNo.Rectangle.Round(GetDestRect());
            graphics.DrawImageUnscaledAndClipped(icon, drawRect.ToGdiRectangle());
        }
    }

    public override void DrawOnGraphics(SelneNo.Graphics graphics)
    {
        var destRect = GeometryConverter2.ToDrawing(GetDestRect());
        var stream = new ChunkedMemoryStream(32768);
        GetImage().Save(stream);
        // The stream is rewound so the PictureShape reads the saved image from its first byte.
        stream.Position = 0;
        var group = new ShapeGroup2();
        // The group is clipped to the destination so the part of the image beyond it is cut off,
        // as in the raster path.
        group.SetClip(CompositeShape.FromRectangle(destRect));
        var picture = new PictureShape(destRect.Location, GeometryConverter2.ToDrawing(GetImage().Size), stream);
        group.AddChild(picture);
        graphics.GetRootGroup().AddChild(group);
    }
}
