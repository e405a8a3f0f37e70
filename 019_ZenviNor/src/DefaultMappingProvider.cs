/// <summary>
/// Describes a CSS speak property whose three keywords map to the Normal, None and SpellOut values,
/// with Normal as the default. The keyword table is static and is built once per type.
/// </summary>
internal sealed class DefaultMappingProvider : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static DefaultMappingProvider()
    {
        lookupTable = new Registry2<CodedValue>();
        // Each keyword text comes from the resource string table, and GetLookupTable hands this
        // same shared instance to every caller.
        lookupTable.Add(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.Normal);
        lookupTable.Add(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.None);
        lookupTable.Add(ResourceStrings2.GetString(-923520121), StyleCatalog.Primitives2.SpellOut);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512835);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.Speak;
    }

    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Normal;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
