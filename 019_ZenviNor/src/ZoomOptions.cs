/// <summary>
/// Reader for the CSS zoom property. Its keyword comes from a resource string, it is not constant,
/// and its default is StyleCatalog.Primitives2.fjss. CreateLookup returns one shared static
/// registry, filled once in the static constructor with a single keyword mapped to that same
/// default.
/// </summary>
internal sealed class ZoomOptions : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static ZoomOptions()
    {
        lookup = new Registry2<CodedValue>();
        lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923506490);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.Zoom;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjss;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }
}
