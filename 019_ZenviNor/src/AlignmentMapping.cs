/// <summary>
/// Maps keyword strings to coded values for the alignment-adjust style property. The static
/// constructor runs once per type and passes twelve pairs, each a resource string and a
/// StyleCatalog.Primitives2 value, to droj on one shared Registry2. CreateLookup returns that same
/// instance on every call rather than a new one, so any change a caller makes to it is seen by all
/// readers. CreateDefault returns fjss, the value in the first pair. Keyword gives the property's
/// name from a resource string, and IsConstant reports false.
/// </summary>
internal sealed class AlignmentMapping : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static AlignmentMapping()
    {
        lookup = new Registry2<CodedValue>();
        lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
        lookup.droj(ResourceStrings2.GetString(-923524693), StyleCatalog.Primitives2.fjtj);
        lookup.droj(ResourceStrings2.GetString(-923524735), StyleCatalog.Primitives2.fjue);
        lookup.droj(ResourceStrings2.GetString(-923524705), StyleCatalog.Primitives2.fjuf);
        lookup.droj(ResourceStrings2.GetString(-923524742), StyleCatalog.Primitives2.fjtx);
        lookup.droj(ResourceStrings2.GetString(-923524760), StyleCatalog.Primitives2.fjtw);
        lookup.droj(ResourceStrings2.GetString(-923524787), StyleCatalog.Primitives2.fjty);
        lookup.droj(ResourceStrings2.GetString(-923524772), StyleCatalog.Primitives2.fjtz);
        lookup.droj(ResourceStrings2.GetString(-923524810), StyleCatalog.Primitives2.fjua);
        lookup.droj(ResourceStrings2.GetString(-923524860), StyleCatalog.Primitives2.fjub);
        lookup.droj(ResourceStrings2.GetString(-923524845), StyleCatalog.Primitives2.fjug);
        lookup.droj(ResourceStrings2.GetString(-923524379), StyleCatalog.Primitives2.fjuc);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923508795);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.AlignmentAdjust;
    }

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
