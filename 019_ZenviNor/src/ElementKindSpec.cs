/// <summary>
/// Describes a non-constant property whose value type is CssProperty.DropInitialAfterAdjust and
/// whose keyword comes from the resource strings. The static constructor fills one shared registry
/// that maps seven resource-string names to StyleCatalog.Primitives2 First through Seventh.
/// CreateLookup returns that same instance on every call, so a change made through one caller is
/// seen by all callers. CreateDefault gives Fourth.
/// </summary>
internal sealed class ElementKindSpec : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static ElementKindSpec()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Add(ResourceStrings2.GetString(-923524760), StyleCatalog.Primitives2.First);
        lookup.Add(ResourceStrings2.GetString(-923524742), StyleCatalog.Primitives2.Second);
        lookup.Add(ResourceStrings2.GetString(-923524787), StyleCatalog.Primitives2.Third);
        lookup.Add(ResourceStrings2.GetString(-923524772), StyleCatalog.Primitives2.Fourth);
        lookup.Add(ResourceStrings2.GetString(-923524810), StyleCatalog.Primitives2.Fifth);
        lookup.Add(ResourceStrings2.GetString(-923524860), StyleCatalog.Primitives2.Sixth);
        lookup.Add(ResourceStrings2.GetString(-923524379), StyleCatalog.Primitives2.Seventh);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512145);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.DropInitialAfterAdjust;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Fourth;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }
}
