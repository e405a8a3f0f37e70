/// <summary>
/// Wraps another expression node: it shows that node's DisplayName with a fixed "RSA" prefix and
/// returns the opposite of its ExcludesItem result.
/// </summary>
internal sealed class PrefixedSourceWrapper : FilterBase2
{
    private ExpressionNode2 inner;

    public PrefixedSourceWrapper(ExpressionNode2 source)
    {
        inner = source;
    }

    public override string DisplayName
    {
        get
        {
            return "RSA" + inner.DisplayName;
        }
    }

    public override bool ExcludesItem(DisplaySettings settings)
    {
        return !inner.ExcludesItem(settings);
    }
}
