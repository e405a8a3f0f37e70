/// <summary>
/// Defines a style property reader with a resource-string keyword. Its value type is MarginLeft, it
/// is not constant, and its default is StyleCatalog.Primitives2.fjrr. CreateLookup returns one
/// static registry shared by all instances, filled once in the static constructor with a single
/// entry.
/// </summary>
internal sealed class TextBufferRegistryProvider : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static TextBufferRegistryProvider()
    {
        lookup = new Registry2<CodedValue>();
        lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513402);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.MarginLeft;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjrr;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }
}
