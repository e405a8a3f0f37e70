/*
 * Turns a CachedImage2 into drawing nodes. RenderPage feeds a RecordRenderer either the image's
 * settings or each record read from its data stream, and RenderTo attaches the non-empty items of
 * that drawing to a container. DrawPage builds a root that holds an optional background fill and a
 * content node, which receives the viewport and the page. CreateFitTransform maps a layer's scaled
 * bounds onto a target width and height.
 */
using System.Runtime.CompilerServices;
using ZenviNor;

internal sealed partial class PageRenderer4 : ShapeCodecBase
{
    private readonly FillMode fillMode;

    private ToleranceValue canvas;

    private ArgbColor3 backgroundColor;

    public PageRenderer4(CachedImage2 image, FillMode mode)
    {
        backgroundColor = ArgbColor3.White;
        eujb = image;
        fillMode = mode;
    }

    public FillMode GetFillMode()
    {
        return fillMode;
    }

    public ToleranceValue GetCanvas()
    {
        return canvas;
    }

    public CachedImage2 GetSource()
    {
        return eujb;
    }

    public static Transform2 CreateFitTransform(ImageLayerState layer, float width, float height)
    {
        RectangleF rectangleF = ViewportScaling.GetScaledBounds(layer);
        // The scales per axis use float division, so a zero-sized bounds gives infinity instead of
        // an exception. Example: bounds at (10, 20) of size 100×50 into 200×100 give scales 2 and
        // 2 and a prepended translation of -20 and -40.
        float scaleX = width / rectangleF.Width;
        float scaleY = height / rectangleF.Height;
        Transform2 transform = new Transform2();
        transform.ayog(-rectangleF.X * scaleX, -rectangleF.Y * scaleY, MatrixOrder.Prepend);
        transform.ayof(scaleX, scaleY);
        return transform;
    }

    public static void RenderTo(ContainerElement target, CachedImage2 image, StreamContainer stream, ChunkHeader3 header, IViewState state)
    {
        DrawingCanvas drawing = RenderPage(image, stream, header, state);
        target.AddChild(drawing.TakeNonEmptyItems());
    }

    public static DrawingCanvas RenderPage(CachedImage2 image, StreamContainer stream, ChunkHeader3 header, IViewState state)
    {
        DrawingCanvas drawing = new DrawingCanvas(image.GetDataSource().eayk());
        RecordRenderer renderer = new RecordRenderer(image.GetDataSource(), drawing, header, state, image);
        renderer.dtrr(image.GetPalette3() != null && image.GetPalette3().fcpa() == PhotometricType.MinIsWhite);
        if (image.IsCached || image.DataStreamContainer == null)
        {
            renderer.dtrs(image.GetSettings());
        }
        else
        {
            // The seek, the record loop and ResetRecords all run under the container's SyncRoot,
            // so other code taking the same lock cannot move the stream position in between.
            // DrawPage passes that same container as stream, so the lock and the seek concern one
            // object.
            lock (image.DataStreamContainer.SyncRoot)
            {
                stream.Seek(image.GetDataSource().GetCount(), SeekOrigin.Begin);
                RecordStreamReader4 reader = new RecordStreamReader4(stream, false);
                reader.BeginRecords(image.GetDataSource());
                while (!reader.IsAtEnd())
                {
                    ImageWrapper2 record = reader.ReadNextRecord();
                    if (record != null)
                    {
                        renderer.dtrs(record);
                    }
                }

                reader.ResetRecords();
            }
        }

        return drawing;
    }

    private void DrawPage(IViewState state, Rectangle bounds)
    {
        VisitableNode2 root = new VisitableNode2();
        canvas.AddChild(root);
        backgroundColor = new ArgbColor3(state.bvod().ToArgb());
        // Default fills only for a non-white colour, and Always fills for any non-empty colour.
        // Any other mode, or a white colour under Default, leaves root holding only the content
        // node.
        if (fillMode == FillMode.Default && backgroundColor != ArgbColor3.White || fillMode == FillMode.Always && !backgroundColor.IsEmpty())
        {
            ShapeGroup background = ShapeGroup.FromBounds(new FloatRect(0f, 0f, canvas.GetScale(), canvas.GetOffset()));
            background.__na2028729eeacc9e341b77e27(new SolidFill(backgroundColor));
            root.AddChild(background);
        }

        VisitableNode2 content = new VisitableNode2();
        root.AddChild(content);
        if (eujb.GetDataSource() != null)
        {
            ImageRenderer2.ApplyViewport(content, state.bvob(), state.bvnx(), state.bvnr(), state.bvnt(), 96f, ViewportScaling.GetScaledBounds(eujb.GetDataSource().eayk()), bounds);
            RenderTo(content, eujb, eujb.DataStreamContainer, ChunkHeader3.None, state);
        }
        else
        {
            content.SetCurrent(new Transform2());
        }
    }
}
