/// <summary>
/// A resolver whose items come from a lazily created ShapeTransformReader. The reader is first
/// requested in CreateItem, and the string argument is ignored.
/// </summary>
internal sealed class LazyServiceBinding : ResolverBase<ShapeBounds4>
{
    private readonly System.Lazy<ShapeTransformReader> reader;

    public LazyServiceBinding(NamedItemCollection d, DocumentLoader e, System.Lazy<ShapeTransformReader> x)
        : base(d, e)
    {
        reader = x;
    }

    protected override ShapeBounds4 CreateItem(BitmapSourceBase d, string e)
    {
        return reader.Value.aduo(d);
    }
}
