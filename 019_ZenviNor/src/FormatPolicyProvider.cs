/*
 * Describes a page-policy property that is not constant. Its keyword and its accepted names come
 * from resource strings. Each accepted name maps to a coded value in a lookup table that the
 * static constructor fills once and every instance shares.
 */
#nullable disable

#nullable enable

internal sealed class FormatPolicyProvider : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static FormatPolicyProvider()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj(ResourceStrings2.GetString(-923331340), StyleCatalog.Primitives2.fkdj);
        lookupTable.droj(ResourceStrings2.GetString(-923517810), StyleCatalog.Primitives2.fkcx);
        lookupTable.droj(ResourceStrings2.GetString(-923517806), StyleCatalog.Primitives2.fjwa);
    }

    public override string Keyword() => ResourceStrings2.GetString(-923511397);

    public override CssProperty GetValueType() => CssProperty.PagePolicy;

    public override bool IsConstant() => false;

    /// <summary>
    /// The default is the same value that is registered under the first name in the table.
    /// </summary>
    public override CodedValue CreateDefault() => StyleCatalog.Primitives2.fkdj;

    public override Registry2<CodedValue> GetLookupTable() => lookupTable;
}
