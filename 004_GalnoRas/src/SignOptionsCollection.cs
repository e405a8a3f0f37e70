/*
 * Holds signature options in one master list and keeps three indexes derived from it: a per-type
 * dictionary of lists, an ordered object list and the highest page number. Every constructor and
 * the AddItem and RemoveItem methods call RebuildIndexes after changing the master list, which
 * clears and refills those indexes in list order. Code that changes the list returned by GetItems
 * directly, or sorts it, must call RebuildIndexes itself before reading the typed lists, the
 * ordered items or the page maximum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GalnoRas.Signature.Options;
using Domain = GalnoRas.Signature.Domain;

/// <summary>
/// This class is responsible for keeping all signature options organized.
/// It helps to organize signatures for separate processing.
/// </summary>
internal sealed class SignOptionsCollection : ICloneable, IEnumerable<SignOptions>
{
    #region Fields

    /// <summary>
    /// Maps each signature type to its options; lists are created on demand by GetSignaturesOfType
    /// and kept as the same instances across rebuilds.
    /// </summary>
    private Dictionary<Domain.SignatureType, List<SignOptions>> signerList;
    /// <summary>
    /// Every option in master-list order as of the last rebuild; each rebuild replaces it with a
    /// fresh list.
    /// </summary>
    private List<object> allSigner;
    /// <summary>
    /// Highest PageNumber seen at the last rebuild; stays 0 when the list is empty or no page
    /// number is above 0.
    /// </summary>
    private int maxPageNumber;
    /// <summary>
    /// Master list from which all other state is derived, and which enumeration and Clone read.
    /// </summary>
    private List<SignOptions> signatures;

    #endregion // Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SignOptionsCollection"/> class.
    /// </summary>
    public SignOptionsCollection()
    {
        // All state starts empty so the other constructors can add to GetItems and rebuild without
        // null checks.
        SetSignatureGroups(new Dictionary<Domain.SignatureType, List<SignOptions>>());
        SetItems(new List<SignOptions>());
        SetOrderedItems(new List<object>());
        SetMaxPageNumber(0);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SignOptionsCollection"/> class with required parameters.
    /// Sets signature options for signature processing where signature options are stored without types separetly.
    /// </summary>
    /// <param name="signOptions">The signature options.</param>
    public SignOptionsCollection(SignOptions signOptions)
        : this()
    {
        // Adding through GetItems skips the duplicate check that AddItem makes, and the rebuild
        // below is what fills the indexes.
        GetItems().Add(signOptions);

        RebuildIndexes();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SignOptionsCollection"/> class with required parameters.
    /// Sets signature options for signature processing where signature options are stored without types separetly.
    /// </summary>
    /// <param name="signOptions">The signature options.</param>
    public SignOptionsCollection(List<SignOptions> signOptions)
        : this()
    {
        // AddRange copies the references into this collection's own list, so later changes to the
        // caller's list do not reach it, but the option objects are shared.
        GetItems().AddRange(signOptions);

        RebuildIndexes();
    }

    #endregion // Constructors

    #region Methods
    /// <summary>
    /// Each typed getter returns the live list held in the dictionary, not a copy, and stores an
    /// empty list for the type if none exists yet.
    /// </summary>
    internal List<SignOptions> GetTextSignatures()
    {
        return GetSignaturesOfType(Domain.SignatureType.Text);
    }
    internal List<SignOptions> GetImageSignatures()
    {
        return GetSignaturesOfType(Domain.SignatureType.Image);
    }
    internal List<SignOptions> GetBarcodeSignatures()
    {
        return GetSignaturesOfType(Domain.SignatureType.Barcode);
    }
    internal List<SignOptions> GetQrCodeSignatures()
    {
        return GetSignaturesOfType(Domain.SignatureType.QrCode);
    }
    internal List<SignOptions> GetStampSignatures()
    {
        return GetSignaturesOfType(Domain.SignatureType.Stamp);
    }
    internal List<SignOptions> GetMetadataSignatures()
    {
        return GetSignaturesOfType(Domain.SignatureType.Metadata);
    }
    internal List<SignOptions> GetFormFieldSignatures()
    {
        return GetSignaturesOfType(Domain.SignatureType.FormField);
    }
    internal List<SignOptions> GetDigitalSignatures()
    {
        return GetSignaturesOfType(Domain.SignatureType.Digital);
    }
    internal Dictionary<Domain.SignatureType, List<SignOptions>> GetSignatureGroups()
    {
        SignOptionsCollection collection = this;
        return collection.signerList;
    }
    internal void SetSignatureGroups(Dictionary<Domain.SignatureType, List<SignOptions>> value)
    {
        signerList = value;
    }
    internal List<object> GetOrderedItems()
    {
        SignOptionsCollection collection = this;
        return collection.allSigner;
    }
    internal void SetOrderedItems(List<object> value)
    {
        allSigner = value;
    }
    /// <summary>
    /// Applies signature settings.
    /// </summary>
    /// <param name="settings">Settings</param>
    internal void ApplySettings(GalnoRas.Signature.SignatureSettings settings)
    {
        // iterate throug all signature options
        foreach (SignOptions signOption in GetItems())
        {
            // store settings for further processing
            signOption.SetSignatureSettings(settings);
        }
    }
    /// <summary>
    /// Like ApplySettings, this reaches only the options present at call time; options added later
    /// keep their own DocumentType.
    /// </summary>
    internal void SetDocumentType(Domain.DocumentType itemVal)
    {
        // iterate throug all signature options
        foreach (SignOptions signOption in GetItems())
        {
            // store settings for further processing
            signOption.DocumentType = itemVal;
        }
    }
    /// <summary>
    /// Never returns null: a missing type gets a new empty list stored in the dictionary, so even
    /// read-only callers such as HasSignatureType add one entry per new type.
    /// </summary>
    internal List<SignOptions> GetSignaturesOfType(Domain.SignatureType signatureType)
    {
        List<SignOptions> selectedSigners = null;

        // try to get list of signature options
        if (GetSignatureGroups().ContainsKey(signatureType))
        {
            selectedSigners = GetSignatureGroups()[signatureType];
        }

        // check if not empty
        if (selectedSigners == null)
        {
            // create new
            selectedSigners = new List<SignOptions>();
            GetSignatureGroups().Add(signatureType, selectedSigners);
        }

        // return signature options
        return selectedSigners;
    }
    internal bool HasSignatureType(Domain.SignatureType signatureType)
    {
        List<SignOptions> selectedSigners = GetSignaturesOfType(signatureType);
        // The answer rests on Count: an empty group, including one just created by the lookup,
        // gives false.
        return selectedSigners != null && selectedSigners.Count > 0;
    }
    internal int GetMaxPageNumber()
    {
        SignOptionsCollection collection = this;
        return collection.maxPageNumber;
    }
    private void SetMaxPageNumber(int value)
    {
        maxPageNumber = value;
    }
    internal SignOptions GetFirstTextSignature()
    {
        // Returns null when there are no Text options; otherwise the first one in master-list
        // order as of the last rebuild.
        if (!HasSignatureType(Domain.SignatureType.Text))
        {
            return null;
        }

        return GetSignaturesOfType(Domain.SignatureType.Text)[0];
    }
    internal SignOptions GetFirstImageSignature()
    {
        if (!HasSignatureType(Domain.SignatureType.Image))
        {
            return null;
        }

        return GetSignaturesOfType(Domain.SignatureType.Image)[0];
    }
    internal SignOptions GetFirstDigitalSignature()
    {
        if (!HasSignatureType(Domain.SignatureType.Digital))
        {
            return null;
        }

        return GetSignaturesOfType(Domain.SignatureType.Digital)[0];
    }
    /// <summary>
    /// Reads the master list directly, so unlike the typed versions it reflects changes made since
    /// the last rebuild, such as a sort.
    /// </summary>
    internal SignOptions GetFirstSignature()
    {
        if (GetItems().Count <= 0)
        {
            return null;
        }

        return GetItems()[0];
    }
    public List<SignOptions> GetItems()
    {
        SignOptionsCollection collection = this;
        return collection.signatures;
    }
    private void SetItems(List<SignOptions> value)
    {
        signatures = value;
    }
    public void AddItem(SignOptions signOptions)
    {
        // Contains uses the options' equality, so an option already present is ignored and nothing
        // is rebuilt.
        if (!GetItems().Contains(signOptions))
        {
            GetItems().Add(signOptions);
            RebuildIndexes();
        }
    }
    public bool RemoveItem(SignOptions signOptions)
    {
        bool removed = false;

        // check whether signature options is removed
        if (GetItems().Contains(signOptions))
        {
            // The rebuild runs only when the option was found; a missing option returns false and
            // leaves the indexes untouched.
            removed = GetItems().Remove(signOptions);
            RebuildIndexes();
        }

        // return operation result
        return removed;
    }
    public bool HasPositiveZOrderItem()
    {
        bool result = false;
        // Stops at the first option whose ZOrder is above 0; options with zero or negative values
        // alone give false.
        foreach (SignOptions signature in GetItems())
        {
            if (signature.ZOrder > 0)
            {
                result = true;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// Sorts ascending by ZOrder but does not rebuild, so the typed lists and ordered items keep
    /// the earlier order until RebuildIndexes runs; List.Sort is not stable, so options with equal
    /// ZOrder may change places.
    /// </summary>
    public void SortByZOrder()
    {
        // sort all signature options in context of settings (z-order for instance)
        GetItems().Sort(new ZOrderComparer());
    }
    internal static Domain.SignatureType GetSignatureType(SignOptions signOptions)
    {
        SignOptions option = signOptions;
        return option.SignatureType;
    }
    internal void RebuildIndexes()
    {
        // Resets the maximum first so a removed option on a high page no longer counts; each
        // rebuild also calls SetPreview(false) on every option, so preview state does not survive
        // any add or remove.
        SetMaxPageNumber(0);

        // clear lists
        foreach (var type in Enum.GetValues(typeof(Domain.SignatureType)))
        {
            // Clears each type's list in place instead of replacing it, so lists handed out
            // earlier by the typed getters see the new contents; the lookup also creates a list
            // for every enum value.
            List<SignOptions> val = GetSignaturesOfType((Domain.SignatureType)type);
            val?.Clear();
        }

        // clear all options
        SetOrderedItems(new List<object>());

        // iterate throug all signature options
        foreach (SignOptions signOption in GetItems())
        {
            // clear internal signature options state
            signOption.SetPreview(false);

            // get maximum page count in signatures
            if (signOption.PageNumber > GetMaxPageNumber())
            {
                // Example: page numbers 3, 7 and 2 raise the maximum to 3, then to 7, and leave it
                // at 7.
                SetMaxPageNumber(signOption.PageNumber);
            }

            // Each option goes into exactly one typed list, the one for its SignatureType, and is
            // appended to the ordered list, so both follow master-list order.
            Domain.SignatureType signatureType = GetSignatureType(signOption);
            // add signature option to specific signature type list according to its type
            List<SignOptions> chosenSigners = GetSignaturesOfType(signatureType);

            // get list of signature options
            if (chosenSigners != null)
            {
                // store signature
                chosenSigners.Add(signOption);
            }

            // store signature
            GetOrderedItems().Add(signOption);
        }
    }
    /// <summary>
    /// Calls OnPrepare on every current option; RefreshItemStates below calls OnReset instead.
    /// </summary>
    internal void ResetItemStates()
    {
        foreach (SignOptions param in GetItems())
        {
            param.OnPrepare();
        }
    }
    internal void RefreshItemStates()
    {
        foreach (SignOptions param in GetItems())
        {
            param.OnReset();
        }
    }
    internal bool HasNonMetadataItems()
    {
        // True when at least one option is not Metadata, judged from counts: 4 items with 4
        // Metadata options give false, with 3 give true. The typed count comes from the last
        // rebuild.
        var checkDocFormat = GetMetadataSignatures().Count < GetItems().Count;
        return checkDocFormat;
    }
    internal bool HasNonDigitalItems()
    {
        var checkDocFormat = GetDigitalSignatures().Count < GetItems().Count;
        return checkDocFormat;
    }
    internal bool HasFlaggedImageSignature()
    {
        // Looks only in the Digital group for an ImageSignOptions whose
        // IsDigitalSignatureAppearance is true, stopping at the first match.
        ImageSignOptions imgSignRes = null;
        bool innerStatus = false;
        foreach (SignOptions val in GetDigitalSignatures())
        {
            imgSignRes = val as ImageSignOptions;
            if (imgSignRes != null && imgSignRes.IsDigitalSignatureAppearance())
            {
                innerStatus = true;
                break;
            }
        }
        return innerStatus;
    }
    internal bool HasFlaggedDigitalSignature()
    {
        bool result = false;
        // Same scan over the Digital group, but for DigitalSignOptions that report image source
        // data.
        foreach (SignOptions val in GetDigitalSignatures())
        {
            DigitalSignOptions digital = val as DigitalSignOptions;
            if (digital != null && digital.HasImageSourceData())
            {
                result = true;
                break;
            }
        }
        return result;
    }
    internal int CountItemsOnPage(int pageNumber)
    {
        int innerInt = 0;
        foreach (SignOptions item in GetItems())
        {
            // Adds the Count of whatever GetPageNumbers returns for this page, so one option can
            // contribute more than one; counts 2, 0 and 1 sum to 3.
            innerInt += item.GetPageNumbers(pageNumber).Count;
        }
        return innerInt;
    }
    public object Clone()
    {
        // The clone gets its own list and indexes but shares the option objects, and its
        // constructor's rebuild calls SetPreview(false) on those shared objects.
        return new SignOptionsCollection(GetItems());
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IEnumerator<SignOptions> GetEnumerator()
    {
        // Enumerates the master list; adding or removing items during the loop makes the List
        // enumerator throw.
        return ((IEnumerable<SignOptions>)GetItems()).GetEnumerator();
    }

    internal bool IsFullyDigitallySigned()
    {
        // True only when every option is Digital; an empty collection also passes, because Any is
        // false on no items.
        bool result = !GetItems().Any(q => (q.SignatureType != Domain.SignatureType.Digital));
        if (result)
        {
            foreach (SignOptions sign in GetItems())
            {
                if (sign.SignatureType != Domain.SignatureType.Digital)
                {
                    result = false;
                    break;
                }
                // The first DigitalSignOptions in the list decides the result through
                // IsAppearanceEnabled and ends the loop; if no item is of that class the result
                // stays true. Example: three Digital options whose first is a DigitalSignOptions
                // with appearance disabled give false.
                DigitalSignOptions digital = sign as DigitalSignOptions;
                if (digital != null)
                {
                    result = digital.IsAppearanceEnabled();
                    break;
                }
            }
        }

        return result;
    }
    #endregion // Methods

    /// <summary>
    /// Compares signature options.
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IComparer{SignOptions}"/>
    internal sealed class ZOrderComparer : IComparer<SignOptions>
    {
        #region Methods

        /// <summary>
        /// Compares the specified signature options A.
        /// </summary>
        /// <param name="a">First signature.</param>
        /// <param name="b">Second signature.</param>
        /// <returns>Comarison result.</returns>
        public int Compare(SignOptions a, SignOptions b)
        {
            // Orders ascending by ZOrder: ZOrder 2 against 5 gives -1, so the 2 sorts first; equal
            // values give 0.
            int result = 0;
            if (a.ZOrder > b.ZOrder)
            {
                result = 1;
            }
            else if (a.ZOrder < b.ZOrder)
            {
                result = -1;
            }
            return result;
        }

        #endregion // Methods
    }
}
