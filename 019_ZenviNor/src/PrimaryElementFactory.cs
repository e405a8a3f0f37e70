/// <summary>
/// Its element factory returns a new DefaultValueProvider on every call.
/// </summary>
internal sealed class PrimaryElementFactory : ValueDecoder
{
    internal override StyledElement CreateElement() { return new DefaultValueProvider(); }
}
