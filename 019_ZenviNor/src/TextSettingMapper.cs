/// <summary>
/// A constant style setting typed as CssProperty.TextOrientation, with a keyword taken from a
/// resource string. Six resource-string names map to Primitives2 values Value1 to Value6 in a
/// static table that is built once before first use and shared by all instances. CreateDefault
/// returns Value1, the same value as the first table entry.
/// </summary>
internal sealed class TextSettingMapper : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static TextSettingMapper()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923519290), StyleCatalog.Primitives2.Value1);
        lookupTable.Add(ResourceStrings2.GetString(-923519286), StyleCatalog.Primitives2.Value2);
        lookupTable.Add(ResourceStrings2.GetString(-923519268), StyleCatalog.Primitives2.Value3);
        lookupTable.Add(ResourceStrings2.GetString(-923519305), StyleCatalog.Primitives2.Value4);
        lookupTable.Add(ResourceStrings2.GetString(-923519357), StyleCatalog.Primitives2.Value5);
        lookupTable.Add(ResourceStrings2.GetString(-923519340), StyleCatalog.Primitives2.Value6);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923510894);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.TextOrientation;
    }

    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Value1;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
