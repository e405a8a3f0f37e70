/*
 * Finds QR code signatures in a Words document. Only search data that is an ImageSignatureSearch
 * with a document is handled. For each Words QR code option, it builds search settings and hands
 * them to AddSignaturesFromImages with a factory that wraps each reader and options in a
 * WordsQRCodeSignature. The result object passed in is returned as is.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Facade for searching QR codes on Words documents.
/// </summary>
internal sealed class WordsQRCodeSearcher : SingletonBase<WordsQRCodeSearcher>, ISearchHandler
{
    public SearchResult Search(SearchResult result, SearchOptionsHolder data)
    {
        /// Checking signatures present in the document.

        ImageSignatureSearch search = data as ImageSignatureSearch;
        if (search != null)
        {
            ZenbeMex.Document document = search.GetDocument3();
            if (document != null)
            {
                foreach (SearchOptions item in data.SearchOptions.GetQRCodeOptions())
                {
                    WordsSearchQRCodeOptions options = item as WordsSearchQRCodeOptions;
                    if (options != null)
                    {
                        SearchSettings settings = options.BuildQRSearchParameters();

                        search.AddSignaturesFromImages(result, document, settings, (reader, opts) => { return new WordsQRCodeSignature(reader, opts); });
                    }
                }
            }
        }
        return result;
    }
}
