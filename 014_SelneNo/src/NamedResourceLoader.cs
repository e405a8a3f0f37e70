/// <summary>
/// Passes the header, a fixed StringTable string and two false flags to its base.
/// </summary>
internal sealed class NamedResourceLoader : SiblingPositionMatcher
{
    public NamedResourceLoader(LinearExpression header) : base(header, StringTable.GetString(1522944289), false, false)
    {
    }
}
