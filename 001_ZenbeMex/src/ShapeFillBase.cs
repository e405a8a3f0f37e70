/// <summary>
/// Empty abstract base that can be built only through subclasses, via its protected constructor.
/// </summary>
internal abstract class ShapeFillBase
{
    protected ShapeFillBase()
    { }
}
