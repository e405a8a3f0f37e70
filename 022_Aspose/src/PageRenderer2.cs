/*
 * Renders a set of document writers onto a page sized to a rectangle. For raster output, it also
 * copies the rendered pixels into a SelectionMask placed at that rectangle's location. RenderPage
 * does the drawing inside an export scope, and RenderToRaster then rasterizes that page row by
 * row.
 */
using System;
using Aspose.PSD;

internal static class PageRenderer2
{
    public static IPixelAccessor RenderToRaster(Rectangle bounds, IAiDocumentWriter[] writers, Color background)
    {
        int width;
        int height;
        Aspose.Rendering.GarmenixPage page = RenderPage(bounds, writers);
        SelectionMask mask = new SelectionMask(bounds);
        int[] pixels = PageRenderer.RenderToPixels(page, background, out width, out height);
        int[] row = new int[width];
        Point location = bounds.Location;
        for (int y = 0; y < height; y++)
        {
            Array.Copy(pixels, width * y, row, 0, width);
            // Rows are written bottom-up: with height 10 and location Y 5, pixel row 0 goes to y
            // 14 and row 9 to y 5.
            mask.ReadRow(location.X, height - y + location.Y - 1, row);
        }
        return mask;
    }

    public static Aspose.Rendering.GarmenixPage RenderPage(Rectangle bounds, IAiDocumentWriter[] writers)
    {
        using (ReentrantLock scope = ExportScopeFactory.CreateScope())
        {
            Aspose.Rendering.GarmenixPage page = new Aspose.Rendering.GarmenixPage(bounds.Width, bounds.Height);
            CanvasContext context = new CanvasContext(page);
            LayerContainer container = CreateContainer(bounds);
            // Drawing coordinates are taken relative to the origin of the container layer's
            // bounds.
            context.SetViewOrigin((PointF)container.GetLayer().GetBounds().Location);
            for (int i = 0; i < writers.Length; i++)
            {
                // Writers run in array order against the same context and layer.
                writers[i].WriteLayer(context, container.GetLayer());
            }
            Aspose.Rendering.GarmenixCanvas canvas = context.GetRenderCanvas();
            page.AddChild(canvas);
            return page;
        }
    }

    private static LayerContainer CreateContainer(Rectangle bounds)
    {
        LayerContainer container = new LayerContainer(bounds);
        BrushKernel brush = new BrushKernel();
        brush.ApplyCombiner(new SolidColorSource(Color.White));
        container.SetEffectSettings(brush);
        container.SetCombiner(new ArgbColorSource(Color.White));
        return container;
    }
}
