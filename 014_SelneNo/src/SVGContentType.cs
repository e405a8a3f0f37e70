/// <summary>
/// A sealed class with only an empty public constructor and no state.
/// </summary>
internal sealed class SVGContentType
{
    public SVGContentType()
    {
    }
}
