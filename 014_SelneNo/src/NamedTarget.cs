/// <summary>
/// Wraps a computed style and reads its TargetName property as target info; instances come only
/// from Create.
/// </summary>
internal sealed class NamedTarget : StyleResolverBase
{
    private NamedTarget(ComputedStyle style) : base(style)
    {
    }

    internal static NamedTarget Create(ComputedStyle style)
    {
        return new NamedTarget(style);
    }

    public CssTargetInfo GetTargetName()
    {
        return CssTargetInfo.Create(GetPropertyValue(CssProperty2.TargetName));
    }
}
