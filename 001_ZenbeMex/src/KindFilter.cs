/// <summary>
/// Keeps only shapes whose eimy() equals Binder.ActiveX; the command list goes unchanged to the
/// base class.
/// </summary>
internal sealed class KindFilter : OrderedFilter
{
    internal KindFilter(ArgumentSpec[] commands)
        : base(commands)
    {
    }

    protected sealed override bool IsIncluded(ElementNode2 shape)
    {
        return shape.eimy() == Binder.ActiveX;
    }
}
