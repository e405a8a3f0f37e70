/// <summary>
/// Feeds drawing elements into a segment collector while walking them as a visitor. Begin and
/// Finish bracket the collector's state. Dispatch runs the OnDispatching hook and then makes the
/// element accept the object returned by agdr(). The Handle overloads route what is visited:
/// SizeDescriptor opens and closes a segment, and other elements go to the collector's current
/// item.
/// </summary>
internal abstract class ContextHandlerBase : ContentWriterBase
{
    private readonly ResourceHandler resourceHandler;
    private readonly SegmentCollector segmentCollector;
    private readonly ImageLayoutBuilder imageLayoutBuilder;

    protected readonly ElementStack elementStack = new ElementStack();

    protected ContextHandlerBase(ResourceHandler streamCacheFactory, SegmentCollector result)
    {
        resourceHandler = streamCacheFactory;
        segmentCollector = result;
        // The layout builder is created once per handler and reused for every DrawingShape; its
        // handle provider is null.
        imageLayoutBuilder = new ImageLayoutBuilder(streamCacheFactory.Host().bqoj(), (IHandleProvider)null);
        // agdr receives the same element stack whose top entry Handle(DrawingShape) later peeks.
        agdr(elementStack);
    }

    public void Begin()
    {
        segmentCollector.InitializeState();
    }

    public void Finish()
    {
        segmentCollector.FinishState();
    }

    public virtual void Dispatch(DrawingElement2 point)
    {
        OnDispatching();
        point.Accept(agdr());
    }

    protected virtual void OnDispatching()
    {}

    public override void Handle(SizeDescriptor brush)
    {
        segmentCollector.BeginSegment(brush);
    }

    public override void HandleEnd(SizeDescriptor brush)
    {
        segmentCollector.EndSegment();
    }

    public override void Handle(CloneableNode pen)
    {
        segmentCollector.GetCurrentItem().Visit(pen);
    }

    public override void HandleEnd(CloneableNode pen)
    {
        segmentCollector.GetCurrentItem().Leave(pen);
    }

    public override void Handle(AnnotationShape brush)
    {
        segmentCollector.GetCurrentItem().Visit(brush);
    }

    public override void Handle(StyledText font)
    {
        segmentCollector.GetCurrentItem().Visit(font);
    }

    public override void Handle(DrawingShape format)
    {
        // A shape that resolves to null is dropped and never reaches the current item.
        format = format.Resolve(agdr(), imageLayoutBuilder, elementStack.PeekCurrent());
        if (format != null)
        {
            segmentCollector.GetCurrentItem().Visit(format);
        }
    }

    public override void Handle(BookmarkAnchor path)
    {
        segmentCollector.GetCurrentItem().Visit(path);
    }

    internal ResourceHandler GetContext()
    {
        return resourceHandler;
    }

    internal ImageLayoutBuilder GetResourceLoader()
    {
        return imageLayoutBuilder;
    }

    protected SegmentCollector GetSession()
    {
        return segmentCollector;
    }
}
