/*
 * Holds the inputs of one barcode-signature search: options, filter parameters, a result limit, a
 * handler mode and the document file type. These are fixed at construction through private
 * setters. Two slots stay publicly settable, an active flag and a BarCodeResult.
 */
using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class SearchContext3
{
    private SearchOptions _options;
    private SignatureSearchParameters _searchFilter;
    /// <summary>
    /// Stored as given with no range check, so zero or negative limits pass through unchanged.
    /// </summary>
    private int _resultLimit;
    private BarcodeVerifier2.SearchHandler _mode;
    private FileType _fileType;
    private bool _isActive;
    private BarCodeResult _recognition;

    public SearchContext3(SearchOptions options, SignatureSearchParameters searchFilter, int resultLimit, BarcodeVerifier2.SearchHandler mode, FileType fileType)
    {
        SetOptions(options);
        SetSearchFilter(searchFilter);
        SetResultLimit(resultLimit);
        SetMode(mode);
        SetDocumentFileType(fileType);

        // The context starts inactive, and only the public IsActive(bool) overload changes the
        // flag afterwards.
        IsActive(false);
    }

    public SearchOptions Options()
    {
        return _options;
    }

    private void SetOptions(SearchOptions value)
    {
        _options = value;
    }

    public SignatureSearchParameters SearchFilter()
    {
        return _searchFilter;
    }

    private void SetSearchFilter(SignatureSearchParameters value)
    {
        _searchFilter = value;
    }

    public int ResultLimit()
    {
        return _resultLimit;
    }

    private void SetResultLimit(int value)
    {
        _resultLimit = value;
    }

    public BarcodeVerifier2.SearchHandler Mode()
    {
        return _mode;
    }

    private void SetMode(BarcodeVerifier2.SearchHandler value)
    {
        _mode = value;
    }

    public FileType DocumentFileType()
    {
        return _fileType;
    }

    private void SetDocumentFileType(FileType value)
    {
        _fileType = value;
    }

    public bool IsActive()
    {
        return _isActive;
    }

    public void IsActive(bool value)
    {
        _isActive = value;
    }

    public BarCodeResult Recognition()
    {
        return _recognition;
    }

    /// <summary>
    /// Recognition stays null until it is set here, and the getter returns whatever was stored
    /// last, null included.
    /// </summary>
    public void Recognition(BarCodeResult result)
    {
        _recognition = result;
    }
}
