/*
 * Returns the given search result unchanged; the options must be a PdfImageSearch, or reading
 * Document throws.
 */
using GalnoRas.Signature.Domain;

internal sealed class SearchResultProcessor2 : SingletonBase<SearchResultProcessor2>, ISearchHandler
{
    /// <param name="document">Search result.</param>
    /// <param name="options">Search options.</param>
    /// <returns>Search result.</returns>
    public SearchResult Process(SearchResult document, SearchOptionsHolder options)
    {
        object pdfDocument = (options as PdfImageSearch).Document;
        return document;
    }
}
