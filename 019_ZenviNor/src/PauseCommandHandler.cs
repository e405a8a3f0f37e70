/// <summary>
/// Binds its keyword to the PauseAfter property, is not constant, and defaults to
/// StyleCatalog.Primitives2.fjrr. CreateExpression reads a short code from the accessor and wraps
/// the value from __n8139752b8cdeda437e5428d6 in a LengthValue whose second argument is 2, 14 or 15
/// for codes 23, 31 or 32. Any other code throws the error built by CharTables.CreateShortError,
/// which reads the code from the accessor a second time.
/// </summary>
internal sealed class PauseCommandHandler : OperandBuilder
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513219);
    }
    public override CssProperty GetValueType()
    {
        return CssProperty.PauseAfter;
    }
    public override bool IsConstant()
    {
        return false;
    }
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjrr;
    }
    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        short code = accessor.GetShortValue();
        switch (code)
        {
        case 23:
            return new LengthValue(accessor.__n8139752b8cdeda437e5428d6(), 2);
        case 31:
            return new LengthValue(accessor.__n8139752b8cdeda437e5428d6(), 14);
        case 32:
            return new LengthValue(accessor.__n8139752b8cdeda437e5428d6(), 15);
        default:
            throw CharTables.CreateShortError(accessor.GetShortValue());
        }
    }
}
