/*
 * Base visitor that turns a tree of drawing elements into DrawingWriter calls. StartWriting and
 * FinishWriting bracket the whole document. Each Dispatch runs the Prepare hook and then hands the
 * element to whatever Target() returns; the constructor passes the transform resolver to Target,
 * so elements reach that resolver first. Canvases map to BeginCanvas and EndCanvas, and the other
 * handled elements map to WriteStart or WriteEnd on the writer's output.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal abstract class DrawingWriterVisitor : NodeVisitorBase
{
    protected DrawingWriterVisitor(RenderSession context, DrawingWriter writer)
    {
        this.context = context;
        this.writer = writer;
        // The layout cursor is configured once from the session options and is the same cursor
        // every later image resolution receives.
        this.cursor = new LayoutCursor(context.GetOptions().GetCursorSettings());
        this.stateStack = new TransformResolver();
        Target(GetStateStack());
    }

    public void StartWriting()
    {
        GetWriter().BeginDocument();
    }

    public void FinishWriting()
    {
        GetWriter().EndDocument();
    }

    public virtual void Dispatch(DrawingElement element)
    {
        Prepare();
        element.Accept(Target());
    }

    /// <summary>
    /// Empty by default; subclasses can override it to act before each dispatched element.
    /// </summary>
    protected virtual void Prepare()
    {
    }

    public override void VisitStart(Canvas2 canvas)
    {
        GetWriter().BeginCanvas(canvas);
    }

    public override void VisitEnd(Canvas2 canvas)
    {
        GetWriter().EndCanvas();
    }

    public override void VisitStart(GradientBrush brush)
    {
        GetWriter().GetOutput().WriteStart(brush);
    }

    public override void VisitEnd(GradientBrush brush)
    {
        GetWriter().GetOutput().WriteEnd(brush);
    }

    public override void VisitStart(Shape2 shape)
    {
        GetWriter().GetOutput().WriteStart(shape);
    }

    public override void VisitStart(TextRun run)
    {
        // Empty text runs produce no output at all.
        if (run.IsEmpty())
        {
            return;
        }
        GetWriter().GetOutput().WriteStart(run);
    }

    public override void VisitStart(EmbeddedImage image)
    {
        // Images are resolved against the current target, cursor and transform; a null result
        // drops the image without writing anything.
        image = ImageResolver.Resolve(image, Target(), GetCursor(), GetStateStack().GetCurrentTransform());
        if (image != null)
        {
            GetWriter().GetOutput().WriteStart(image);
        }
    }

    public override void VisitStart(NamedAnchor anchor)
    {
        GetWriter().GetOutput().WriteStart(anchor);
    }

    internal RenderSession GetContext()
    {
        return this.context;
    }

    internal LayoutCursor GetCursor()
    {
        return this.cursor;
    }

    protected DrawingWriter GetWriter()
    {
        return this.writer;
    }

    protected TransformResolver GetStateStack()
    {
        return this.stateStack;
    }

    private readonly RenderSession context;

    private readonly LayoutCursor cursor;

    private readonly DrawingWriter writer;

    private readonly TransformResolver stateStack;
}
