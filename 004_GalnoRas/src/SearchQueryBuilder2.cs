/// <summary>
/// Builds the query from the node's first child only; any other children are not read.
/// </summary>
internal sealed class SearchQueryBuilder2 : SearchQueryBuilderBase
{
    public override GalnoRas.Search.SearchQuery CreateQuery(QueryNodeConverterFactory factory, QueryNode node)
    {
        return factory.ConvertNode(node.GetFirstChild());
    }
}
