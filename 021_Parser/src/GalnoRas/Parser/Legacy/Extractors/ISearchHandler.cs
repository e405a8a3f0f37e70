namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Search results callback handler interface.
    /// </summary>
    [System.Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface ISearchHandler
    {
        /// <summary>
        /// Processes a search result.
        /// </summary>
        /// <param name="searchResult">Search result.</param>
        /// <returns>Returns the value which indicates whether the search goes on.</returns>
        bool ProcessSearchResult(SearchResult searchResult);

        /// <summary>
        /// Called when the search is completed.
        /// </summary>
        void Complete();
    }
}
