/// <summary>
/// Supplies a NamedValueReader2 with a keyword, the SpeakNumeral property, a constant flag, a
/// Continuous default and a two-entry table that maps resource-string keys to Digits and
/// Continuous. The static constructor builds the table once, and every call on every instance
/// returns that same shared instance.
/// </summary>
internal sealed class EnumMappings : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static EnumMappings()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923520105), StyleCatalog.Primitives2.Digits);
        lookupTable.Add(ResourceStrings2.GetString(-923298877), StyleCatalog.Primitives2.Continuous);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512866);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.SpeakNumeral;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Continuous;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
