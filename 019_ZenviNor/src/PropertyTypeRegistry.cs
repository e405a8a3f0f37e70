/// <summary>
/// Resolves values for the TextEmphasisStyle property. A static table, filled once, maps eight
/// resource-string keywords to StyleCatalog.Primitives2 values. CreateExpression consults the table
/// for keyword input, handles two other input kinds directly, and throws for the rest.
/// CreateDefault returns fjst, the same value as the table's first entry.
/// </summary>
internal sealed class PropertyTypeRegistry : ObjectReader2
{
    private static Registry2<CodedValue> s_lookupTable;

    /// <summary>
    /// Runs once before first use, so every instance shares the one table that GetLookupTable
    /// returns.
    /// </summary>
    static PropertyTypeRegistry()
    {
        s_lookupTable = new Registry2<CodedValue>();
        s_lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
        s_lookupTable.droj(ResourceStrings2.GetString(-923519608), StyleCatalog.Primitives2.fkcp);
        s_lookupTable.droj(ResourceStrings2.GetString(-923326364), StyleCatalog.Primitives2.fkcq);
        s_lookupTable.droj(ResourceStrings2.GetString(-923519562), StyleCatalog.Primitives2.fkcr);
        s_lookupTable.droj(ResourceStrings2.GetString(-923330830), StyleCatalog.Primitives2.fjyu);
        s_lookupTable.droj(ResourceStrings2.GetString(-923519556), StyleCatalog.Primitives2.fkcs);
        s_lookupTable.droj(ResourceStrings2.GetString(-923519634), StyleCatalog.Primitives2.fkct);
        s_lookupTable.droj(ResourceStrings2.GetString(-923519589), StyleCatalog.Primitives2.fkcu);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923510831);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.TextEmphasisStyle;
    }

    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjst;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return s_lookupTable;
    }

    public override CodedValue CreateExpression(IValueAccessor accessor, StyleResolver resolver)
    {
        short valueType = accessor.GetShortValue();
        // Cases 12 and 36 need no lookup: 12 returns fjrq, and 36 wraps the description text in a
        // TextIdentifier. Case 35 looks the description up in the table and throws through
        // FromString when it is not found. Any other type throws through FromShort.
        switch (valueType)
        {
            case 12:
                return StyleCatalog.Primitives2.fjrq;
            case 35:
                CodedValue value = GetLookupTable().drok(accessor.GetDescription());
                if (value == null)
                {
                    throw FromString(accessor.GetDescription());
                }
                return value;
            case 36:
                return TextIdentifier.FromText(accessor.GetDescription());
            default:
                throw FromShort(accessor.GetShortValue());
        }
    }
}
