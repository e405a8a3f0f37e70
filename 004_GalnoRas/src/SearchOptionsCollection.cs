/*
 * Holds an ordered list of search options and keeps derived indexes over it: lists per signature
 * type, a flat processed list, the largest page number, and whether any option skips external
 * content. Rebuild recomputes every index from the main list. Add2, Remove2 and the list
 * constructors call it, but code that edits GetOptions() directly must call Rebuild itself, or the
 * indexes go stale. Lists per type are created lazily by GetOrAddOptions, so even a lookup adds an
 * empty entry to the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/*<summary>*/
/// A search option class with collection of search criterias
/*</summary>*/
internal sealed class SearchOptionsCollection : ICloneable, IEnumerable<SearchOptions>
{
    /// <summary>
    /// Largest PageNumber among the options as of the last Rebuild; it is 0 when no option sets
    /// one.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int m_PageNumber;
    /// <summary>
    /// Filled by Rebuild. Entries are added on first lookup and are only cleared, never removed.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Dictionary<SignatureType, List<SearchOptions>> m_Validators;
    /// <summary>
    /// Receives every option in list order on each Rebuild, typed as object.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<object> m_ResultCollection;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private List<SearchOptions> m_OptionsCollection;
    /// <summary>
    /// True after Rebuild when at least one option has SkipExternal set.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool m_containsSkipExternal = false;

    /*<summary>*/
    /// Default constructor
    /*</summary>*/
    public SearchOptionsCollection()
    {
        // All four fields are assigned here, so the chaining constructors find the list and the
        // dictionary ready before they add options and call Rebuild.
        SetOptionsByType(new Dictionary<SignatureType, List<SearchOptions>>());
        SetOptions(new List<SearchOptions>());
        SetProcessedOptions(new List<object>());
        SetPageNumber(0);
    }

    /*<summary>*/
    /// Search criteria based on a single search option
    /*</summary>*/
    /// <param name="option">Search option instance</param>
    public SearchOptionsCollection(SearchOptions option)
        : this()
    {
        GetOptions().Add(option);
        Rebuild();
    }

    /*<summary>*/
    /// Search search criteria based on a collection of search options
    /*</summary>*/
    /// <param name="optionsCollection">Collection of search options</param>
    public SearchOptionsCollection(List<SearchOptions> optionsCollection)
        : this()
    {
        // The items are copied into this instance's own list, so later changes to
        // optionsCollection do not reach it. A null argument makes AddRange throw.
        GetOptions().AddRange(optionsCollection);
        Rebuild();
    }

    internal int GetMaxPageNumber() => m_PageNumber;

    private void SetPageNumber(int value)
    {
        m_PageNumber = value;
    }

    /// <summary>
    /// Each typed getter creates and stores an empty list when its type has none yet.
    /// </summary>
    internal List<SearchOptions> GetBarcodeOptions() => GetOrAddOptions(SignatureType.Barcode);

    internal List<SearchOptions> GetDigitalOptions() => GetOrAddOptions(SignatureType.Digital);

    internal List<SearchOptions> GetQrCodeOptions() => GetOrAddOptions(SignatureType.QrCode);

    internal List<SearchOptions> GetMetadataOptions() => GetOrAddOptions(SignatureType.Metadata);

    internal List<SearchOptions> GetFormFieldOptions() => GetOrAddOptions(SignatureType.FormField);

    internal List<SearchOptions> GetTextOptions() => GetOrAddOptions(SignatureType.Text);

    internal List<SearchOptions> GetImageOptions() => GetOrAddOptions(SignatureType.Image);

    internal Dictionary<SignatureType, List<SearchOptions>> GetOptionsByType() => m_Validators;

    internal void SetOptionsByType(Dictionary<SignatureType, List<SearchOptions>> value)
    {
        m_Validators = value;
    }

    internal List<object> GetProcessedOptions() => m_ResultCollection;

    internal void SetProcessedOptions(List<object> value)
    {
        m_ResultCollection = value;
    }

