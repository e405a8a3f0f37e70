/// <summary>
/// Configures the base matcher with a fixed table string and the flags true and false.
/// </summary>
internal sealed class DefaultNameSource : SiblingPositionMatcher
{
    public DefaultNameSource(LinearExpression expression) : base(expression, StringTable.GetString(1522944281), true, false)
    {
    }
}
