/// <summary>
/// Builds a GroupShape4 from ModelCollections. LayoutWithBounds creates a builder holding a new
/// group with a null argument, passes the builder to collections.NotifyObservers as the IEventSink,
/// and returns the group that Dispatch appends to. Layout does the same with new AffineMatrix() as
/// the bounds. Each shape is built from an mqb that wraps the item, the options and the bounds.
/// </summary>
internal sealed class DrawingLayoutBuilder : IEventSink
{
    private GroupShape4 group;
    private readonly ITransformer transformer;
    private readonly ConfigurationSource options;
    private readonly AffineMatrix bounds;

    private DrawingLayoutBuilder(ITransformer transformer, ConfigurationSource options, AffineMatrix bounds)
    {
        this.transformer = transformer;
        this.options = options;
        this.bounds = bounds;
        this.SetGroup(new GroupShape4(null));
    }

    public static GroupShape4 Layout(ModelCollections collections, ITransformer transformer, ConfigurationSource options)
    {
        return DrawingLayoutBuilder.LayoutWithBounds(collections, transformer, options, new AffineMatrix());
    }

    public static GroupShape4 LayoutWithBounds(ModelCollections collections, ITransformer transformer, ConfigurationSource options, AffineMatrix bounds)
    {
        DrawingLayoutBuilder builder = new DrawingLayoutBuilder(transformer, options, bounds);
        collections.NotifyObservers((IEventSink)builder);
        return builder.GetGroup();
    }

    public void Dispatch(hut item)
    {
        GroupShape4 group = this.GetGroup();
        DrawingShape shape = this.CreateShape(item);
        group.bwow((LayoutNode2)shape);
    }

    private DrawingShape CreateShape(hut item)
    {
        mqb source = new mqb(item, this.Options(), this.Bounds());
        // The shape is chosen by item.bvhq().aipb(): ras.Auto builds through rrc and ras.Percent
        // through xqq. Any other value gives null, which Dispatch still passes to bwow.
        switch (item.bvhq().aipb())
        {
            case ras.Auto:
                return new rrc(source, item.bvhq(), this.Transformer(), this.Options()).Build();
            case ras.Percent:
                return new xqq(source, item.bvhq(), this.Transformer(), this.Options()).Build();
            default:
                return (DrawingShape)null;
        }
    }

    private GroupShape4 GetGroup()
    {
        return this.group;
    }

    private void SetGroup(GroupShape4 group)
    {
        this.group = group;
    }

    private ITransformer Transformer()
    {
        return this.transformer;
    }

    public ConfigurationSource Options()
    {
        return this.options;
    }

    public AffineMatrix Bounds()
    {
        return this.bounds;
    }
}
