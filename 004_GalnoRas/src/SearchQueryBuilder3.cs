/*
 * Builds a composite query from a node's two children, converting the first child and then the
 * second through the factory.
 */
using GalnoRas.Search;

internal sealed class SearchQueryBuilder3 : SearchQueryBuilderBase
{
    public override SearchQuery CreateQuery(QueryNodeConverterFactory factory, QueryNode node)
    {
        SearchQuery first = factory.ConvertNode(node.GetFirstChild());
        return new CompositeSearchQuery2(first, factory.ConvertNode(node.GetSecondChild()));
    }
}
