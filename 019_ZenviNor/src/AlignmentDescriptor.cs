/// <summary>
/// Describes a style property whose keyword is dominant-baseline and whose value type is
/// AlignmentBaseline. The static constructor fills one shared registry, once per type, mapping
/// twelve lowercase keywords such as baseline, middle, ideographic-central and reset to coded
/// values from StyleCatalog.Primitives2. GetLookupTable returns that same static instance, so
/// anything added to it is seen by every caller. The property reports itself as not constant, and
/// its default is Baseline, the same value stored under the baseline key.
/// </summary>
internal sealed class AlignmentDescriptor : NamedValueReader2
{
    private static Registry2<CodedValue> lookupTable;

    static AlignmentDescriptor()
    {
        lookupTable = new Registry2<CodedValue>();
        // Keys use the hyphenated lowercase keywords of the style syntax.
        lookupTable.Add("baseline", StyleCatalog.Primitives2.Baseline);
        lookupTable.Add("bottom", StyleCatalog.Primitives2.Bottom);
        lookupTable.Add("center", StyleCatalog.Primitives2.Center);
        lookupTable.Add("hanging", StyleCatalog.Primitives2.Hanging);
        lookupTable.Add("ideographic", StyleCatalog.Primitives2.Ideographic);
        lookupTable.Add("ideographic-after", StyleCatalog.Primitives2.IdeographicAfter);
        lookupTable.Add("ideographic-before", StyleCatalog.Primitives2.IdeographicBefore);
        lookupTable.Add("ideographic-central", StyleCatalog.Primitives2.IdeographicCentral);
        lookupTable.Add("mathematical", StyleCatalog.Primitives2.Mathematical);
        lookupTable.Add("middle", StyleCatalog.Primitives2.Middle);
        lookupTable.Add("reset", StyleCatalog.Primitives2.Reset);
        lookupTable.Add("top", StyleCatalog.Primitives2.Top);
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public override string Keyword() => "dominant-baseline";

    [global::System.Runtime.CompilerServices.SpecialName]
    public override CssProperty GetValueType() => CssProperty.AlignmentBaseline;

    [global::System.Runtime.CompilerServices.SpecialName]
    public override bool IsConstant() => false;

    public override CodedValue CreateDefault() => StyleCatalog.Primitives2.Baseline;

    public override Registry2<CodedValue> GetLookupTable() => lookupTable;
}
