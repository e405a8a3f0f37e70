/*
 * Adds signatures to a search result when the walker is a cached image source that has an image.
 * Otherwise the result comes back unchanged. Each non-null search option is turned into a
 * signature by its PageNumber: 1 gives a barcode, 2 a QR code and 3 image metadata. Cancellation
 * is checked after each option, so the current option is finished before the loop stops.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SignatureSearchFilter : TypeCache<SignatureSearchFilter>, ISearchRefiner
{
    public SearchResult Refine(SearchResult searchResult, SearchResultWalker walker)
    {
        CachedImageSource source = (object)walker as CachedImageSource;
        if (source == null || source.Image() == null)
            // nothing to search when the source has no image
            return searchResult;

        foreach (SearchOptions searchOptions in walker.GetTarget().GetSearchOptions())
        {
            if (searchOptions != null)
            {
                BaseSignature formattedSignature = ToBaseSignature(searchOptions);

                searchResult.AddSignature(formattedSignature);
            }

            // Checked after the add, so a cancelled source still keeps the signature from the
            // current option.
            if (source.GetIsCanceled())
                break;
        }
        return searchResult;
    }

    private BaseSignature ToBaseSignature(SearchOptions searchOptions)
    {
        BaseSignature formattedSignature = null;
        switch (searchOptions.PageNumber)
        {
            case 1:
                formattedSignature = new BarcodeSignature();
                break;
            case 2:
                formattedSignature = new QrCodeSignature();
                break;
            case 3:
                formattedSignature = new ImageMetadataSignature(1, (object)"A1");
                break;
            default:
                formattedSignature = null;
                break;
        }
        return formattedSignature;
    }
}
