/// <summary>
/// Its element factory returns a new WildcardCharCode on every call.
/// </summary>
internal sealed class SecondaryElementFactory : ValueHandlerBase
{
    internal override StyledElement CreateElement() { return new WildcardCharCode(); }
}
