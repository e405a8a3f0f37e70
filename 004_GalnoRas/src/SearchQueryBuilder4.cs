/*
 * Turns a two-child query node into an OR query, converting each child through the converter
 * factory.
 */
using GalnoRas.Search;

/// <inheritdoc />
internal sealed class SearchQueryBuilder4 : SearchQueryBuilderBase
{
    public override SearchQuery CreateQuery(QueryNodeConverterFactory converterFactory, QueryNode node)
    {
        return new OrQuery(converterFactory.ConvertNode(node.GetFirstChild()), converterFactory.ConvertNode(node.GetSecondChild()));
    }
}
