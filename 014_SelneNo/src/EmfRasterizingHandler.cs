/*
 * Rasterizes EMF images into a tree of renderer canvases. The static Rasterize overloads replay an
 * already parsed record list through an EmfRecordPlayer. When the image is backed by a stream,
 * they instead lock the stream container and parse records on the fly in ReadRecords, which starts
 * over in corrupted-EMF+ mode as soon as the reader reports corruption. FillPage builds a
 * background page inside paperSettings, renders the records into a group and positions that group
 * with VectorRasterizer.DrawVectorElement. CreateScaleMatrix maps the header frame onto a target
 * size.
 */
using SelneNo;
using SelneNo.FileFormats.Emf;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.ImageOptions;
using System.Drawing.Drawing2D;
using SelneNo.FileFormats.Emf.Emf;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfRasterizingHandler : VectorRasterizerBase2<EmfImage, EmfRasterizationOptions>
{
    /// <summary>
    /// FillPage appends its page to this context and reads its size from it, so the context must be
    /// set before FillPage runs.
    /// </summary>
    PaperSettings paperSettings;
    public PaperSettings GetDrawingContext()
    {
        return paperSettings;
    }
    
    public EmfImage GetImage()
    {
        return base.image;
    }
    
    override /* virtual */ protected EmfRasterizationOptions CreateDefaultOptions()
    {
        EmfRasterizationOptions emfRasterizationOptions = new EmfRasterizationOptions();
        // The default page size comes from the base class's GetPageSize.
        emfRasterizationOptions.PageSize = GetPageSize();
        return emfRasterizationOptions;
    }
    
    /// <summary>
    /// Scale is target size divided by the scaled header frame size, and the offset is the frame
    /// origin. When the frame's X or Y is exactly 0, the matching bounds coordinate is used as the
    /// origin instead. Example: frame width 200 with width 100 gives scaleX 0.5; frame X 40 then
    /// gives a translation of -20.
    /// </summary>
    public static TransformMatrix CreateScaleMatrix(EmfHeaderObject header, float width, float height, RectangleF bounds)
    {
        float scaleX, scaleY, offsetX, offsetY;
        RectangleF frame = EmfBoundsConverter.GetScaledFrame(header);
        scaleX = width / frame.Width;
        scaleY = height / frame.Height;
        TransformMatrix matrix = new TransformMatrix();
        offsetX = frame.X == 0 ? bounds.X : frame.X;
        offsetY = frame.Y == 0 ? bounds.Y : frame.Y;
        // The offset is multiplied by the scale so that the translation is expressed in target
        // units.
        matrix.Translate(-offsetX * scaleX, -offsetY * scaleY, MatrixOrder.Prepend);
        matrix.Scale(scaleX, scaleY);
        return matrix;
    }
    
    public static void Rasterize(CompositeNode parent, EmfImage image, StreamContainer stream, EmfPlusMetafileDataType dataType, VectorRasterizationOptions options)
    {
        BitmapRenderer renderer = Rasterize(image, stream, dataType, options);
        // The renderer's root canvas is attached under parent, so the caller receives the drawing
        // as a subtree.
        parent.AddChild(renderer.GetRootCanvas());
    }
    
    public static BitmapRenderer Rasterize(EmfImage image, StreamContainer stream, EmfPlusMetafileDataType dataType, VectorRasterizationOptions options)
    {
        // A cached image, or one with no backing stream, already holds its parsed records, so they
        // are replayed from memory; otherwise the records are read from the stream.
        if (image.IsCached || image.DataStreamContainer == null)
        {
            BitmapRenderer renderer = new BitmapRenderer(image.Header.EmfHeader, options);
            EmfRecordPlayer player = new EmfRecordPlayer(image.Header, renderer, dataType, options, image);
            // Dual rendering is enabled only when load options exist and their DataRecoveryMode is
            // None.
            player.SetDualRender(image.GetLoadOptions() != null && image.GetLoadOptions().DataRecoveryMode == DataRecoveryMode.None);
            player.PlayRecords(image.Records, image.EmfPlusIsCorrupted);
            return renderer;
        }
        // Locking the container's SyncRoot keeps concurrent rasterizations from moving the shared
        // stream position during a read.
        lock (image.DataStreamContainer.SyncRoot)
            return ReadRecords(image, stream, dataType, options, false);
    }
    
    /// <summary>
    /// Reads and plays records one at a time. If the reader flags EMF+ corruption during a pass
    /// that is not yet in corrupted mode, the pass is abandoned and the method runs again with
    /// emfPlusCorrupted true, which produces a fresh renderer. That second pass cannot restart, so
    /// recursion is at most one level deep.
    /// </summary>
    static BitmapRenderer ReadRecords(EmfImage image, StreamContainer stream, EmfPlusMetafileDataType dataType, VectorRasterizationOptions options, bool emfPlusCorrupted)
    {
        EmfRecord record;
        bool restart = false;
        BitmapRenderer renderer = new BitmapRenderer(image.Header.EmfHeader, options);
        EmfRecordPlayer player = new EmfRecordPlayer(image.Header, renderer, dataType, options, image);
        EmfRecordReader reader = new EmfRecordReader(stream, false);
        reader.BeginRead(image.Header, true);
        while (!reader.AtEnd())
        {
            record = reader.ReadNextRecord();
            // Null records are skipped without ending the loop.
            if (record != null)
            {
                if (reader.IsEmfPlusCorrupted && !emfPlusCorrupted)
                {
                    restart = true;
                    break;
                }
                player.PlayRecord(record, emfPlusCorrupted);
            }
        }
        if (restart)
            renderer = ReadRecords(image, stream, dataType, options, true);
        // The reader is reset after every pass, including an abandoned pass once its retry has
        // returned.
        reader.ResetState();
        return renderer;
    }
    
    override /* virtual */ protected PaperSettings Rasterize(EmfRasterizationOptions options, SelneNo.Rectangle bounds)
    {
        // The work is handed to a function obtained through Resources, with this handler, the
        // options and the bounds as arguments; its result is returned as the PaperSettings.
        object[] arguments = new object[] { this, options, bounds };
        return (PaperSettings)Resources.GetInvoker().InvokeFunction(Resources.OpenResource(), "B/MM'1,CUq", arguments);
    }
    
    void FillPage(EmfRasterizationOptions options, SelneNo.Rectangle bounds)
    {
        Color background = options.BackgroundColor;
        // The page takes the drawing context's size and is filled with the background colour's
        // ARGB value.
        ShapeGroup2 page = BuildContainer(background.ToArgb(), paperSettings.GetSize());
        paperSettings.AddChild(page);
        ShapeGroup2 content = new ShapeGroup2();
        page.AddChild(content);
        ShapeGroup2 records = new ShapeGroup2();
        // Records are rendered into a group of their own inside content, so that DrawVectorElement
        // can position the whole drawing at once.
        Rasterize((CompositeNode)records, GetImage(), GetImage().DataStreamContainer, default(EmfPlusMetafileDataType), options);
        // Without a header the frame starts at the origin; otherwise it starts at the scaled
        // header frame's location. In both cases its size comes from the image bounds.
        PointF location = GetImage().Header == null ? new PointF(0, 0) : EmfBoundsConverter.GetScaledFrame(GetImage().Header.EmfHeader).Location;
        RectangleF frame = new RectangleF(location, GetImage().Bounds.Size);
        content.AddChild(records);
        VectorRasterizer.DrawVectorElement(content, options.PageWidth, options.PageHeight, options.BorderX, options.BorderY, 96, frame, bounds, GetImage());
    }
}
