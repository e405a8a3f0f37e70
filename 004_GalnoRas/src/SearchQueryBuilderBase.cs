/*
 * Builds a SearchQuery from a query node, using a converter factory.
 */
using GalnoRas.Search;

internal abstract class SearchQueryBuilderBase
{
	public abstract SearchQuery CreateQuery(QueryNodeConverterFactory item, QueryNode search);
}
