/// <summary>
/// Resolves the border-top-width property. Three keywords map to Thin, Medium and Thick through a
/// lookup built once, the default is Medium, and the computed border-top-style can force the width
/// to Zero.
/// </summary>
internal sealed class BorderTopStyleDefinition : SymbolReferenceReader
{
    /// <summary>
    /// Every instance shares this lookup, which is filled once in the static constructor.
    /// CreateLookup returns this same object rather than a copy.
    /// </summary>
    private static Registry2<CodedValue> lookup;

    static BorderTopStyleDefinition()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Add(ResourceStrings2.GetString(-923524271), StyleCatalog.Primitives2.Thin);
        lookup.Add(ResourceStrings2.GetString(-923525056), StyleCatalog.Primitives2.Medium);
        lookup.Add(ResourceStrings2.GetString(-923524275), StyleCatalog.Primitives2.Thick);
    }

    public override string Keyword
    {
        get
        {
            return ResourceStrings2.GetString(-923514284);
        }
    }

    public override CssProperty GetValueType
    {
        get
        {
            return CssProperty.BorderTopWidth;
        }
    }

    public override bool IsConstant
    {
        get
        {
            return false;
        }
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Medium;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }

    public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string name, ObjectFlagTable flags, CodedValue value, int index)
    {
        CodedValue style = resolver.GetComputedValue(store, name, resolver.GetPropertyIndex(CssProperty.BorderTopStyle));
        // The style is checked first, so a None or Hidden style yields Zero even when the value is
        // Initial. Values are compared by reference, so only the catalog instances themselves
        // match.
        if (object.ReferenceEquals(StyleCatalog.Primitives2.None, style) || object.ReferenceEquals(StyleCatalog.Primitives2.Hidden, style))
        {
            return StyleCatalog.Primitives2.Zero;
        }

        if (object.ReferenceEquals(value, StyleCatalog.Primitives2.Initial))
        {
            return StyleCatalog.Primitives2.Medium;
        }

        return base.ResolveExpression(store, resolver, name, flags, value, index);
    }
}
