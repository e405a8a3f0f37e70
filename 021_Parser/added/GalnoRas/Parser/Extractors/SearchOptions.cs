namespace GalnoRas.Parser.Extractors
{
    public sealed partial class SearchOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptions"/> class for a search that ignores case.
        /// </summary>
        /// <param name="highlightOptions">An options for highlighting search results. A default SearchHighlightOptions instance will be assigned if to null was set.</param>
        public SearchOptions(SearchHighlightOptions highlightOptions)
            : this(highlightOptions, false)
        {
        }
    }
}
