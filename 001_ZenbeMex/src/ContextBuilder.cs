/// <summary>
/// Supplies the parts a transform pipeline builds from. The base layout comes from SchemaRegistry,
/// keyed by the context, the top-border flag and the settings. The outline projection uses the
/// context's style, and the primary node is a DefaultBuilder.
/// </summary>
internal sealed class ContextBuilder : TransformPipeline
{
    private readonly bool isTopBorder;

    internal ContextBuilder(EffectOptions options, ContextOptions2 contextOptions, bool isTopBorder) : base(options, contextOptions)
    {
        this.isTopBorder = isTopBorder;
    }

    protected override IShapeLayout CreateBaseShape()
    {
        return SchemaRegistry.CreateLayout(Context, isTopBorder, Settings);
    }

    protected override Outline2 CreateProjection(Brush2 brush, ChangeSet changes)
    {
        return new Outline2(true, brush, changes, Context.GetStyle());
    }

    protected override IGlyphRunner CreatePrimaryNode()
    {
        return new DefaultBuilder();
    }
}
