/// <summary>
/// Resolves the column rule width property. Three keywords in a shared static registry map to the
/// thin, medium and thick widths, and medium is the default. Before resolving, it asks the resolver
/// for the computed column rule style of the same expression. A style of none or hidden makes the
/// width zero; any other style falls through to the inherited resolution.
/// </summary>
internal sealed class ColumnRuleHandler : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static ColumnRuleHandler()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Register(ResourceStrings2.GetString(-923524271), StyleCatalog.Primitives2.Thin);
        lookup.Register(ResourceStrings2.GetString(-923525056), StyleCatalog.Primitives2.Medium);
        lookup.Register(ResourceStrings2.GetString(-923524275), StyleCatalog.Primitives2.Thick);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512500);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.ColumnRuleWidth;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Medium;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }

    public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string expression, ObjectFlagTable flags, CodedValue current, int position)
    {
        CodedValue style = resolver.GetComputedValue(store, expression, resolver.GetPropertyIndex(CssProperty.ColumnRuleStyle));
        // The comparison is by reference, so only the catalog's own None and Hidden instances
        // produce the zero width.
        if (object.ReferenceEquals(StyleCatalog.Primitives2.None, style) || object.ReferenceEquals(StyleCatalog.Primitives2.Hidden, style))
        {
            return StyleCatalog.Primitives2.Zero;
        }
        return base.ResolveExpression(store, resolver, expression, flags, current, position);
    }
}
