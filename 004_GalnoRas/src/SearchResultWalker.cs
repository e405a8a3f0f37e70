using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Base class for walkers that search barcode and QR-code signatures.
/// </summary>
internal abstract class SearchResultWalker : SignatureOperation
{
    /// <summary>
    /// Must be set through SetTarget before GetPageCountCore or either Visit method runs, since
    /// they use it without a null check.
    /// </summary>
    private SearchOptionsCollection searchOptions;

    #region Search

    /// <summary>
    /// Searches with the given options.
    /// </summary>
    /// <param name="result">Search result.</param>
    /// <param name="options">Search options.</param>
    /// <param name="signatureConfig">Search parameters.</param>
    /// <param name="context">Search handler.</param>
    internal abstract void Visit(SearchResult result, SearchOptions options, SignatureSearchParameters signatureConfig, BarcodeVerifier2.SearchHandler context);

    #endregion

    /// <summary>
    /// Gets the search options.
    /// </summary>
    /// <returns>Search options</returns>
    internal SearchOptionsCollection GetTarget()
    {
        return searchOptions;
    }

    /// <summary>
    /// Sets the search options.
    /// </summary>
    /// <param name="options">Search options</param>
    internal void SetTarget(SearchOptionsCollection options)
    {
        searchOptions = options;
    }

    #region Overrides
    /// <summary>
    /// Gets the highest page number of the search options.
    /// </summary>
    internal override int GetPageCountCore()
    {
        return GetTarget().GetMaxPageNumber();
    }

    internal override bool RaiseProcessProgress()
    {
        return base.RaiseProcessProgress();
    }

    /// <summary>
    /// Searches with every barcode option.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="context">Search handler</param>
    internal virtual void VisitBarcodes(SearchResult result, BarcodeVerifier2.SearchHandler context)
    {
        BarcodeSearchOptions barcodeOptions = null;
        foreach (SearchOptions item in GetTarget().GetBarcodeOptions())
        {
            // Items of another type are skipped silently, without an error.
            if ((barcodeOptions = item as BarcodeSearchOptions) != null)
            {
                var parameters = barcodeOptions.BuildRecognitionOptions();
                Visit(result, barcodeOptions, parameters, context);
            }

            // Checked after each option, so a running Visit completes and only the remaining
            // options are skipped. Items that are not BarcodeSearchOptions still reach this check.
            if (GetIsCanceled())
            {
                return;
            }
        }
    }

    /// <summary>
    /// Searches with every QR-code option.
    /// </summary>
    /// <param name="result">The result.</param>
    /// <param name="context">Search handler</param>
    internal virtual void VisitQrCodes(SearchResult result, BarcodeVerifier2.SearchHandler context)
    {
        QrCodeSearchOptions qrCodeOptions = null;
        foreach (SearchOptions item in GetTarget().GetQrCodeOptions())
        {
            if ((qrCodeOptions = item as QrCodeSearchOptions) != null)
            {
                var parameters = qrCodeOptions.BuildCriteria();
                Visit(result, qrCodeOptions, parameters, context);
            }

            // Same rule as for barcodes: cancellation stops the loop after the current option.
            if (GetIsCanceled())
            {
                return;
            }
        }
    }
    #endregion
}
