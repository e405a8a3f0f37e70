/// <summary>
/// Maps border style keywords to values.
/// </summary>
internal sealed class BorderStyleMap : NamedValueReader2
{
    /// <summary>
    /// Keyword-to-value table shared by all instances and filled once by the static constructor.
    /// </summary>
    private static Registry2<CodedValue> lookupTable;

    static BorderStyleMap()
    {
        // The constructor registers ten keyword strings through droj. The first value, fjst, is
        // also returned by CreateDefault and by ResolveExpression for fjui.
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
        lookupTable.droj(ResourceStrings2.GetString(-923305368), StyleCatalog.Primitives2.fjwn);
        lookupTable.droj(ResourceStrings2.GetString(-923524212), StyleCatalog.Primitives2.fjwo);
        lookupTable.droj(ResourceStrings2.GetString(-923524167), StyleCatalog.Primitives2.fjwp);
        lookupTable.droj(ResourceStrings2.GetString(-923434615), StyleCatalog.Primitives2.fjwq);
        lookupTable.droj(ResourceStrings2.GetString(-923357536), StyleCatalog.Primitives2.fjwr);
        lookupTable.droj(ResourceStrings2.GetString(-923524193), StyleCatalog.Primitives2.fjws);
        lookupTable.droj(ResourceStrings2.GetString(-923524231), StyleCatalog.Primitives2.fjwt);
        lookupTable.droj(ResourceStrings2.GetString(-923524254), StyleCatalog.Primitives2.fjwu);
        lookupTable.droj(ResourceStrings2.GetString(-923524234), StyleCatalog.Primitives2.fjwv);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514225);
    }

    public override CssProperty GetValueType()
    {
        // Reports CssProperty.BorderRightStyle as the property whose values this table supplies.
        return CssProperty.BorderRightStyle;
    }

    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        // The default is fjst, the same value registered first in the table.
        return StyleCatalog.Primitives2.fjst;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }

    /// <summary>
    /// Only one parsed value is changed here: fjui becomes the default fjst. All other values go to
    /// the base resolution with every argument unchanged.
    /// </summary>
    public override CodedValue ResolveExpression(IResourceStore store, StyleResolver resolver, string text, ObjectFlagTable flags, CodedValue value, int index)
    {
        // The test compares references, so only that exact catalog instance matches, not a
        // separate object equal to it.
        if (object.ReferenceEquals(value, StyleCatalog.Primitives2.fjui))
        {
            return StyleCatalog.Primitives2.fjst;
        }

        return base.ResolveExpression(store, resolver, text, flags, value, index);
    }
}
