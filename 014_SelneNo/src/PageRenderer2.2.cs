/*
 * Wraps a raster image in a page node tree. RenderPage picks a page size, builds a RasterImageNode
 * of that size, fills it with PNG data and adds it to a new page, through a canvas in Points mode.
 */
using System.IO;

using SelneNo;
using SelneNo.FileFormats.Ico;
using SelneNo.ImageOptions;
using Aspose.Rendering;

internal static class PageRenderer2
{
    private sealed class PixelRowLoader : IPartialArgb32PixelLoader
    {
        private readonly PngBitmapWriter writer;

        public PixelRowLoader(PngBitmapWriter bitmap)
        {
            writer = bitmap;
        }

        public void Process(Rectangle pixelsRectangle, int[] argb32Pixels, Point startPoint, Point size)
        {
            // size is an end point, not a width: start (0, 10) with size (100, 20) writes a block
            // 100 wide and 10 high.
            writer.WritePixels(argb32Pixels, new System.Drawing.Rectangle(startPoint.X, startPoint.Y, size.X - startPoint.X, size.Y - startPoint.Y));
        }
    }

    public static GarmenixPage RenderPage(RasterImage a, ExportMode b, SizeF c)
    {
        SizeF size = (SizeF)a.Size;
        // A given size is used only in FixedSize mode and only when it is not empty. Points mode
        // converts the pixel size to points; otherwise the pixel size stays.
        if (c != SizeF.Empty && b == ExportMode.FixedSize)
        {
            size = c;
        }
        else if (b == ExportMode.Points)
        {
            size = new SizeF((float)UnitConverter2.PixelsToPoints(size.Width), (float)UnitConverter2.PixelsToPoints(size.Height));
        }
        RasterImageNode node = new RasterImageNode(System.Drawing.PointF.Empty, GraphicsConversions.ToDrawing(size));
        ImageOptionsBase optionsBase = ImageOptionsRegistry.GetFormatOptions(FileFormat.Png);
        // When PNG options are registered, the whole image is saved as PNG into a memory stream
        // that the node keeps; otherwise the pixels are streamed in parts through PixelRowLoader.
        if (optionsBase != null)
        {
            MemoryStream memoryStream = new MemoryStream();
            a.Save(memoryStream, optionsBase);
            node.SetSource(memoryStream);
        }
        else
        {
            PngBitmapWriter writer = new PngBitmapWriter(new System.Drawing.Size(a.Width, a.Height), node);
            try
            {
                PixelRowLoader loader = new PixelRowLoader(writer);
                a.LoadPartialArgb32Pixels(a.Bounds, loader);
            }
            finally
            {
                ((System.IDisposable)writer).Dispose();
            }
        }
        GarmenixPage garmenixPage = new GarmenixPage(size.Width, size.Height);
        if (b == ExportMode.Points)
        {
            GarmenixCanvas garmenixCanvas = new GarmenixCanvas();
            garmenixCanvas.qoz(node);
            garmenixPage.qoz(garmenixCanvas);
        }
        else
        {
            garmenixPage.qoz(node);
        }
        return garmenixPage;
    }
}
