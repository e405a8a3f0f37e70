/// <summary>
/// Builds a negated query by converting only the node's first child and wrapping it in
/// NotSearchQuery; any other children are not read.
/// </summary>
internal sealed class SearchQueryFactory2 : SearchQueryBuilderBase
{
    public override GalnoRas.Search.SearchQuery CreateQuery(QueryNodeConverterFactory converterFactory, QueryNode node)
    {
        return new NotSearchQuery(converterFactory.ConvertNode(node.GetFirstChild()));
    }
}
