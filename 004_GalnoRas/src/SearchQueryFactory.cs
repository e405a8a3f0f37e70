/*
 * Builds a field query from the node's term and from its first child as converted by the supplied
 * converter.
 */
using GalnoRas.Search;

internal sealed class SearchQueryFactory : SearchQueryBuilderBase
{
    public override SearchQuery CreateQuery(QueryNodeConverterFactory converter, QueryNode node)
    {
        return new FieldQuery(node.GetTerm(), converter.ConvertNode(node.GetFirstChild()));
    }
}
