/// <summary>
/// Triple provider that ignores its dimension and store and returns a fresh empty list on every
/// call.
/// </summary>
internal sealed class EmptyListProvider : IYmiTripleProvider
{
    public System.Collections.Generic.List<YmiTriple> GetTriples(DimensionBase dimension, ItemGroupStore store)
    {
        return new System.Collections.Generic.List<YmiTriple>();
    }
}
