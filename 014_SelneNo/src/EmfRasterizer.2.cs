/*
 * Renders an EMF image into vector canvases. Rasterize plays the image's records into a
 * WmfRenderContext, either from records already held in memory or by reading them from the data
 * stream. RasterizeTo hands that context's result to a render target. BuildPage assembles a page
 * from an optional background fill and the picture, then passes it to esy.auoq with the page size,
 * borders and bounds. CreateFitMatrix maps the EMF frame onto a requested width and height.
 */
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.ImageOptions;

internal sealed partial class EmfRasterizer : RasterizerBase<EmfImage, EmfRasterizationOptions>
{
    public EmfRasterizer(EmfImage image, RasterizationMode rasterizationMode) : base(image)
    {
        // The background starts as ArgbColor.auls, the colour that BuildPage's Default-mode check
        // compares against.
        backgroundColor = ArgbColor.auls;
        mode = rasterizationMode;
    }

    public RasterizationMode GetMode()
    {
        return mode;
    }

    public RasterPage GetCanvas()
    {
        return aofa;
    }

    public EmfImage GetImage()
    {
        return olm;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override EmfRasterizationOptions CreateOptions()
    {
        EmfRasterizationOptions options = new EmfRasterizationOptions();
        options.PageSize = __nae9fcdc1e11edade5269f8d7();
        return options;
    }

    public static AffineMatrix CreateFitMatrix(EmfHeaderObject header, float width, float height, RectangleF fallback)
    {
        // The frame from gt.olh sets the scale. For example, a 200×100 frame fitted to 400×400
        // gives scales of 2 and 4.
        RectangleF frame = gt.olh(header);
        float scaleX = width/frame.Width;
        float scaleY = height/frame.Height;
        AffineMatrix matrix = new AffineMatrix();
        // A frame coordinate of exactly 0 takes the fallback's coordinate instead. cdiw then
        // receives −left × scaleX and −top × scaleY with prepend order, so left 10 and scale 2
        // give −20, and cdiv receives the two scales.
        float left = frame.X == 0 ? fallback.X : frame.X;
        float top = frame.Y == 0 ? fallback.Y : frame.Y;
        matrix.cdiw(-left*scaleX, -top*scaleY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        matrix.cdiv(scaleX, scaleY);
        return matrix;
    }

    public static void RasterizeTo(VectorRenderTarget target, EmfImage image, StreamContainer stream,
        EmfPlusMetafileDataType dataType, VectorRasterizationOptions options)
    {
        WmfRenderContext context = Rasterize(image, stream, dataType, options);
        target.__n489310a39ca139b3e54ef946(context.cfvx());
    }

    public static WmfRenderContext Rasterize(EmfImage image, StreamContainer stream,
        EmfPlusMetafileDataType dataType, VectorRasterizationOptions options)
    {
        WmfRenderContext result;
        // Cached images, and images without a data stream, are played from image.Records in one
        // pass. bqhc receives true only when csda() is non-null and its DataRecoveryMode is None.
        if (image.IsCached || image.DataStreamContainer == null)
        {
            WmfRenderContext context = new WmfRenderContext(image.Header.EmfHeader, options);
            icf player = new icf(image.Header, context, dataType, options, image);
            player.bqhc(image.csda() != null && image.csda().DataRecoveryMode == DataRecoveryMode.None);
            player.bqhd(image.Records, image.EmfPlusIsCorrupted);
            result = context;
        }
        else
        {
            // Reading from the stream happens while holding the image container's SyncRoot.
            lock (image.DataStreamContainer.SyncRoot)
            {
                result = RasterizeRecords(image, stream, dataType, options, false);
            }
        }

        return result;
    }

    /// <summary>
    /// Reads records from the stream. The first time reader.ankk is set while ignoreErrors is
    /// false, reading stops and the whole image is replayed from the start into a new context with
    /// ignoreErrors true. The retry cannot restart again, because the break condition requires
    /// ignoreErrors to be false.
    /// </summary>
    private static WmfRenderContext RasterizeRecords(EmfImage image, StreamContainer stream,
        EmfPlusMetafileDataType dataType, VectorRasterizationOptions options, bool ignoreErrors)
    {
        bool restart = false;
        WmfRenderContext context = new WmfRenderContext(image.Header.EmfHeader, options);
        icf player = new icf(image.Header, context, dataType, options, image);
        // Records follow the header, so the stream is positioned image.Header.Size bytes from the
        // beginning.
        stream.Seek(image.Header.Size, SeekOrigin.Begin);
        dgx reader = new dgx(stream, false);
        reader.ankm(image.Header);
        while (!reader.ankp())
        {
            EmfRecord record = reader.ankn();
            if (record != null)
            {
                if (reader.ankk && !ignoreErrors)
                {
                    restart = true;
                    break;
                }

                player.bqhd(record, ignoreErrors);
            }
        }

        if (restart)
        {
            context = RasterizeRecords(image, stream, dataType, options, true);
        }

        // This reader's anko runs only after any retry has finished with its own reader.
        reader.anko();
        return context;
    }

    private void BuildPage(EmfRasterizationOptions options, Rectangle area)
    {
        VectorCanvas root = new VectorCanvas();
        aofa.__n489310a39ca139b3e54ef946(root);
        Color background = options.BackgroundColor;
        backgroundColor = new ArgbColor(background.ToArgb());
        // In Default mode the background is filled unless it equals auls. In Extended mode it is
        // filled unless aumg() is true for it.
        bool fillBackground = mode == RasterizationMode.Default && backgroundColor != ArgbColor.auls ||
                              mode == RasterizationMode.Extended && !backgroundColor.aumg();
        if (fillBackground)
        {
            // The fill rectangle covers the full canvas size reported by aofa.cdby() and
            // aofa.cdbz().
            VectorGroup fill = VectorGroup.bspk(new System.Drawing.RectangleF(0, 0, aofa.cdby(), aofa.cdbz()));
            fill.__n96f4dc2bd3b39d62aee18a78(new jvj(backgroundColor));
            root.__n489310a39ca139b3e54ef946(fill);
        }

        VectorCanvas content = new VectorCanvas();
        root.__n489310a39ca139b3e54ef946(content);
        VectorCanvas picture = new VectorCanvas();
        RasterizeTo(picture, GetImage(), GetImage().DataStreamContainer, default(EmfPlusMetafileDataType), options);
        // Without a header the picture sits at the origin. Otherwise it sits at the frame location
        // from gt.olh, with the size of the image's Bounds.
        PointF location = GetImage().Header == null
            ? new PointF(0F, 0F)
            : gt.olh(GetImage().Header.EmfHeader).Location;
        RectangleF bounds = new RectangleF(location, (SizeF) GetImage().Bounds.Size);
        content.__n489310a39ca139b3e54ef946(picture);
        esy.auoq(content, options.PageWidth, options.PageHeight, options.BorderX, options.BorderY, 96, bounds,
            (RectangleF) area, GetImage());
    }
}
