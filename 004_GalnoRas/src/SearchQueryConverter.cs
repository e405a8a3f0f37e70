using System;
using GalnoRas.Search;

#region Type

internal sealed class SearchQueryConverter : SearchQueryBuilderBase
{
    #region Methods

    /// <summary>
    /// Creates the search query for the given node.
    /// </summary>
    /// <param name="factory"></param>
    /// <param name="node"></param>
    /// <returns></returns>
    public override GalnoRas.Search.SearchQuery CreateQuery(QueryNodeConverterFactory factory, QueryNode node)
    {
        // No query type is handled here. Every node goes to the factory's unsupported-type path.
        return factory.ThrowUnsupportedType(node.GetQueryType());
    }
    
    #endregion
}

#endregion
