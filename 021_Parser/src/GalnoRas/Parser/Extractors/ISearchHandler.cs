namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines functionality of extraction search results handling
    /// </summary>
    public interface ISearchHandler
    {
        /// <summary>
        /// Processes the search result.
        /// </summary>
        /// <param name="searchResult">The search result.</param>
        /// <returns>Returns true if processing can be continued, otherwise false</returns>
        bool ProcessSearchResult(SearchResult searchResult);

        /// <summary>
        /// Completes search and processing of the search results
        /// </summary>
        void Complete();
    }
}
