/// <summary>
/// Describes the MarginTop property as non-constant, with "undefined" as its keyword and a lookup
/// that maps only that keyword to StyleCatalog's undefined value.
/// </summary>
internal sealed class MarginTopDescriptor : SymbolReferenceReader
{
    private static Registry2<CodedValue> lookup;

    static MarginTopDescriptor()
    {
        MarginTopDescriptor.lookup = new Registry2<CodedValue>();
        MarginTopDescriptor.lookup.Add("undefined", StyleCatalog.Primitives2.UndefinedValue);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() => "undefined";

    [System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() => CssProperty.MarginTop;

    [System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() => false;

    public override CodedValue CreateDefault() => StyleCatalog.Primitives2.DefaultValue;

    /// <summary>
    /// Returns the one static registry built in the static constructor, so every caller shares the
    /// same instance.
    /// </summary>
    public override Registry2<CodedValue> CreateLookup() => MarginTopDescriptor.lookup;
}
