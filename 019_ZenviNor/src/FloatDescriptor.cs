/// <summary>
/// Describes the Float value type with its keyword and with First as the default value. Its lookup
/// table of three named coded values is built once in the static constructor and shared by every
/// instance. IsConstant always reports false.
/// </summary>
internal sealed class FloatDescriptor : TypedValueReader
{
    private static Registry2<CodedValue> lookupTable;
    static FloatDescriptor()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.First);
        lookupTable.Add(ResourceStrings2.GetString(-923353367), StyleCatalog.Primitives2.Second);
        lookupTable.Add(ResourceStrings2.GetString(-923353346), StyleCatalog.Primitives2.Third);
    }
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923514056);
    }
    public override CssProperty GetValueType()
    {
        return CssProperty.Float;
    }
    public override bool IsConstant()
    {
        return false;
    }
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.First;
    }
    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
