/*
 * Adds signatures to a search result, but only when the walker is also a search context whose
 * marker is set. Each non-null search option from the walker's target is turned into a new
 * signature of one of three kinds, chosen by its PageNumber. The same result object is returned in
 * every case.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SearchResultBuilder : TypeCache<SearchResultBuilder>, ISearchRefiner
{
    public SearchResult Refine(SearchResult result, SearchResultWalker walker)
    {
        // When the walker is not an ISearchContext, context is null and the result comes back
        // unchanged.
        ISearchContext context = (object)walker as ISearchContext;

        if (context != null && context.Marker != null)
        {
            foreach (SearchOptions option in walker.GetTarget().GetSearchOptions())
            {
                if (option != null)
                {
                    BaseSignature signature = AddSignature(option);
                    if (signature != null)
                    {
                        result.AddSignature(signature);
                    }
                }
                // Cancellation is checked after each option, so the current option is still added
                // before the loop stops.
                if (context.GetIsCanceled())
                {
                    break;
                }
            }
        }
        return result;
    }

    private BaseSignature AddSignature(SearchOptions options)
    {
        BaseSignature signature = null;
        // PageNumber 1, 2 and 3 select barcode, QR code and metadata signatures; any other number
        // gives null, which Refine skips.
        switch (options.PageNumber)
        {
            case 1:
                signature = new BarcodeSignature();
                break;

            case 2:
                signature = new QrCodeSignature();
                break;

            case 3:
                signature = new WordProcessingMetadataSignature("A1");
                break;

            default:
                signature = null;
                break;
        }

        return signature;
    }
}
