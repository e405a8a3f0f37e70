/// <summary>
/// Resolves values for the non-inherited CSS property named "border-top-style". A static registry
/// maps three keyword strings to catalog values. ResolveValue parses the raw text through the parse
/// context and then either returns a fixed catalog value or hands off to the base reader.
/// </summary>
internal sealed class BorderTopStyleResolver : TypeNameReader
{
    /// <summary>
    /// Filled once by the static constructor and shared by every instance; GetKnownTypes returns
    /// this same registry.
    /// </summary>
    private static Registry<ValueBase> knownValues;

    static BorderTopStyleResolver()
    {
        knownValues = new Registry<ValueBase>();
        knownValues.ceqf("1excluded", ValueCatalog.StandardProperties.bvkh);
        knownValues.ceqf("1dotted", ValueCatalog.StandardProperties.bvki);
        knownValues.ceqf("1dashed", ValueCatalog.StandardProperties.bvkj);
    }

    public override string GetName() => "border-top-style";

    public override CssProperty GetPropertyId() => CssProperty.BorderTopWidth;
    public override bool IsInherited() => false;

    public override ValueBase GetDefaultValue()
    {
        return ValueCatalog.StandardProperties.bvki;
    }

    public override Registry<ValueBase> GetKnownTypes()
    {
        return knownValues;
    }

    /// <summary>
    /// Two parsed results, bvjh and bvnb, become bvif. Otherwise, if the incoming current value is
    /// bvkw, the default bvki is returned. Everything else falls through to the base class, so the
    /// parsed value is only tested and never returned itself.
    /// </summary>
    public override ValueBase ResolveValue(IDocumentContainer container, ParseContext context, string value, ItemTable table, ValueBase current, int index)
    {
        ValueBase parsed = context.cshh(container, value, context.cshl(CssProperty.BorderTopStyle));
        if (ValueCatalog.StandardProperties.bvjh == parsed || ValueCatalog.StandardProperties.bvnb == parsed)
            return ValueCatalog.StandardProperties.bvif;
        if (current == ValueCatalog.StandardProperties.bvkw)
            return ValueCatalog.StandardProperties.bvki;
        return base.ResolveValue(container, context, value, table, current, index);
    }
}
