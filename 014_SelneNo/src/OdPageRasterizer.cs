/*
 * Renders VectorImage pages through the VectorPageRenderer base, using options whose PageSize
 * comes from the base's GetPageSize. RenderPage hands this instance, the options and the target
 * area to the shared script engine and casts its result to GarmenixPage.
 */
using System;
using SelneNo;
using SelneNo.ImageOptions;
using Aspose.Rendering;

internal sealed class OdPageRasterizer : VectorPageRenderer<VectorImage, OdRasterizationOptions>
{
    private GarmenixPage page;
    private ArgbColor backgroundColor = ArgbColor.ckbi;

    public OdPageRasterizer(IPageRenderable image, ExportMode exportMode)
        : base(image as VectorImage, exportMode)
    {
    }

    protected override OdRasterizationOptions CreateOptions() =>
        new OdRasterizationOptions() { PageSize = this.GetPageSize() };

    protected override GarmenixPage RenderPage(OdRasterizationOptions options, Rectangle area)
    {
        return (GarmenixPage)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "=2;\\j`5T`%", new object[] { this, options, area });
    }

    protected override GarmenixCanvas CreateCanvas(VectorRasterizationOptions options, Rectangle area)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Builds a chain of layers. A background canvas in the options' background colour is attached
    /// to the page, an empty surface to the background, and the rasterized image to the surface.
    /// The page transform then maps the whole image rectangle onto area.
    /// </summary>
    private void DrawPage(VectorRasterizationOptions options, Rectangle area)
    {
        GarmenixCanvas background = this.CreateCanvasForOptions(options.BackgroundColor.ToArgb(), this.page.dpte());
        this.page.qoz(background);
        var surface = new GarmenixCanvas();
        background.qoz(surface);
        var image = this.aspc;
        var srcRect = new Rectangle(0, 0, image.Width, image.Height);

        var rasterizer = new OdRasterizationContext(options);
        // The image data is cached before Render runs over it.
        image.CacheData();

        rasterizer.Render((IPageRenderable)image);
        GarmenixCanvas renderer = rasterizer.GetRasterizer().cztu();
        surface.qoz(renderer);
        VectorRasterizationHelper.ApplyPageTransform(surface, options.PageWidth, options.PageHeight, options.BorderX, options.BorderY, 96f, (RectangleF)srcRect, (RectangleF)area, image);
    }
}
