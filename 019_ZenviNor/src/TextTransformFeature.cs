/// <summary>
/// Describes a constant text-transform style property whose keyword and accepted values come from
/// resource strings. A static registry, built once, maps five keyword strings to coded values from
/// StyleCatalog.Primitives2. One of those five, fjst, is also the default returned by
/// CreateDefault. Callers read the table through GetLookupTable.
/// </summary>
internal sealed class TextTransformFeature : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static TextTransformFeature()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj(ResourceStrings2.GetString(-923519486), StyleCatalog.Primitives2.fkbs);
        lookupTable.droj(ResourceStrings2.GetString(-923519007), StyleCatalog.Primitives2.fkbt);
        lookupTable.droj(ResourceStrings2.GetString(-923519471), StyleCatalog.Primitives2.fkbu);
        lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
        lookupTable.droj(ResourceStrings2.GetString(-923518319), StyleCatalog.Primitives2.fkan);
    }

    public override string Keyword() => ResourceStrings2.GetString(-923513083);

    public override CssProperty GetValueType() => CssProperty.TextTransform;

    public override bool IsConstant() => true;

    public override CodedValue CreateDefault() => StyleCatalog.Primitives2.fjst;

    public override Registry2<CodedValue> GetLookupTable() => lookupTable;
}
