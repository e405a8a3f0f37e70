/// <summary>
/// Holds a CssPropertyRules set and answers value, color and length queries for a property by
/// passing them to it. Subclasses reach the rules through GetProvider.
/// </summary>
internal class StyleResolverBase
{
    private readonly CssPropertyRules rules;

    protected StyleResolverBase(CssPropertyRules propertyRules)
    {
        rules = propertyRules;
    }

    protected CssPropertyRules GetProvider()
    {
        return rules;
    }

    internal ValueCodeBase GetPropertyValue(CssProperty2 property)
    {
        return rules.ResolveValue(property);
    }

    internal System.Drawing.Color GetColor(CssProperty2 property)
    {
        return rules.GetColor(property);
    }

    internal CssLength GetFont(CssProperty2 property)
    {
        return rules.GetUnit(property);
    }
}
