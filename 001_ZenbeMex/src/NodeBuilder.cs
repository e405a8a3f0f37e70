/// <summary>
/// Page reader that ignores nearly every visit and manages one drawing builder at a time. Rewind
/// creates a fresh VisitableBinding from the stored builder, context and render options and
/// registers it through options.apox().etyf. Seek calls the parameterless etyf and clears the
/// field. Paragraph visits are the one place that builds output, returning a SessionFactory over a
/// navigator made for that node.
/// </summary>
internal sealed class NodeBuilder : IPageReader
{
    public NodeBuilder(ContextOptions options, DocumentBuilder2 builder, RenderOptions2 renderOptions, Context3 context)
    {
        this.options = options;
        this.builder = builder;
        this.renderOptions = renderOptions;
        this.context = context;
    }

    public void Rewind()
    {
        // A second Rewind replaces the field without the parameterless etyf call that Seek makes.
        drawingBuilder = CreateDrawingBuilder();

        options.apox().etyf(drawingBuilder);
    }

    private DrawingBuilder CreateDrawingBuilder()
    {
        return new VisitableBinding(builder, context, renderOptions);
    }

    public void Seek()
    {
        options.apox().etyf();
        drawingBuilder = null;
    }

    #region Null Visitor methods

    public bool IsEnabled()
    {
        return true;
    }

    public CompositeNode5 GetBinding()
    {
        return null;
    }

    public void Skip() { }
    public void VisitText(ChartAxisLayoutCache node) { }
    public void LeaveText(ChartAxisLayoutCache node) { }
    public void VisitImage(ElementInfo node) { }
    public void LeaveImage(ElementInfo node) { }
    public void VisitTable(AttachArgs node) { }
    public void LeaveTable(AttachArgs node) { }
    public void VisitShape(BorderLayoutItem node) { }
    public void LeaveShape(BorderLayoutItem node) { }
    public void VisitList(HyperlinkData node) { }
    public void Advance() { }
    public void VisitField(ImageShape node) { }
    public void Commit() { }
    public void VisitRun(FieldRun node) { }
    public void Rollback() { }

    public ILineBreaker VisitParagraph(ShapeLayoutNode node)
    {
        // The node is cast to FieldRun, so a node that is not a FieldRun throws
        // InvalidCastException here.
        Context3 navigator = ContextFactory.bkas((FieldRun)node, options);

        return new SessionFactory(builder, navigator, renderOptions);
    }

    public DrawingBuilder GetLength()
    {
        // Each call builds a new DefaultBanFactory and returns its BreakLine result; GetPosition
        // does the same.
        return new DefaultBanFactory().BreakLine();
    }

    public CompositeNode5 GetCurrent()
    {
        return null;
    }

    public void VisitBookmark(BookmarkNode node) { }

    public DrawingBuilder GetPosition()
    {
        return new DefaultBanFactory().BreakLine();
    }

    public void Lock() { }
    public void Unlock() { }

    #endregion

    #region Private variables

    private readonly ContextOptions options;
    private readonly DocumentBuilder2 builder;
    private readonly RenderOptions2 renderOptions;
    private readonly Context3 context;
    private DrawingBuilder drawingBuilder;

    #endregion
}
