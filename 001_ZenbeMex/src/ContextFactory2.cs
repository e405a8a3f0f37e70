/// <summary>
/// Supplies the TransformPipeline hooks: an empty shape layout from SchemaRegistry, an
/// OffsetPathBuilder as primary node, and an Outline2 built from false, the brush, the changes and
/// the default HandlerPolicy.
/// </summary>
internal sealed class ContextFactory2 : TransformPipeline
{
    internal ContextFactory2(EffectOptions effectOptions, ContextOptions2 contextOptions) : base(effectOptions, contextOptions)
    {
    }

    protected override IShapeLayout CreateBaseShape()
    {
        return SchemaRegistry.CreateEmpty();
    }

    protected override IGlyphRunner CreatePrimaryNode()
    {
        return new OffsetPathBuilder();
    }

    protected override Outline2 CreateProjection(Brush2 brush, ChangeSet changes)
    {
        return new Outline2(false, brush, changes, HandlerPolicy.GetDefault());
    }
}
