/// <summary>
/// Reads a column-fill style value from one of two keywords, mapped to Auto and Balance in a table
/// shared by all instances. Balance is the default, and the value is not marked constant.
/// </summary>
internal sealed class ColumnFillLayout : NamedValueReader2
{
    static Registry2<CodedValue> lookupTable = new Registry2<CodedValue>();

    /// <summary>
    /// Runs once before first use and fills the shared keyword table.
    /// </summary>
    static ColumnFillLayout() { lookupTable.Register(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.Auto); lookupTable.Register(ResourceStrings2.GetString(-923523924), StyleCatalog.Primitives2.Balance); }
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() => ResourceStrings2.GetString(-923512415);


    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() => CssProperty.ColumnFill;
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() => false;

    public override CodedValue CreateDefault() => StyleCatalog.Primitives2.Balance;
    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
