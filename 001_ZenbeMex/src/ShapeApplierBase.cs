/// <summary>
/// Base for border painters that keeps a theme resolver for subclasses, which supply rendering and
/// colour conversion. CreateWrapper pairs this painter with a layout, and the default value is
/// Unknown unless overridden.
/// </summary>
internal abstract class ShapeApplierBase : IBorderPainter
{
    protected readonly IThemeResolver themeResolver;

    protected ShapeApplierBase(IThemeResolver resolver)
    {
        themeResolver = resolver;
    }

    public abstract void Render(BlockNode node, ImageFormat3 format, IParagraphLayout layout);
    public abstract ColorValue2 Convert(ColorValue2 color, IParagraphLayout layout);

    internal ProcessorAdapter CreateWrapper(IParagraphLayout layout) { return new ProcessorAdapter(this, layout); }

    public virtual DefaultPropertyValue GetDefaultValue() { return DefaultPropertyValue.Unknown; }
}
