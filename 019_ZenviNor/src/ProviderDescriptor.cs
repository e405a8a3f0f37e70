/// <summary>
/// Describes a constant writing-mode property: its keyword, its value type and a default of fkch.
/// It also has a lookup table that maps three resource strings to fkch, fkci and fkcj. The table is
/// built once in the static constructor and shared by every instance.
/// </summary>
internal sealed class ProviderDescriptor : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;
    static ProviderDescriptor()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj(ResourceStrings2.GetString(-923514733), StyleCatalog.Primitives2.fkch);
        lookupTable.droj(ResourceStrings2.GetString(-923514769), StyleCatalog.Primitives2.fkci);
        lookupTable.droj(ResourceStrings2.GetString(-923514755), StyleCatalog.Primitives2.fkcj);
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() { return ResourceStrings2.GetString(-923506455); }
    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() { return CssProperty.WritingMode; }
    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() { return true; }
    public override CodedValue CreateDefault() { return StyleCatalog.Primitives2.fkch; }
    public override Registry2<CodedValue> GetLookupTable() { return lookupTable; }
}
