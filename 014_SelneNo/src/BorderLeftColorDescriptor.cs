/// <summary>
/// Describes the non-inherited BorderLeftColor property with avax as its default. A missing, avax
/// or aubt value is resolved by computing the node's Color property instead, and every other value
/// goes to the base color resolution.
/// </summary>
internal sealed class BorderLeftColorDescriptor : CssColorParser
{
    public BorderLeftColorDescriptor()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string DisplayName()
    {
        return StringTable.GetString(1522937762);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 Id()
    {
        return CssProperty2.BorderLeftColor;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.avax;
    }

    public override ValueCodeBase ResolveColorDefault(
        StyleNode node,
        StyleResolver resolver,
        string propertyName,
        StyleScope scope,
        ValueCodeBase value,
        int depth)
    {
        // Color is found by its index in the resolver and computed for the same node and property
        // name, so this result follows whatever Color resolves to.
        if (value == null || CssValues.CssValueSet.avax == value || CssValues.CssValueSet.aubt == value)
            return resolver.ComputeValue(node, propertyName, resolver.GetIndexByKey(CssProperty2.Color));
        return base.ResolveColorDefault(node, resolver, propertyName, scope, value, depth);
    }
};
