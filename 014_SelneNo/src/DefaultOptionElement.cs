/// <summary>
/// Matches the default option element.
/// </summary>
internal sealed class DefaultOptionElement : SiblingPositionMatcher
{
    /// <summary>
    /// The matcher is set up with a fixed name and two flags passed to the base class.
    /// </summary>
    public DefaultOptionElement(LinearExpression expression)
        : base(expression, StringTable.GetString(1522944331), false, true)
    {
    }
}
