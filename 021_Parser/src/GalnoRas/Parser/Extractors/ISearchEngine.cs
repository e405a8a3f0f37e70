using System.Collections.Generic;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines functionality of the custom search engine
    /// </summary>
    public interface ISearchEngine
    {
        /// <summary>
        /// Searches the specified keywords in the text.
        /// </summary>
        /// <param name="position">Position of the text inside document.</param>
        /// <param name="text">Text.</param>
        /// <param name="searchOptions">Search options.</param>
        /// <param name="keywords">Keywords.</param>
        /// <returns>Returns search result</returns>
        SearchResult Search(int position, string text, SearchOptions searchOptions, IList<string> keywords);
    }
}
