/*
 * Plays a WMF image into vector canvases. RenderWmfToContainer plays the metafile into a new
 * context with default vector options and returns that context, and RenderWmfTo adds its cfvx()
 * result to a target. RenderRegion builds a root canvas on page that holds an optional background
 * group and a content canvas. It plays the image with the mode from the options, then fits the
 * content through esy.auoq to the page size, borders, frame and region.
 */
using SelneNo;
using SelneNo.FileFormats.Wmf;
using SelneNo.ImageOptions;

internal sealed class WmfRasterizer : RasterizerBase<WmfImage, WmfRasterizationOptions>
{
    private RasterPage page;
    private ArgbColor backgroundColor;
    private readonly RasterizationMode rasterizationMode;

    public WmfRasterizer(WmfImage image, RasterizationMode mode)
        : base(image)
    {
        backgroundColor = ArgbColor.auls;
        rasterizationMode = mode;
    }

    protected override WmfRasterizationOptions CreateDefaultOptions()
    {
        WmfRasterizationOptions options = new WmfRasterizationOptions();
        options.PageSize = __nae9fcdc1e11edade5269f8d7();
        return options;
    }

    public RasterPage GetRenderResult()
    {
        return page;
    }

    public WmfImage GetImage()
    {
        return olm;
    }

    public static void RenderWmfTo(VectorRenderTarget target, WmfImage image, StreamContainer container, WmfRenderMode renderMode)
    {
        WmfRenderResult result = RenderWmfToContainer(image, container, renderMode);
        target.__n489310a39ca139b3e54ef946(result.cfvx());
    }

    public static WmfRenderResult RenderWmfToContainer(WmfImage image, StreamContainer container, WmfRenderMode renderMode)
    {
        WmfRenderContext context = new WmfRenderContext(image.Header, new VectorRasterizationOptions());
        WmfPlayer player = new WmfPlayer(image, context, renderMode);
        player.ckrn();
        return context;
    }

    private void RenderRegion(MetafileRasterizationOptions options, Rectangle region)
    {
        SizeF pageSize = options.PageSize;
        VectorCanvas rootCanvas = new VectorCanvas();
        // The root canvas joins the page before it is filled, and the background is added ahead of
        // the content canvas.
        page.__n489310a39ca139b3e54ef946(rootCanvas);
        backgroundColor = new ArgbColor(options.BackgroundColor.ToArgb());
        if (rasterizationMode == RasterizationMode.Default && backgroundColor != ArgbColor.auls
            || rasterizationMode == RasterizationMode.IgnoreTransparent && !backgroundColor.aumg())
        {
            VectorGroup background = VectorGroup.bspk(new System.Drawing.RectangleF(0f, 0f, page.cdby(), page.cdbz()));
            background.__n96f4dc2bd3b39d62aee18a78(new jvj(backgroundColor));
            rootCanvas.__n489310a39ca139b3e54ef946(background);
        }

        VectorCanvas contentCanvas = new VectorCanvas();
        rootCanvas.__n489310a39ca139b3e54ef946(contentCanvas);
        RectangleF frame = (RectangleF)GetImage().Header.SpecialHeader.akdk((RectangleF)GetImage().Bounds);
        // Without a special header, the frame takes its origin from SpecialHeader.Frame and its
        // signs from that frame's width and height, so a frame width of -100 turns a computed
        // width of 100 into -100.
        if (!GetImage().Header.IsSpecialHeader)
        {
            Rectangle specialFrame = GetImage().Header.SpecialHeader.Frame;
            frame = new RectangleF(
                specialFrame.X,
                specialFrame.Y,
                specialFrame.Width < 0 ? -frame.Width : frame.Width,
                specialFrame.Height < 0 ? -frame.Height : frame.Height);
        }

        RectangleF regionBounds = (RectangleF)olm.Header.SpecialHeader.akdk((RectangleF)region);
        WmfRenderContext context = new WmfRenderContext(GetImage().Header, options);
        WmfRasterizationOptions wmfOptions = options as WmfRasterizationOptions;
        // Options that are not WmfRasterizationOptions render with the default WmfRenderMode.
        WmfRenderMode renderMode = wmfOptions != null ? wmfOptions.RenderMode : default(WmfRenderMode);
        WmfPlayer player = new WmfPlayer(GetImage(), context, renderMode);
        player.ckrn();
        VectorCanvas renderedCanvas = context.cfvx();
        contentCanvas.__n489310a39ca139b3e54ef946(renderedCanvas);
        esy.auoq(contentCanvas, pageSize.Width, pageSize.Height, options.BorderX, options.BorderY, 96f, frame, regionBounds, GetImage());
        // If the played context's matrix carries a translation and there is no special header, the
        // content canvas keeps its scale and shear but loses its own translation.
        if (!GetImage().Header.IsSpecialHeader
            && (context.cbqp().osc().M31 != 0f || context.cbqp().osc().M32 != 0f))
        {
            AffineMatrix transform = contentCanvas.RenderTransform;
            contentCanvas.asap(new AffineMatrix(transform.M11, transform.M12, transform.M21, transform.M22, 0f, 0f));
        }
    }
}
