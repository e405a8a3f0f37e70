/// <summary>
/// Describes the left border width: it is not inherited, defaults to aubf and has three named
/// keywords. ResolveValue first asks the resolver for the node's computed BorderLeftStyle, so the
/// width depends on the style. It falls back to the base resolution only when neither special case
/// applies.
/// </summary>
internal sealed class BorderLeftWidthProperty : TokenResolver
{
    private static NamedDictionary<ValueCodeBase> entries;
    static BorderLeftWidthProperty()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.Set(StringTable.GetString(1522927503), CssValues.CssValueSet.aube);
        entries.Set(StringTable.GetString(1522928250), CssValues.CssValueSet.aubf);
        entries.Set(StringTable.GetString(1522927515), CssValues.CssValueSet.aubg);
    }

    public BorderLeftWidthProperty() : base()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string GetPropertyName()
    {
        return StringTable.GetString(1522937582);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty2 GetOrigin()
    {
        return CssProperty2.BorderLeftWidth;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.aubf;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }

    public override ValueCodeBase ResolveValue(StyleNode node, StyleResolver resolver, string context, StyleScope scope, ValueCodeBase value, int index)
    {
        // The style is computed for the same node and context, looked up by the BorderLeftStyle
        // property index.
        ValueCodeBase style = resolver.ComputeValue(node, context, resolver.GetIndexByKey(CssProperty2.BorderLeftStyle));
        // Casting to object makes these identity comparisons against the shared value instances.
        // If the style is auae or audy, the result is atzc whatever value was given.
        if ((object)CssValues.CssValueSet.auae == (object)style || (object)CssValues.CssValueSet.audy == (object)style)
        {
            return CssValues.CssValueSet.atzc;
        }

        // aubt becomes aubf, the same value that GetDefaultValue returns.
        if ((object)value == (object)CssValues.CssValueSet.aubt)
        {
            return CssValues.CssValueSet.aubf;
        }

        return base.ResolveValue(node, resolver, context, scope, value, index);
    }
}
