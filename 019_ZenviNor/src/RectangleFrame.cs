/*
 * Records drawing into a MetafileRecorder and turns the recording into a CachedImage2. FromImage
 * draws an existing image's shapes into a new frame, scaled by about 4/3 on both axes. The frame
 * is sized from the data source's view bounds, tile size and grid size. GetFinalizedImage then
 * closes the recording exactly once. A line-width callback tells the recorder when drawing
 * switches between regular and inverted paths.
 */
using System;
using ZenviNor;

internal sealed class RectangleFrame : RenderContextBase
{
    /// <summary>
    /// Starts as Unknown so the first SetLineWidth call always records a target.
    /// </summary>
    private ProcessingTarget currentTarget = ProcessingTarget.Unknown;

    private bool finalized;

    private Size canvasSize;

    internal override Size GetCanvasSize() => this.canvasSize;

    public ComponentFlags GetRotation() => (ComponentFlags)this.GetMode();

    public void SetRotation(ComponentFlags flags)
    {
        this.SetMode((int)flags);
    }

    /// <summary>
    /// Callable once per frame; a second call throws from CreateStateHandle.
    /// </summary>
    public CachedImage2 GetFinalizedImage() => (CachedImage2)this.CreateStateHandle();

    public static RectangleFrame FromImage(CachedImage2 image)
    {
        int num;
        IViewState viewState = new IViewState();
        viewState.bvoe(image.GetBackgroundColor());
        viewState.bvoa((SizeF)image.GetSize());
        ToleranceValue shapes = new PageRenderer4(image, FillMode.Winding).__nd2cb02066bedf431c59bfe2a(viewState, Rectangle.Empty);
        float scale = 1.3333334f;
        VisitableNode2 container = new VisitableNode2();
        // The container applies the same scale on both axes with no translation.
        container.SetCurrent(new Transform2(scale, 0.0, 0.0, scale, 0.0, 0.0));
        for (num = 0; num < shapes.ChildCount(); num++)
        {
            container.AddChild(shapes[num]);
        }
        Rectangle viewBounds = image.GetDataSource().eayk().ViewBounds2();
        Size tileSize = image.GetDataSource().eayk().TileSize2();
        Size gridSize = image.GetDataSource().eayk().GridSize2();
        ImageLayerState state = new ImageLayerState();
        // Clip bounds come from scaling the view bounds by tile and grid size; the raw values are
        // stored as well.
        state.SetClipBounds(ViewportScaling.ScaleRectangle(viewBounds, tileSize, gridSize));
        state.SetViewBounds(viewBounds);
        state.SetTileSize(tileSize);
        state.SetGridSize(gridSize);
        DrawingCanvas canvas = new DrawingCanvas(state);
        canvas.AppendContainer(container);
        RectangleFrame frame = new RectangleFrame(viewBounds, tileSize, gridSize);
        // The image's user data rides on the frame's tag and is copied back onto the metafile in
        // CreateStateHandle.
        frame.SetTag(image.GetUserData());
        new ShapeRenderer10(canvas, frame).Render();
        return frame;
    }

    internal override void SetLineWidth(float width)
    {
        // Negative widths select the inverted target, zero and positive the regular one; the
        // recorder hears only about changes.
        ProcessingTarget target = (width < 0f) ? ProcessingTarget.Inverted : ProcessingTarget.Regular;
        if (this.currentTarget != target)
        {
            this.currentTarget = target;
            ((MetafileRecorder)this.GetTarget()).RecordPath(target);
        }
    }

    /// <summary>
    /// finalized is set before the metafile is built, so even a failing build blocks a second
    /// attempt.
    /// </summary>
    internal override DrawableElement CreateStateHandle()
    {
        if (this.finalized)
        {
            throw new InvalidOperationException(ResourceStrings2.GetString(-923685715));
        }
        MetafileRecorder recorder = (MetafileRecorder)this.GetTarget();
        recorder.ApplyOrder();
        this.finalized = true;
        CachedImage2 image = recorder.CreateMetafile();
        image.SetUserData(this.GetTag());
        return image;
    }

    public RectangleFrame(Rectangle bounds, Size tileSize, Size gridSize)
        : base(new MetafileRecorder(bounds, tileSize, gridSize), new KindMapper())
    {
        this.SetRotation(ComponentFlags.Default);
        ((MetafileRecorder)this.GetTarget()).SetScaleCallback(SetLineWidth);
        this.canvasSize = bounds.Size;
    }
}
