/*
 * Builds a single page holding a raster image as a picture shape. The page size is the image's
 * pixel size, the given page size, or the pixel size converted to points, depending on the mode.
 * The picture data is PNG-encoded when PNG options are registered. Otherwise the ARGB pixels are
 * streamed into a BitmapSaver tied to the shape.
 */
using System.IO;

internal static class PageRenderer3
{
    public static PaperSettings RenderToPage(SelneNo.RasterImage image, RasterMode mode, SelneNo.SizeF pageSize)
    {
        SelneNo.SizeF size = (SelneNo.SizeF)image.Size;
        // FitToPage with an empty page size keeps the pixel size, because the ConvertUnits branch
        // does not apply to it.
        if (pageSize != SelneNo.SizeF.Empty && mode == RasterMode.FitToPage)
        {
            size = pageSize;
        }
        else if (mode == RasterMode.ConvertUnits)
        {
            size = new SelneNo.SizeF(
                (float)MathHelper.PixelsToPoints(size.Width),
                (float)MathHelper.PixelsToPoints(size.Height));
        }

        PictureShape shape = new PictureShape(System.Drawing.PointF.Empty, GeometryConverter2.ToDrawing(size));
        // A null result means PNG options are not registered, which selects the pixel-copy path
        // below.
        SelneNo.ImageOptionsBase pngOptions = ImageOptionsRegistry.GetFormatOptionsClone(SelneNo.FileFormat.Png);
        if (pngOptions != null)
        {
            // The stream is not disposed here; it is handed to the shape as its data.
            MemoryStream stream = new MemoryStream();
            image.Save(stream, pngOptions);
            shape.Stream = stream;
        }
        else
        {
            // The saver is disposed when the using block ends, after all pixel tiles have been
            // copied into it.
            using (BitmapSaver saver = new BitmapSaver(new System.Drawing.Size(image.Width, image.Height), shape))
            {
                SelneNo.IPartialArgb32PixelLoader loader = new PartialPixelLoader(saver);
                image.LoadPartialArgb32Pixels(image.Bounds, loader);
            }
        }

        PaperSettings page = new PaperSettings(size.Width, size.Height);
        // In ConvertUnits mode the shape is placed inside a group on the page, not added directly.
        if (mode == RasterMode.ConvertUnits)
        {
            ShapeGroup2 group = new ShapeGroup2();
            group.AddChild(shape);
            page.AddChild(group);
        }
        else
        {
            page.AddChild(shape);
        }

        return page;
    }

    private sealed class PartialPixelLoader : SelneNo.IPartialArgb32PixelLoader
    {
        private readonly BitmapSaver saver;

        public PartialPixelLoader(BitmapSaver saver)
        {
            this.saver = saver;
        }

        public void Process(SelneNo.Rectangle pixelsRectangle, int[] pixels, SelneNo.Point start, SelneNo.Point end)
        {
            // Converts the start and end points to a rectangle. Example: start (0, 10) and end
            // (100, 20) give a 100 by 10 rectangle at (0, 10).
            saver.CopyPixels(pixels, new System.Drawing.Rectangle(start.X, start.Y, end.X - start.X, end.Y - start.Y));
        }
    }
}
