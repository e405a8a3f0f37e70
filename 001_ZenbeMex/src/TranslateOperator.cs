/// <summary>
/// Builds a translation with ImageFilters.djce, passing the offset's GetSecond value first and its
/// GetFirst value second. Render applies it to a node's metadata, and Convert combines it with a
/// color value through Combiner.crcc. A new Combiner is created on every call.
/// </summary>
internal sealed class TranslateOperator : ShapeApplierBase
{
    private readonly ShapeLayout offset;

    public TranslateOperator(ShapeLayout offset, IThemeResolver resolver)
        : base(resolver)
    {
        this.offset = offset;
    }

    public override void Render(BlockNode node, ImageFormat3 format, IParagraphLayout layout)
    {
        node.GetMetadata().ecco(CreateTranslation());
    }

    public override ColorValue2 Convert(ColorValue2 value, IParagraphLayout layout)
    {
        return Combiner.crcc(value, CreateTranslation());
    }

    private Combiner CreateTranslation()
    {
        return ImageFilters.djce((float)offset.GetSecond(), (float)offset.GetFirst());
    }

    public override DefaultPropertyValue GetDefaultValue()
    {
        return DefaultPropertyValue.Translate;
    }
}
