/// <summary>
/// Describes the background colour style property, which is not constant and defaults to
/// Transparent. Resolution compares against catalog values by reference. A null or Initial value
/// becomes Transparent and then goes through the base resolver. CurrentColor returns the resolver's
/// computed value of the Color property directly and skips the base step.
/// </summary>
internal sealed class BackgroundFillStyle : ColorValueResolver
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514880);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.BackgroundColor;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Transparent;
    }

    public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string text, ObjectFlagTable flags, CodedValue value, int index)
    {
        if (value == null || (object)StyleCatalog.Primitives2.Initial == (object)value)
        {
            value = StyleCatalog.Primitives2.Transparent;
        }
        else if ((object)StyleCatalog.Primitives2.CurrentColor == (object)value)
        {
            return resolver.GetComputedValue(store, text, resolver.GetPropertyIndex(CssProperty.Color));
        }

        return base.ResolveExpression(store, resolver, text, flags, value, index);
    }
}
