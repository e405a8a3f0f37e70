/// <summary>
/// Option for the ListStylePosition property whose static constructor fills one shared lookup table
/// with two keyword-to-coded-value entries, both keywords read from resource strings.
/// GetLookupTable returns that shared table itself, IsConstant reports true, and the default is
/// fjys, the value of the second entry.
/// </summary>
internal sealed class ListStyleOption : NamedValueReader2
{
    private static Registry2<CodedValue> values;

    static ListStyleOption()
    {
        values = new Registry2<CodedValue>();
        values.droj(ResourceStrings2.GetString(-923517569), StyleCatalog.Primitives2.fjyr);
        values.droj(ResourceStrings2.GetString(-923517630), StyleCatalog.Primitives2.fjys);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513781);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.ListStylePosition;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjys;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return values;
    }
}
