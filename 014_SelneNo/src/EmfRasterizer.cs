/*
 * Renders EMF images onto a page of canvas nodes. RenderPage passes itself, the options and the
 * bounds to a shared script engine under a name from the string table. bezj builds the page as a
 * background canvas holding a transform canvas, which in turn holds the canvas the metafile
 * records are played into. The static RenderRecords overloads play either the image's stored
 * records or records read again from its data stream. CreateScaleMatrix maps the header's frame
 * onto a target size.
 */
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.ImageOptions;
using Aspose.Rendering;

internal sealed class EmfRasterizer : VectorPageRenderer<EmfImage, EmfRasterizationOptions>
{
    private GarmenixPage bezd;

    public EmfRasterizer(EmfImage image, ExportMode mode)
        : base(image, mode)
    {
    }

    public GarmenixPage GetPage()
    {
        return bezd;
    }

    public EmfImage GetImage()
    {
        return aspc;
    }

    protected override EmfRasterizationOptions CreateOptions()
    {
        EmfRasterizationOptions emfRasterizationOptions = new EmfRasterizationOptions();
        emfRasterizationOptions.PageSize = GetPageSize();
        return emfRasterizationOptions;
    }

    /// <summary>
    /// Scales the header frame to width × height and shifts its origin to zero, using bounds for
    /// any frame coordinate of 0. Frame 200 × 100 at (50, 0), target 400 × 300 and bounds.Y 10 give
    /// scale (2, 3) and a translation of (-100, -30). A zero frame width gives an infinite scale
    /// rather than an exception.
    /// </summary>
    public static Transform2D CreateScaleMatrix(EmfHeaderObject header, float width, float height, RectangleF bounds)
    {
        RectangleF frame = EmfBounds.GetFrameRectangle(header);
        float scaleX = width / frame.Width;
        float scaleY = height / frame.Height;
        Transform2D matrix = new Transform2D();
        float originX = frame.X == 0f ? bounds.X : frame.X;
        float originY = frame.Y == 0f ? bounds.Y : frame.Y;
        matrix.Translate(-originX*scaleX, -originY*scaleY, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        matrix.Scale(scaleX, scaleY);
        return matrix;
    }

    public static void RenderRecords(GarmenixCompositeNode parent, EmfImage image, StreamContainer stream, EmfPlusMetafileDataType dataType, VectorRasterizationOptions options)
    {
        EmfCanvas canvas = RenderRecords(image, stream, dataType, options);
        parent.AddChild(canvas.GetRecordedCanvas());
    }

    public static EmfCanvas RenderRecords(EmfImage image, StreamContainer stream, EmfPlusMetafileDataType dataType, VectorRasterizationOptions options)
    {
        // Cached images, and images with no data stream, replay the records already held in
        // memory. Otherwise records are read again from the stream under its SyncRoot lock, so
        // renders that lock the same SyncRoot read it one at a time.
        if(image.IsCached || image.DataStreamContainer == null)
        {
            EmfCanvas canvas = new EmfCanvas(image.Header.EmfHeader, options);
            EmfRecordPlayer player = new EmfRecordPlayer(image.Header, canvas, dataType, options, image);
            player.SetSuspended(image.dmcw() != null && image.dmcw().DataRecoveryMode == DataRecoveryMode.None);
            player.PlayRecord(image.Records, image.dquq);
            return canvas;
        }
        lock(image.DataStreamContainer.SyncRoot)
        {
            return ReadRecords(image, stream, dataType, options, false);
        }
    }

    /// <summary>
    /// Plays records as they are read. If loader.ckph is set during the first pass, reading stops
    /// and the whole stream is read again with retry true, which ignores that flag and passes true
    /// to PlayRecord. This allows at most one restart, and the second pass's canvas replaces the
    /// first.
    /// </summary>
    private static EmfCanvas ReadRecords(EmfImage image, StreamContainer stream, EmfPlusMetafileDataType dataType, VectorRasterizationOptions options, bool retry)
    {
        bool restart = false;
        EmfCanvas canvas = new EmfCanvas(image.Header.EmfHeader, options);
        EmfRecordPlayer player = new EmfRecordPlayer(image.Header, canvas, dataType, options, image);
        EmfLoader loader = new EmfLoader(stream, false);
        loader.ckpk(image.Header, true);
        while(!loader.ckpi())
        {
            EmfRecord record = loader.ckpl();
            if(record != null)
            {
                if(loader.ckph && !retry)
                {
                    restart = true;
                    break;
                }
                player.PlayRecord(record, retry);
            }
        }
        if(restart)
        {
            canvas = ReadRecords(image, stream, dataType, options, true);
        }
        // Runs on this pass's loader after any retry has returned.
        loader.ckpm();
        return canvas;
    }

    protected override GarmenixPage RenderPage(EmfRasterizationOptions options, Rectangle bounds)
    {
        return (GarmenixPage)ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), StringTable.GetString(958947700), new object[]
            {
                this,
                options,
                bounds
            });
    }

    private void bezj(EmfRasterizationOptions options, Rectangle bounds)
    {
        // The background canvas is added to the page; the record canvas sits two levels below it,
        // under the canvas that receives the page transform.
        GarmenixCanvas garmenixCanvas = CreateCanvasForOptions(options.BackgroundColor.ToArgb(), bezd.dpte());
        bezd.AddChild(garmenixCanvas);
        GarmenixCanvas garmenixCanvas2 = new GarmenixCanvas();
        garmenixCanvas.AddChild(garmenixCanvas2);
        GarmenixCanvas garmenixCanvas3 = new GarmenixCanvas();
        RenderRecords(garmenixCanvas3, GetImage(), GetImage().DataStreamContainer, default(EmfPlusMetafileDataType), options);
        // Without a header the frame starts at (0, 0); its size always comes from the image
        // bounds.
        PointF location = (GetImage().Header == null) ? new PointF(0f, 0f) : EmfBounds.GetFrameRectangle(GetImage().Header.EmfHeader).Location;
        {
            RectangleF frame = new RectangleF(location, (SizeF)GetImage().Bounds.Size);
            garmenixCanvas2.AddChild(garmenixCanvas3);
            VectorRasterizationHelper.ApplyPageTransform(garmenixCanvas2, options.PageWidth, options.PageHeight, options.BorderX, options.BorderY, 96f, frame, (RectangleF)bounds, GetImage());
        }
    }
}
