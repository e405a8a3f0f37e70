namespace GalnoRas.Parser.Extractors
{
    /// <summary>
    /// Defines functionality for searchable extractors that support regex-based search.
    /// </summary>
    public interface IRegexSearchable
    {
        /// <summary>
        /// Extracts search results satisfying regex from the document. 
        /// </summary>
        /// <param name="expression">Regex expression.</param>
        /// <param name="handler">The search handler.</param>
        /// <param name="searchOptions">The search options.</param>
        void SearchWithRegex(string expression, ISearchHandler handler, RegexSearchOptions searchOptions);
    }
}