    internal void ApplySettings(SignatureSettings settings)
    {
        foreach (var option in GetOptions())
        {
            option.SetSignatureSettings(settings);
        }
    }

    /// <summary>
    /// The returned list is the one stored in the dictionary, so adding to it changes the index
    /// directly.
    /// </summary>
    internal List<SearchOptions> GetOrAddOptions(SignatureType signType)
    {
        List<SearchOptions> optionsCollection = null;
        if (GetOptionsByType().ContainsKey(signType))
        {
            optionsCollection = GetOptionsByType()[signType];
        }

        if (optionsCollection == null)
        {
            optionsCollection = new List<SearchOptions>();
            GetOptionsByType().Add(signType, optionsCollection);
        }

        return optionsCollection;
    }

    internal bool HasOptions(SignatureType fieldType)
    {
        // GetOrAddOptions never returns null, so the result depends only on Count. The call also
        // leaves an empty entry for a type not seen before.
        List<SearchOptions> optionsCollection = GetOrAddOptions(fieldType);
        return optionsCollection != null && optionsCollection.Count > 0;
    }

    internal SearchOptions GetFirstDigitalOptions()
    {
        // Null when the last Rebuild indexed no digital option.
        return HasOptions(SignatureType.Digital) ? GetOrAddOptions(SignatureType.Digital)[0] : null;
    }

    internal SearchOptions GetFirstOptions()
    {
        // Reads the main list in insertion order, not any index by type.
        return GetOptions().Count > 0 ? GetOptions()[0] : null;
    }

    /*<summary>*/
    /// Collection of search options
    /*</summary>*/
    public List<SearchOptions> GetOptions() => m_OptionsCollection;

    private void SetOptions(List<SearchOptions> value)
    {
        m_OptionsCollection = value;
    }

    /*<summary>*/
    /// Adds search option in the collection
    /*</summary>*/
    /// <param name="option">Search option instance</param>
    public void Add2(SearchOptions option)
    {
        // Every Add2 triggers a full Rebuild, so its cost grows with the whole list.
        this.GetOptions().Add(option);
        Rebuild();
    }

    /*<summary>*/
    /// Removes search option from the collection
    /*</summary>*/
    /// <param name="option">Search option instance</param>
    public bool Remove2(SearchOptions option)
    {
        var result = false;
        // Rebuild runs only when the option was present. Otherwise false is returned and the
        // indexes are left untouched.
        if (this.GetOptions().Contains(option))
        {
            result = this.GetOptions().Remove(option);
            Rebuild();
        }

        return result;
    }

    internal bool GetSkipExternal() => m_containsSkipExternal;

    internal void SetSkipExternal(bool value)
    {
        m_containsSkipExternal = value;
    }

    internal void Rebuild()
    {
        SetPageNumber(0);
        SetSkipExternal(false);
        // Clears the list for each SignatureType value and creates any that are missing, so after
        // Rebuild the dictionary has an entry for every enum value.
        foreach (SignatureType signatureType in Enum.GetValues(typeof(SignatureType)))
        {
            var optionsCollection = GetOrAddOptions(signatureType);
            if (optionsCollection != null)
            {
                optionsCollection.Clear();
            }
        }

        // A new list replaces the old one, so anyone holding the previous processed list keeps its
        // old contents.
        SetProcessedOptions(new List<object>());

        foreach (var option in GetOptions())
        {
            // Options without a page number are skipped by the nullable comparison. For example,
            // pages 3, null and 7 leave 7.
            if (option.PageNumber != null && option.PageNumber > GetMaxPageNumber())
            {
                SetPageNumber(option.PageNumber.Value);
            }

            var optionsCollection = GetOrAddOptions(option.GetSearchType());
            if (optionsCollection != null)
            {
                optionsCollection.Add(option);
            }

            if (option.SkipExternal)
            {
                SetSkipExternal(true);
            }

            GetProcessedOptions().Add(option);
        }
    }

