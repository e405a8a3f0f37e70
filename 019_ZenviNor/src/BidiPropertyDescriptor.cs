/// <summary>
/// Describes the unicode-bidi CSS property. A static table, built once in the static constructor
/// and shared by every instance, maps three keyword strings to StyleCatalog.Primitives2 values
/// fjsu, fjzs and fjzt. The default is fjsu, the value registered under the first keyword, and the
/// property reports itself as not constant.
/// </summary>
internal sealed class BidiPropertyDescriptor : NamedValueReader2
{
    private static Registry2<CodedValue> _lookupTable;

    static BidiPropertyDescriptor()
    {
        _lookupTable = new Registry2<CodedValue>();
        _lookupTable.droj(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.fjsu);
        _lookupTable.droj(ResourceStrings2.GetString(-923519160), StyleCatalog.Primitives2.fjzs);
        _lookupTable.droj(ResourceStrings2.GetString(-923519140), StyleCatalog.Primitives2.fjzt);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513072);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.UnicodeBidi;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjsu;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return _lookupTable;
    }
}
