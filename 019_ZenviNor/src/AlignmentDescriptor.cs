internal sealed class AlignmentDescriptor : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static AlignmentDescriptor()
    {
        // Built once per type in the static constructor and shared by every instance.
        lookupTable = new Registry2<CodedValue>();
        // Keys use Pascal-cased names, not the hyphenated lowercase keywords of the style syntax.
        lookupTable.Add("Baseline", StyleCatalog.Primitives2.Baseline);
        lookupTable.Add("Bottom", StyleCatalog.Primitives2.Bottom);
        lookupTable.Add("Center", StyleCatalog.Primitives2.Center);
        lookupTable.Add("Hanging", StyleCatalog.Primitives2.Hanging);
        lookupTable.Add("Ideographic", StyleCatalog.Primitives2.Ideographic);
        lookupTable.Add("IdeographicAfter", StyleCatalog.Primitives2.IdeographicAfter);
        lookupTable.Add("IdeographicBefore", StyleCatalog.Primitives2.IdeographicBefore);
        lookupTable.Add("IdeographicCentral", StyleCatalog.Primitives2.IdeographicCentral);
        lookupTable.Add("Mathematical", StyleCatalog.Primitives2.Mathematical);
        lookupTable.Add("Middle", StyleCatalog.Primitives2.Middle);
        lookupTable.Add("Reset", StyleCatalog.Primitives2.Reset);
        lookupTable.Add("Top", StyleCatalog.Primitives2.Top);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() => "dominant-baseline";

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() => CssProperty.AlignmentBaseline;

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() => false;

    /// <summary>
    /// Baseline is the default value, matching the first table entry.
    /// </summary>
    public override CodedValue CreateDefault() => StyleCatalog.Primitives2.Baseline;

    public override Registry2<CodedValue> GetLookupTable() => lookupTable;
}
