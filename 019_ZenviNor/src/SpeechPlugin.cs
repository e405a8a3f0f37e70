/// <summary>
/// Describes the SpeakAs style property: its keyword, a Normal default, a constant flag, and a
/// lookup from keyword strings to five coded values.
/// </summary>
internal sealed class SpeechPlugin : SymbolReferenceReader
{
    /// <summary>
    /// Built once in the static constructor and shared; CreateLookup returns this same instance to
    /// every caller.
    /// </summary>
    private static Registry2<CodedValue> optionMap;

    static SpeechPlugin()
    {
        optionMap = new Registry2<CodedValue>();
        // Five keyword-to-value pairs, added through ConditionalAdd in this order.
        optionMap.ConditionalAdd(ResourceStrings2.GetString(-923434261), StyleCatalog.Primitives2.Normal);
        optionMap.ConditionalAdd(ResourceStrings2.GetString(-923520121), StyleCatalog.Primitives2.SpellOut);
        optionMap.ConditionalAdd(ResourceStrings2.GetString(-923520105), StyleCatalog.Primitives2.Digits);
        optionMap.ConditionalAdd(ResourceStrings2.GetString(-923520102), StyleCatalog.Primitives2.LiteralPunctuation);
        optionMap.ConditionalAdd(ResourceStrings2.GetString(-923520144), StyleCatalog.Primitives2.NoPunctuation);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923511534);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType()
    {
        return CssProperty.SpeakAs;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant()
    {
        return true;
    }

    /// <summary>
    /// Same value as the Normal entry in the map.
    /// </summary>
    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.Normal;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return optionMap;
    }
}
