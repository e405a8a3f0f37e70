/// <summary>
/// Passes the name CHART_DATASET_CATEGORIES, true, TextSymbol174 and a three-value array to the
/// NamedFormat base and adds nothing else.
/// </summary>
internal sealed class RevisionFilter : NamedFormat
{
    internal RevisionFilter() : base("CHART_DATASET_CATEGORIES", true, Value2.TextSymbol174, ArrayBuilder.alaj(new Value2[] { Value2.TextSymbol174, Value2.TextSymbol175, Value2.TextSymbol086 }))
    {
    }
}
