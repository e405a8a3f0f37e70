using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Search engine interface. Provides the ability to search keywords in a text.
    /// </summary>
    [System.Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface ISearchEngine
    {
        /// <summary>
        /// Searches keywords in the text.
        /// </summary>
        /// <param name="position">Position of the text in the document.</param>
        /// <param name="text">Text to search in.</param>
        /// <param name="searchOptions">Search options.</param>
        /// <param name="keywords">Keywords list.</param>
        /// <returns>Returns the search result.</returns>
        SearchResult Search(int position, string text, SearchOptions searchOptions, IList<string> keywords);
    }
}
