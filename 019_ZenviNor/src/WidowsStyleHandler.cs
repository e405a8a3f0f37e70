/// <summary>
/// Style handler for CssProperty.Widows, marked constant, with fjrt as its default value.
/// </summary>
internal sealed class WidowsStyleHandler : FallbackTokenParser
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() { return ResourceStrings2.GetString(-923516795); }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() { return CssProperty.Widows; }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() { return true; }

    public override CodedValue CreateDefault() { return StyleCatalog.Primitives2.fjrt; }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver ss)
    {
        // Chooses by the accessor's short code: 12 returns the shared fjrq value, and 13 wraps the
        // accessor's int in a LengthValue with 1 as the second argument. Any other code throws
        // through CharTables.CreateShortError.
        switch (accessor.GetShortValue())
        {
            case 12:
                return StyleCatalog.Primitives2.fjrq;
            case 13:
                return new LengthValue(accessor.GetIntValue(), 1);
            default:
                throw CharTables.CreateShortError(accessor.GetShortValue());
        }
    }
}
