/// <summary>
/// Supplies a new DelimiterToken each time CreateElement is called.
/// </summary>
internal sealed class ObjectFactory3 : ValueParser
{
    internal override StyledElement CreateElement()
    {
        return new DelimiterToken();
    }
}
