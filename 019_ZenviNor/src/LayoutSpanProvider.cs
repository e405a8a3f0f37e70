/// <summary>
/// Describes a non-constant style property reported as CssProperty.ColumnSpan. Its keyword and
/// accepted names come from ResourceStrings2 by numeric id. A static table built once maps two such
/// names to coded values, and the first of these values, fjst, is also the default.
/// </summary>
internal sealed class LayoutSpanProvider : NamedValueReader2
{
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512540);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.ColumnSpan;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjst;
    }
    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }

    static LayoutSpanProvider()
    {
        LayoutSpanProvider.lookupTable = new Registry2<CodedValue>();
        LayoutSpanProvider.lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
        LayoutSpanProvider.lookupTable.droj(ResourceStrings2.GetString(-923523906), StyleCatalog.Primitives2.fjvw);
    }
    private static Registry2<CodedValue> lookupTable;
}
