/// <summary>
/// Draws a raster image onto a vector page. RenderPage hands itself, the options and the bounds to
/// a shared engine call and casts the result to a page. BuildPage reads the page field, so page
/// must already be set when it runs. BuildPage records the background colour and builds a canvas
/// whose transform maps aspc's size to the page size, shifted by the borders and rescaled by page
/// ratios. It then attaches a background canvas if it has content, and finally adds the image,
/// encoded as PNG, through AddImage.
/// </summary>
internal sealed class SvgPageRasterizer : VectorPageRenderer<SelneNo.RasterImage, SelneNo.ImageOptions.SvgRasterizationOptions> {
    private Aspose.Rendering.GarmenixPage page;

    /// <summary>
    /// Replaced by the options' background colour in BuildPage.
    /// </summary>
    private ArgbColor backgroundColor = ArgbColor.ckbi;

    public SvgPageRasterizer(SelneNo.RasterImage image, ExportMode mode) : base(image, mode) {
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override SelneNo.ImageOptions.SvgRasterizationOptions CreateOptions() {
        // New options start with the page size returned by GetPageSize.
        return new SelneNo.ImageOptions.SvgRasterizationOptions(){PageSize = GetPageSize()};
    }

    protected override Aspose.Rendering.GarmenixPage RenderPage(SelneNo.ImageOptions.SvgRasterizationOptions options, SelneNo.Rectangle bounds) {
        // Arguments are passed in this order: renderer, options, then boxed bounds.
        object[] arguments = new object[3];
        arguments[0] = this;
        arguments[1] = options;
        arguments[2] = (object)bounds;
        return (Aspose.Rendering.GarmenixPage)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "rkcOi`5TaU", arguments);
    }

    private void BuildPage(SelneNo.ImageOptions.SvgRasterizationOptions options) {
        Aspose.Rendering.GarmenixCanvas canvas;
        float scaleX, scaleY;

        Aspose.Rendering.GarmenixCanvas backgroundCanvas;

        float width = aspc.Width;
        float height = aspc.Height;
        SvgPageRasterizer target = this;
        SelneNo.Color color = options.BackgroundColor;
        target.backgroundColor = new ArgbColor(color.ToArgb());
        canvas = new Aspose.Rendering.GarmenixCanvas();
        float pageScaleX, pageScaleY;
        System.Drawing.Rectangle imageBounds;
        SelneNo.RectangleF sourceBounds = new SelneNo.RectangleF(0f, 0f, width, height);
        // Scale factors map the source size to the page size. For example, a 200×100 source on a
        // 400×400 page gives scaleX 2 and scaleY 4.
        scaleX = options.PageWidth / sourceBounds.Width;
        scaleY = options.PageHeight / sourceBounds.Height;
        canvas.akwv(new Transform2D(scaleX, 0f, 0f, scaleY, 0f, 0f));
        // Prepend applies these translations before the scale, so offsets are in source units.
        // That is why the borders are divided by the scale: BorderX 10 with scaleX 2 becomes 5
        // source units, which is 10 on the page.
        canvas.akwu().Translate(-sourceBounds.X, -sourceBounds.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        canvas.akwu().Translate(options.BorderX / scaleX, options.BorderY / scaleY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        // An extra scale is taken from the ratios dptg/dptj and dpth/dptk of page.
        pageScaleX = page.dptg() / page.dptj();
        pageScaleY = page.dpth() / page.dptk();
        canvas.akwu().Scale(pageScaleX, pageScaleY);
        page.AddChild(canvas);
        SvgPageRasterizer renderer = this;
        color = options.BackgroundColor;
        backgroundCanvas = renderer.tqq(color.ToArgb(), (System.Drawing.SizeF)page.dpti());
        // The background canvas is attached only when tqq produced children for it.
        if (backgroundCanvas.ChildCount() > 0) {
            canvas.AddChild(backgroundCanvas);
        }
        imageBounds = new System.Drawing.Rectangle(0, 0, aspc.Width, aspc.Height);
        AddImage(canvas, canvas.akwu(), imageBounds, aspc);
    }

    private void AddImage(Aspose.Rendering.GarmenixCompositeNode parent, Transform2D transform, System.Drawing.Rectangle bounds, SelneNo.RasterImage image) {
        // The image is encoded into a chunked in-memory stream (32768-byte chunks) that the node
        // keeps.
        System.IO.Stream stream = new ChunkedMemoryStream(32768);
        SelneNo.ImageOptionsBase saveOptions = ImageOptionsRegistry.GetFirstAvailableOptions(new SelneNo.FileFormat[]{SelneNo.FileFormat.Png});
        // UseRawData is switched off on the caller's image before saving and stays off afterwards.
        image.UseRawData = false;
        image.Save(stream, saveOptions);
        // The node is placed at the bounds origin with the bounds size, so the whole image fills
        // the given rectangle.
        RasterImageNode node = new RasterImageNode(new System.Drawing.PointF((float)bounds.X, (float)bounds.Y), new System.Drawing.SizeF((float)bounds.Width, (float)bounds.Height), stream);
        parent.AddChild(node);
    }
}
