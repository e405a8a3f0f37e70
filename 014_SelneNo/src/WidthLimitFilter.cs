/// <summary>
/// Media-query rule that matches when GetFormatProvider().dayu() is no greater than the viewport
/// width.
/// </summary>
internal sealed class WidthLimitFilter : SameWidthRule
{
    public WidthLimitFilter(string name, ValueCodeBase value) : base(name, value)
    {
    }

    public override bool Matches(MediaQueryContext context)
    {
        return GetFormatProvider().dayu() <= context.GetViewportSize().Width;
    }
}
