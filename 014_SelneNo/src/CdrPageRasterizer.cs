/// <summary>
/// Rasterizes one CDR page into a GarmenixPage. RenderPage packs this instance, the options and the
/// bounds into an argument array for the shared script engine. RenderPageCore does the layout work.
/// It resolves the source page, finds the document size, runs CdrRasterizer to get a content
/// canvas, and picks the page size and source bounds according to the positioning mode. It then
/// scales the page, adds borders, and nests a background canvas, a transformed canvas and the
/// content before applying the page transform. The reader passed to the constructor supplies the
/// document and version that the page lookup uses.
/// </summary>
internal sealed class CdrPageRasterizer : VectorPageRenderer<SelneNo.FileFormats.Cdr.CdrImagePage, SelneNo.ImageOptions.CdrRasterizationOptions>
{
    /// <summary>
    /// The same page passed to the constructor, held as ICdrImage so GetSourceImage can also accept
    /// a whole CdrImage.
    /// </summary>
    private readonly SelneNo.FileFormats.Cdr.ICdrImage image;
    private Aspose.Rendering.GarmenixPage rasterizedPage;
    private CdrReader reader;
    private ArgbColor defaultColor = ArgbColor.ckbi;

    public CdrPageRasterizer(SelneNo.FileFormats.Cdr.CdrImagePage page, ExportMode mode, CdrReader reader) : base(page, mode)
    {
        image = page;
        this.reader = reader;
    }

    public Aspose.Rendering.GarmenixPage GetRasterizedPage()
    {
        return rasterizedPage;
    }

    protected override SelneNo.ImageOptions.CdrRasterizationOptions CreateOptions()
    {
        // Only PageSize is set here, taken from the base class's GetPageSize.
        return new SelneNo.ImageOptions.CdrRasterizationOptions() { PageSize = GetPageSize() };
    }

