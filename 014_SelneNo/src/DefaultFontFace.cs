/// <summary>
/// Passes a fixed string-table entry and two true flags to its base constructor.
/// </summary>
internal sealed class DefaultFontFace : SiblingPositionMatcher
{
    public DefaultFontFace(LinearExpression parentImage) : base(parentImage, StringTable.GetString(1522944344), true, true)
    {
    }
}
