/// <summary>
/// Describes the word-break property as a constant whose three accepted names, held in a static
/// registry, map to three StyleCatalog.Primitives2 values, with DefaultValue as the default.
/// </summary>
internal sealed class WordBreakRuleSet : NamedValueReader2
{
    private static readonly Registry2<CodedValue> lookupTable;

    static WordBreakRuleSet()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.Add(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.DefaultValue);
        lookupTable.Add(ResourceStrings2.GetString(-923514750), StyleCatalog.Primitives2.SecondValue);
        lookupTable.Add(ResourceStrings2.GetString(-923514702), StyleCatalog.Primitives2.ThirdValue);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923511030);
    }
    public override CssProperty GetValueType()
    {
        return CssProperty.WordBreak;
    }
    public override bool IsConstant()
    {
        return true;
    }

    /// <summary>
    /// Returns the same value that the first registered name maps to, so the default and that name
    /// agree.
    /// </summary>
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.DefaultValue;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}