    protected override Aspose.Rendering.GarmenixPage RenderPage(SelneNo.ImageOptions.CdrRasterizationOptions options, SelneNo.Rectangle bounds)
    {
        object[] arguments = new object[3];
        arguments[0] = this;
        arguments[1] = options;
        arguments[2] = bounds;
        // The engine receives the arguments in a fixed order (this, options, bounds), and its
        // result is cast to GarmenixPage.
        return (Aspose.Rendering.GarmenixPage)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), "^V[k*`5TaL", arguments);
    }

    protected override void NormalizePageSize(SelneNo.ImageOptions.VectorRasterizationOptions options)
    {
        // Only DefinedByOptions uses the base normalization. The other modes leave the page size
        // alone because RenderPageCore derives it from the document, the bounds or the content.
        if (options.Positioning == SelneNo.ImageOptions.PositioningTypes.DefinedByOptions)
        {
            base.NormalizePageSize(options);
        }
    }

    private Aspose.Rendering.GarmenixPage RenderPageCore(SelneNo.ImageOptions.CdrRasterizationOptions options, SelneNo.Rectangle bounds)
    {
        SelneNo.Image source;
        Aspose.Rendering.GarmenixPage page;
        Aspose.Rendering.GarmenixCanvas transformedCanvas;
        SelneNo.FileFormats.Cdr.CdrImagePage sourcePage;
        SelneNo.FileFormats.Cdr.Objects.CdrPage cdrPage;
        Aspose.Rendering.GarmenixCanvas content;
        SelneNo.FileFormats.Cdr.CdrImage parentByOptions, parentByDocument;
        Aspose.Rendering.GarmenixCanvas backgroundCanvas;
        // The scale is read up front but applied only after the positioning switch has chosen the
        // unscaled page size.
        float scaleX = options.ScaleX;
        float scaleY = options.ScaleY;
        source = GetSourceImage();
        SelneNo.ImageOptions.PositioningTypes positioning;
        SelneNo.SizeF pageSize;
        SelneNo.RectangleF sourceBounds;
        // Starts at zero so the document-level fallback below is used whenever the source is not a
        // CdrImagePage.
        SelneNo.SizeF documentSize = new SelneNo.SizeF(0f, 0f);
        if (source is SelneNo.FileFormats.Cdr.CdrImagePage)
        {
            sourcePage = source as SelneNo.FileFormats.Cdr.CdrImagePage;
            // For reader version 400 and above the page number is shifted by one before lookup.
            // For example, PageNumber 0 looks up 1 at version 400 but 0 at version 300.
            cdrPage = reader.Document.dkiu(reader.Version >= 400 ? sourcePage.PageNumber + 1 : sourcePage.PageNumber);
            // The cast to int drops fractions, so a width of 595.7 becomes 595.
            documentSize = new SelneNo.SizeF((float)(int)cdrPage.PageWidth, (float)(int)cdrPage.PageHeight);
        }

        // Either dimension being zero is enough to fall back to the document-wide dqth and dqti
        // values.
        if (documentSize.Width == 0f || documentSize.Height == 0f)
        {
            documentSize = new SelneNo.SizeF((float)(int)((SelneNo.FileFormats.Cdr.ICdrImage)source).CdrDocument.dqth, (float)(int)((SelneNo.FileFormats.Cdr.ICdrImage)source).CdrDocument.dqti);
        }

        CdrRasterizer rasterizer = new CdrRasterizer((SelneNo.FileFormats.Cdr.ICdrImage)source, options, reader);
        // Data is cached before Render runs. The content canvas is read from the rasterizer's
        // options only after rendering.
        source.CacheData();
        rasterizer.Render();
        content = rasterizer.GetOptions().cztu();
        positioning = options.Positioning;
        SelneNo.Color backgroundColor;
        switch (positioning)
        {
            case SelneNo.ImageOptions.PositioningTypes.DefinedByOptions:
                // The page size comes from the options. If the source is a page, its bounds are
                // centred in the parent image: a 1000-wide parent with an 800-wide page gives X =
                // 100.
                pageSize = new SelneNo.SizeF(options.PageWidth, options.PageHeight);
                sourceBounds = new SelneNo.RectangleF(0f, 0f, source.Width, source.Height);
                if (source is SelneNo.FileFormats.Cdr.CdrImagePage)
                {
                    parentByOptions = ((SelneNo.FileFormats.Cdr.CdrImagePage)source).ParentImage;
                    System.Drawing.Size parentSize = new System.Drawing.Size(parentByOptions.Width, parentByOptions.Height);
                    sourceBounds.X = (parentSize.Width - sourceBounds.Width) / 2f;
                    sourceBounds.Y = (parentSize.Height - sourceBounds.Height) / 2f;
                }

                break;
            case SelneNo.ImageOptions.PositioningTypes.DefinedByDocument:
                // Uses the bounds size when bounds.dqvu holds; otherwise the page is as large as
                // the document. Source bounds always cover the document size.
                if (bounds.dqvu)
                {
                    pageSize = (SelneNo.SizeF)bounds.Size;
                }
                else
                {
                    pageSize = documentSize;
                }

                sourceBounds = new SelneNo.RectangleF(0f, 0f, documentSize.Width, documentSize.Height);
                if (source is SelneNo.FileFormats.Cdr.CdrImagePage)
                {
                    parentByDocument = ((SelneNo.FileFormats.Cdr.CdrImagePage)source).ParentImage;
                    System.Drawing.Size parentSize = new System.Drawing.Size(parentByDocument.Width, parentByDocument.Height);
                    sourceBounds.X = (parentSize.Width - sourceBounds.Width) / 2f;
                    sourceBounds.Y = (parentSize.Height - sourceBounds.Height) / 2f;
                }

                break;
            case SelneNo.ImageOptions.PositioningTypes.Relative:
                BoundsCalculator calculator = new BoundsCalculator();
                // Relative mode measures the rendered content itself and converts its point size
                // to pixels for the page.
                sourceBounds = GraphicsConversions.ToAspose(calculator.GetBounds(content));
                pageSize = new SelneNo.SizeF((float)UnitConverter2.PointsToPixels(sourceBounds.Width), (float)UnitConverter2.PointsToPixels(sourceBounds.Height));
                break;
            default:
                // Any other positioning value stops rendering with NotSupportedException.
                throw new System.NotSupportedException(string.Format(StringTable.GetString(1522906283), options.Positioning));
        }

        // For example, 800×600 with ScaleX 2 and ScaleY 1 becomes 1600×600.
        pageSize = new SelneNo.SizeF(pageSize.Width * scaleX, pageSize.Height * scaleY);
        // A border is added on both sides before converting to points at 96 dpi: width 800 with
        // BorderX 10 gives 820 pixels.
        page = new Aspose.Rendering.GarmenixPage((float)UnitConverter2.PixelsToPointsAtDpi(pageSize.Width + options.BorderX * 2f, 96d), (float)UnitConverter2.PixelsToPointsAtDpi(pageSize.Height + options.BorderY * 2f, 96d));
        backgroundColor = options.BackgroundColor;
        // Canvas nesting runs page → background → transformedCanvas → content. The transform
        // applied below is therefore given the canvas that wraps the content, while the background
        // canvas sits outside it.
        backgroundCanvas = CreateCanvasForOptions(backgroundColor.ToArgb(), page.dpte());
        page.qoz(backgroundCanvas);
        transformedCanvas = new Aspose.Rendering.GarmenixCanvas();
        backgroundCanvas.qoz(transformedCanvas);
        transformedCanvas.qoz(content);
        // image as VectorImage yields null when the image is not a VectorImage.
        VectorRasterizationHelper.ApplyPageTransform(transformedCanvas, pageSize.Width, pageSize.Height, options.BorderX, options.BorderY, 96f, sourceBounds, (SelneNo.RectangleF)bounds, image as SelneNo.VectorImage);
        return page;
    }

    private SelneNo.Image GetSourceImage()
    {
        // Anything that is not a whole CdrImage, such as a single page, is used as is. A whole
        // CdrImage is replaced by its first page.
        if (!(image is SelneNo.FileFormats.Cdr.CdrImage))
        {
            return (SelneNo.Image)image;
        }

        return ((SelneNo.FileFormats.Cdr.CdrImage)image).Pages[0];
    }
}
