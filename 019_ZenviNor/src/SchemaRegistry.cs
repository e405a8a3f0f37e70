/// <summary>
/// Supplies a named-value reader for the DropInitialBeforeAlign CSS property, whose keyword text
/// comes from ResourceStrings2. The static constructor runs once, before first use, and builds a
/// single shared lookupTable by passing thirteen pairs of resource string and
/// StyleCatalog.Primitives2 value to droj. GetLookupTable returns that same static instance to
/// every caller and every SchemaRegistry object. CreateDefault returns fjuh, which is also the
/// value paired with the last name registered, and IsConstant reports false.
/// </summary>
internal sealed class SchemaRegistry : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static SchemaRegistry()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj(ResourceStrings2.GetString(-923524693), StyleCatalog.Primitives2.fjtj);
        lookupTable.droj(ResourceStrings2.GetString(-923524366), StyleCatalog.Primitives2.fjud);
        lookupTable.droj(ResourceStrings2.GetString(-923524735), StyleCatalog.Primitives2.fjue);
        lookupTable.droj(ResourceStrings2.GetString(-923524705), StyleCatalog.Primitives2.fjuf);
        lookupTable.droj(ResourceStrings2.GetString(-923524787), StyleCatalog.Primitives2.fjty);
        lookupTable.droj(ResourceStrings2.GetString(-923524772), StyleCatalog.Primitives2.fjtz);
        lookupTable.droj(ResourceStrings2.GetString(-923524760), StyleCatalog.Primitives2.fjtw);
        lookupTable.droj(ResourceStrings2.GetString(-923524742), StyleCatalog.Primitives2.fjtx);
        lookupTable.droj(ResourceStrings2.GetString(-923524810), StyleCatalog.Primitives2.fjua);
        lookupTable.droj(ResourceStrings2.GetString(-923524860), StyleCatalog.Primitives2.fjub);
        lookupTable.droj(ResourceStrings2.GetString(-923524845), StyleCatalog.Primitives2.fjug);
        lookupTable.droj(ResourceStrings2.GetString(-923524379), StyleCatalog.Primitives2.fjuc);
        lookupTable.droj(ResourceStrings2.GetString(-923516809), StyleCatalog.Primitives2.fjuh);
    }

    public override string Keyword() { return ResourceStrings2.GetString(-923512241); }

    public override CssProperty GetValueType() { return CssProperty.DropInitialBeforeAlign; }

    public override bool IsConstant() { return false; }

    public override CodedValue CreateDefault() { return StyleCatalog.Primitives2.fjuh; }

    public override Registry2<CodedValue> GetLookupTable() { return lookupTable; }
}
