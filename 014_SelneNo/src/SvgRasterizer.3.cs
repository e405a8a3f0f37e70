/*
 * Places a raster image on a vector page. RenderToPage builds a scaled canvas, adds it to page,
 * may add a page-sized background fill, and embeds the image as PNG data. The background is drawn
 * only in Default mode with a color other than ArgbColor.auls, or in IgnoreTransparent mode when
 * aumg() is false for the color.
 */
using System.IO;
using SelneNo;
using SelneNo.ImageOptions;

internal sealed class SvgRasterizer : RasterizerBase<RasterImage, SvgRasterizationOptions>
{
    private RasterPage page;
    private ArgbColor backgroundColor;
    private readonly RasterizationMode rasterizationMode;

    public SvgRasterizer(RasterImage image, RasterizationMode mode)
        : base(image)
    {
        backgroundColor = ArgbColor.auls;
        rasterizationMode = mode;
    }

    protected override SvgRasterizationOptions CreateDefaultOptions()
    {
        SvgRasterizationOptions options = new SvgRasterizationOptions();
        options.PageSize = __nae9fcdc1e11edade5269f8d7();
        return options;
    }

    private void RenderToPage(SvgRasterizationOptions options)
    {
        float width = olm.Width;
        float height = olm.Height;
        // Every call takes the color from options, replacing the ArgbColor.auls that the
        // constructor sets.
        backgroundColor = new ArgbColor(options.BackgroundColor.ToArgb());
        VectorCanvas canvas = new VectorCanvas();
        RectangleF bounds = new RectangleF(0f, 0f, width, height);
        // These scales map image size to page size; a 200-wide image on a 400-wide page gives
        // scaleX 2.
        float scaleX = options.PageWidth / bounds.Width;
        float scaleY = options.PageHeight / bounds.Height;
        canvas.asap(new AffineMatrix(scaleX, 0f, 0f, scaleY, 0f, 0f));
        canvas.RenderTransform.cdiw(-bounds.X, -bounds.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        // Both translations are prepended, so they act on points before the scale; dividing the
        // border by the scale restores its full size after scaling, so BorderX 10 with scaleX 2
        // shifts 5 units, which become 10.
        canvas.RenderTransform.cdiw(options.BorderX / scaleX, options.BorderY / scaleY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        float pageScaleX = page.cdby() / page.cdca();
        float pageScaleY = page.cdbz() / page.cdcb();
        canvas.RenderTransform.cdiv(pageScaleX, pageScaleY);
        page.__n489310a39ca139b3e54ef946(canvas);
        if (rasterizationMode == RasterizationMode.Default && backgroundColor != ArgbColor.auls
            || rasterizationMode == RasterizationMode.IgnoreTransparent && !backgroundColor.aumg())
        {
            // The fill polygon spans the page's cdca by cdcb extent under an identity matrix, and
            // its canvas is added before the embedded image.
            VectorCanvas backgroundCanvas = new VectorCanvas();
            VectorGroup group = new VectorGroup();
            jsq fill = new jvj(backgroundColor);
            group.__n96f4dc2bd3b39d62aee18a78(fill);
            cbn polygon = new cbn();
            backgroundCanvas.asap(new AffineMatrix());
            System.Drawing.PointF[] corners = new System.Drawing.PointF[]
            {
                new System.Drawing.PointF(0f, 0f),
                new System.Drawing.PointF(0f, (float)page.cdcb()),
                new System.Drawing.PointF((float)page.cdca(), (float)page.cdcb()),
                new System.Drawing.PointF((float)page.cdca(), 0f)
            };
            polygon.afhf(corners);
            group.__n489310a39ca139b3e54ef946(polygon);
            backgroundCanvas.__n489310a39ca139b3e54ef946(group);
            canvas.__n489310a39ca139b3e54ef946(backgroundCanvas);
        }

        System.Drawing.Rectangle imageBounds = new System.Drawing.Rectangle(0, 0, olm.Width, olm.Height);
        AddEmbeddedImage(canvas, canvas.RenderTransform, imageBounds, olm);
    }

    private void AddEmbeddedImage(VectorRenderTarget target, AffineMatrix transform, System.Drawing.Rectangle bounds, RasterImage image)
    {
        MemoryStream stream = new MemoryStream();
        ImageOptionsBase saveOptions = ImageOptionsFactory.bgvt(new FileFormat[] { FileFormat.Png });
        // Saves the image as PNG into a new memory stream that the element then holds; UseRawData
        // stays false on the image after this call.
        image.UseRawData = false;
        image.Save(stream, saveOptions);
        EmbeddedImageElement element = new EmbeddedImageElement(
            new System.Drawing.PointF(bounds.X, bounds.Y),
            new System.Drawing.SizeF(bounds.Width, bounds.Height),
            stream);
        target.__n489310a39ca139b3e54ef946(element);
    }
}
