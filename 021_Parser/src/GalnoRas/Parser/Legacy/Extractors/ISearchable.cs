using System.Collections.Generic;

namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Search catalog interface. Provides the ability to search a text in the plain text.
    /// </summary>
    [System.Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface ISearchable
    {
        /// <summary>
        /// Searches text in plain text and return results by callback handler. Allows to specify search options.
        /// </summary>
        /// <param name="options">Search options. Pass null to use default options.</param>
        /// <param name="handler">Search results callback handler.</param>
        /// <param name="searchEngine">Search engine.</param>
        /// <param name="keywords">Keywords list.</param>
        void Search(SearchOptions options, ISearchHandler handler, ISearchEngine searchEngine,
            IList<string> keywords);

        /// <summary>
        /// Searches text in plain text and return results by callback handler.
        /// </summary>
        /// <param name="options">Search options. Pass null to use default options.</param>
        /// <param name="handler">Search results callback handler.</param>
        /// <param name="keywords">Keywords list.</param>
        void Search(SearchOptions options, ISearchHandler handler, IList<string> keywords);
    }
}
