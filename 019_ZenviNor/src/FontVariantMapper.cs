/// <summary>
/// Maps three keyword strings to font-variant position values through one static table, which is
/// built once when the type is first used and shared by every instance. GetLookupTable returns that
/// same table, so callers resolve names through it. The property is reported as FontVariantPosition
/// and as constant. CreateDefault returns PositionDefault, the value also registered under the
/// first table name.
/// </summary>
internal sealed class FontVariantMapper : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static FontVariantMapper()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.PositionDefault);
        lookupTable.Add(ResourceStrings2.GetString(-923431702), StyleCatalog.Primitives2.PositionAlternate1);
        lookupTable.Add(ResourceStrings2.GetString(-923524141), StyleCatalog.Primitives2.PositionAlternate2);
    }

    [System.Runtime.CompilerServices.SpecialName]
	public override string Keyword()
    {
        return ResourceStrings2.GetString(-923511976);
    }

    [System.Runtime.CompilerServices.SpecialName]
	public override CssProperty GetValueType()
    {
        return CssProperty.FontVariantPosition;
    }

    [System.Runtime.CompilerServices.SpecialName]
	public override bool IsConstant()
    {
        return true;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.PositionDefault;
    }
}
