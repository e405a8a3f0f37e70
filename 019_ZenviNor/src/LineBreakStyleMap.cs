/// <summary>
/// Describes the CSS line-break property as a constant keyword property. Its static table maps four
/// keyword strings to the Normal, Loose, Auto and Strict coded values, and Normal is the default.
/// </summary>
internal sealed class LineBreakStyleMap : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;
    static LineBreakStyleMap()
    {
        // Built once per type. GetLookupTable hands out this same instance, so every caller shares
        // one table, and OutlineRenderer-style lookups see any change to it.
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.Normal);
        lookupTable.Add(ResourceStrings2.GetString(-923517889), StyleCatalog.Primitives2.Loose);
        lookupTable.Add(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.Auto);
        lookupTable.Add(ResourceStrings2.GetString(-923517949), StyleCatalog.Primitives2.Strict);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923511634);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.LineBreak;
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
