/// <summary>
/// Describes a non-constant style property of type DropInitialBeforeAdjust that defaults to
/// Option2. Its keyword and six lookup keys come from resource strings. The static constructor
/// builds the key-to-option registry once, and CreateLookup hands that same shared instance to
/// every caller instead of a new copy, so changes made through one caller's registry are visible to
/// all.
/// </summary>
internal sealed class EncodingPolicy : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static EncodingPolicy()
    {
        lookup = new Registry2<CodedValue>();
        lookup.Register(ResourceStrings2.GetString(-923524735), StyleCatalog.Primitives2.Option1);
        lookup.Register(ResourceStrings2.GetString(-923524705), StyleCatalog.Primitives2.Option2);
        lookup.Register(ResourceStrings2.GetString(-923524760), StyleCatalog.Primitives2.Option3);
        lookup.Register(ResourceStrings2.GetString(-923524742), StyleCatalog.Primitives2.Option4);
        lookup.Register(ResourceStrings2.GetString(-923524845), StyleCatalog.Primitives2.Option5);
        lookup.Register(ResourceStrings2.GetString(-923524379), StyleCatalog.Primitives2.Option6);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512224);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.DropInitialBeforeAdjust;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Option2;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }
}
