using GalnoRas.Search;

/// <summary>
/// Builds word queries from query nodes.
/// </summary>
internal sealed class SearchQueryBuilder : SearchQueryBuilderBase
{
    public override SearchQuery CreateQuery(QueryNodeConverterFactory factory, QueryNode node)
    {
        // The term is kept as given, along with an invariant lowercase form that does not depend
        // on the current culture.
        return new WordQuery(node.GetTerm(), node.GetTerm().ToLowerInvariant());
    }
}
