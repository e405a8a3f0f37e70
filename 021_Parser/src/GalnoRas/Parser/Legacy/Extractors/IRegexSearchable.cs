namespace GalnoRas.Parser.Legacy.Extractors
{
    /// <summary>
    /// Search catalog interface. Provides the ability to search for regular expressions
    /// in the plain text.
    /// </summary>
    [System.Obsolete("This interface is obsolete and will be available till January 2020 (v20.1)")]
    public interface IRegexSearchable
    {
        /// <summary>
        /// Searches regular expression in the plain text and return results by callback handler.
        /// </summary>
        /// <param name="expression">Regular expression.</param>
        /// <param name="handler">Search results callback handler.</param>
        /// <param name="searchOptions">The search options. Pass null to use default options (see <see cref="RegexSearchOptions"/>).</param>
        void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions);
    }
}
