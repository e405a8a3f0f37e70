/// <summary>
/// Describes the empty-cells style property through a two-entry keyword lookup table. The first
/// entry's primitive is also the default returned by CreateDefault, and IsConstant reports true.
/// </summary>
internal sealed class EmptyCellsPropertyDescriptor : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static EmptyCellsPropertyDescriptor()
    {
        lookupTable = new Registry2<CodedValue>();
        // The first registered entry maps to the same primitive that CreateDefault returns.
        lookupTable.droj(ResourceStrings2.GetString(-923391462), StyleCatalog.Primitives2.fjyo);
        lookupTable.droj(ResourceStrings2.GetString(-923518726), StyleCatalog.Primitives2.fjyp);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514070);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.EmptyCells;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjyo;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