    /// <summary>
    /// Only Text, Image, Barcode, Digital and QrCode are served. Any other type is passed to
    /// ErrorReporter2.ReportOptionsError, and null is returned if that call returns.
    /// </summary>
    internal List<SearchOptions> GetOptionsFor(SignatureType signType)
    {
        List<SearchOptions> searchOptions = null;
        switch (signType)
        {
            case SignatureType.Text:
                searchOptions = GetTextOptions();
                break;
            case SignatureType.Image:
                searchOptions = GetImageOptions();
                break;
            case SignatureType.Barcode:
                searchOptions = GetBarcodeOptions();
                break;
            case SignatureType.Digital:
                searchOptions = GetDigitalOptions();
                break;
            case SignatureType.QrCode:
                searchOptions = GetQrCodeOptions();
                break;
            case SignatureType.Metadata:
            case SignatureType.FormField:
            case SignatureType.Stamp:
            default:
                ErrorReporter2.ReportOptionsError("GALNORAS.SIGNATURE.OPTIONS.UNSUPPORRTED.SIGNATURETYPE", signType);
                break;
        }

        return searchOptions;
    }

    internal void Reset()
    {
        // Resets each option in place and leaves the derived indexes as they are.
        foreach (var option in GetOptions())
        {
            option.Reset();
        }
    }

    /*<summary>*/
    /// Counts the search criteria found for the page
    /*</summary>*/
    /// <param name="pageNumber">Searchable page number</param>
    internal int CountOnPage(int pageNumber)
    {
        var count = 0;
        foreach (var option in GetOptions())
        {
            // Adds up, over all options, the count that GetPageNumbers returns for the given page.
            count += option.GetPageNumbers(pageNumber).Count;
        }

        return count;
    }

    /*<summary>*/
    /// Creates new instance as a copy of the original instance
    /*</summary>*/
    public object Clone()
    {
        // The copy gets its own list and indexes but shares the same SearchOptions instances.
        return new SearchOptionsCollection(GetOptions());
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /*<summary>*/
    /// Returns the enumerator object
    /*</summary>*/
    public IEnumerator<SearchOptions> GetEnumerator()
    {
        return this.GetOptions().GetEnumerator();
    }

    /// <summary>
    /// Maps a type to a new options object. Stamp and any unlisted value leave null, which is
    /// reported through ReportValidationError and then returned if that call returns.
    /// </summary>
    internal static SearchOptions CreateOptions(SignatureType type)
    {
        SearchOptions option = null;
        switch (type)
        {
            case SignatureType.Text:
                option = new TextSearchOptions();
                break;
            case SignatureType.Image:
                option = new ImageSearchOptions();
                break;
            case SignatureType.Digital:
                option = new DigitalSearchOptions();
                break;
            case SignatureType.Barcode:
                option = new BarcodeSearchOptions();
                break;
            case SignatureType.QrCode:
                option = new QrCodeSearchOptions();
                break;
            case SignatureType.Metadata:
                option = new MetadataSearchOptions();
                break;
            case SignatureType.FormField:
                option = new FormFieldSearchOptions();
                break;
            case SignatureType.Stamp:
                break;
        }

        if (option == null)
        {
            ErrorReporter2.ReportValidationError("GALNORAS.SIGNATURE.SEARCH.VALIDATION.UNSUPPORTEDTYPE", type);
        }

        return option;
    }

    /*<summary>*/
    /// Returns new search options collection by its types.
    /*</summary>*/
    internal static List<SearchOptions> CreateOptionsList(SignatureType[] fieldTypes)
    {
        // Types that CreateOptions cannot build are left out. The result keeps the input order,
        // duplicates included.
        List<SearchOptions> searchOption = new List<SearchOptions>();
        foreach (var fieldType in fieldTypes)
        {
            var setOption = CreateOptions(fieldType);
            if (setOption != null)
            {
                searchOption.Add(setOption);
            }
        }

        return searchOption;
    }
}
