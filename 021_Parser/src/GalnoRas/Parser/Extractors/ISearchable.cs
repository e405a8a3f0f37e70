using System.Collections.Generic;

namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines functionality of searchable extractors
    /// </summary>
    public interface ISearchable
    {
        /// <summary>
        /// Extracts search results from the document using custom search engine.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler</param>
        /// <param name="searchEngine">The search engine.</param>
        /// <param name="keywords">The keywords.</param>
        void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine, IList<string> keywords);

        /// <summary>
        /// Extracts search results from the document.
        /// </summary>
        /// <param name="options">The search options.</param>
        /// <param name="handler">The search handler</param>
        /// <param name="keywords">The keywords.</param>
        void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords);
    }
}
