/// <summary>
/// Describes the column-rule-style property, whose value is picked from a fixed keyword set. A
/// static table pairs ten ResourceStrings2 keywords with coded values from
/// StyleCatalog.Primitives2. The overrides expose that table, the property's keyword and
/// CssProperty type, and a default value. The static constructor fills the table before any
/// instance or static member is used, and every instance shares the same table.
/// </summary>
internal sealed class ColumnRuleDescriptor : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;
    static ColumnRuleDescriptor()
    {
	    ColumnRuleDescriptor.lookupTable = new Registry2<CodedValue>();
        // The first pairing uses fjst, the same value CreateDefault returns, so the default is
        // always one of the table's entries.
        ColumnRuleDescriptor.lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
        ColumnRuleDescriptor.lookupTable.droj(ResourceStrings2.GetString(-923305368), StyleCatalog.Primitives2.fjwn);
        ColumnRuleDescriptor.lookupTable.droj(ResourceStrings2.GetString(-923524212), StyleCatalog.Primitives2.fjwo);
        ColumnRuleDescriptor.lookupTable.droj(ResourceStrings2.GetString(-923524167), StyleCatalog.Primitives2.fjwp);
        ColumnRuleDescriptor.lookupTable.droj(ResourceStrings2.GetString(-923434615), StyleCatalog.Primitives2.fjwq);
        ColumnRuleDescriptor.lookupTable.droj(ResourceStrings2.GetString(-923357536), StyleCatalog.Primitives2.fjwr);
        ColumnRuleDescriptor.lookupTable.droj(ResourceStrings2.GetString(-923524193), StyleCatalog.Primitives2.fjws);
        ColumnRuleDescriptor.lookupTable.droj(ResourceStrings2.GetString(-923524231), StyleCatalog.Primitives2.fjwt);
        ColumnRuleDescriptor.lookupTable.droj(ResourceStrings2.GetString(-923524254), StyleCatalog.Primitives2.fjwu);
        ColumnRuleDescriptor.lookupTable.droj(ResourceStrings2.GetString(-923524234), StyleCatalog.Primitives2.fjwv);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512460);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.ColumnRuleStyle;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjst;
    }

    /// <summary>
    /// Returns the shared static table itself rather than a copy, so any change made through it is
    /// seen by every instance.
    /// </summary>
    public override Registry2<CodedValue> GetLookupTable()
    {
        return ColumnRuleDescriptor.lookupTable;
    }
}
