/// <summary>
/// Wraps a style value either as the auaf value, flagged through IsBuiltIn, or as a CssMeasure
/// built by CssLength.Create.
/// </summary>
internal sealed class ResolvedFontSource : StyleValueBase
{
    private readonly CssMeasure resolvedSource;
    private readonly bool isBuiltIn;

    private ResolvedFontSource(ValueCodeBase value) : base(value)
    {
        // In the auaf case resolvedSource stays null.
        if (CssValues.CssValueSet.auaf == value)
        {
            isBuiltIn = true;
            return;
        }

        resolvedSource = CssLength.Create(value);
    }

    internal static ResolvedFontSource Create(ValueCodeBase value)
    {
        return new ResolvedFontSource(value);
    }

    public CssMeasure GetResolvedSource()
    {
        return resolvedSource;
    }

    public bool IsBuiltIn()
    {
        return isBuiltIn;
    }
}
