/// <summary>
/// Writer that only draws the model while attached and ignores all node callbacks.
/// </summary>
internal sealed class ModelHandler : WriterBase
{
    private readonly LayoutState layoutState;
    private readonly OutputSettings settings;
    private readonly ResourceCache resources;
    private readonly RecordInfo record;
    /// <summary>
    /// Set only between Attach and Detach.
    /// </summary>
    private Drawable drawable;

    public ModelHandler(LayoutState layoutState, OutputSettings settings, ResourceCache resources, RecordInfo record)
    {
        this.layoutState = layoutState;
        this.settings = settings;
        this.resources = resources;
        this.record = record;
    }

    /// <summary>
    /// Attach must come before Detach. It hands a new ModelDrawable to the section format, which
    /// draws into it until Detach ends drawing.
    /// </summary>
    public void Attach()
    {
        drawable = CreateDrawable();
        layoutState.GetSectionFormat().BeginDrawing(drawable);
    }

    private Drawable CreateDrawable()
    {
        return new ModelDrawable(settings, record, resources);
    }

    public void Detach()
    {
        layoutState.GetSectionFormat().EndDrawing();
        drawable = null;
    }

    /// <summary>
    /// Always reports it can write, while the node callbacks below do nothing. Only the drawable
    /// attached through Attach receives output.
    /// </summary>
    public bool CanWrite
    {
        get { return true; }
    }

    /// <summary>
    /// There is never a current layout, because no node callback builds one.
    /// </summary>
    public NodeLayout CurrentLayout
    {
        get { return null; }
    }

    public void Reset()
    {
    }

    public void BeginNode(INode node)
    {
    }

    public void EndNode(INode node)
    {
    }

    public void BeginSegment(ISegmentNode node)
    {
    }

    public void EndSegment(ISegmentNode node)
    {
    }

    public void BeginRun(IRunNode node)
    {
    }

    public void EndRun(IRunNode node)
    {
    }

    public void BeginField(IFieldNode2 node)
    {
    }

    public void EndField(IFieldNode2 node)
    {
    }

    public void BeginText(ITextNode node)
    {
    }

    public void EndText()
    {
    }

    public void BeginShape(IShapeNode node)
    {
    }

    public void EndShape()
    {
    }

    public void BeginComment(ICommentNode node)
    {
    }

    public void EndComment()
    {
    }

    /// <summary>
    /// The node must be an ICommentNode, as the cast otherwise throws. The result wraps a record
    /// built from that node and the layout state, together with this writer's settings and
    /// resources.
    /// </summary>
    public IRangeSource CreateRangeSource(IStructureNode node)
    {
        RecordInfo info = RecordFactory.Create((ICommentNode)node, layoutState);
        return new ResultFactory(settings, info, resources);
    }

    /// <summary>
    /// A fresh EmptyRangeSource is made on each call. CreateForeground does the same.
    /// </summary>
    public Drawable CreateBackground()
    {
        return new EmptyRangeSource().GetRange();
    }

    public NodeLayout GetOverlayLayout()
    {
        return null;
    }

    public void BeginElement(IElementNode node)
    {
    }

    public Drawable CreateForeground()
    {
        return new EmptyRangeSource().GetRange();
    }

    public void BeginPage()
    {
    }

    public void EndPage()
    {
    }
}
