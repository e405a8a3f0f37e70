/*
 * Keeps a flat list of VerifyOptions as the source of truth and derives three views from it:
 * per-SignatureType lists in a dictionary, a parallel object list, and the largest page number.
 * Regroup rebuilds every view from the flat list. Add7, Remove3 and the list-taking constructors
 * call it after they change the list. Code that edits the list returned by GetOptions() directly
 * must call Regroup itself, or the typed lists and the page maximum go stale. Typed lookups create
 * empty dictionary entries on demand, so even read-only queries add keys.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class VerifyOptionsCollection : ICloneable, IEnumerable<VerifyOptions>, System.Collections.IEnumerable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int maxPageNumber;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Dictionary<SignatureType, List<VerifyOptions>> optionsByType;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private List<object> groupedOptions;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private List<VerifyOptions> options;

    public VerifyOptionsCollection()
    {
        SetOptionsByType(new Dictionary<SignatureType, List<VerifyOptions>>());
        SetOptions(new List<VerifyOptions>());
        SetGroupedOptions(new List<object>());
        SetMaxPageNumber(0);
    }

    public VerifyOptionsCollection(VerifyOptions option) : this()
    {
        GetOptions().Add(option);
        Regroup();
    }

    /// <summary>
    /// AddRange copies the entries into this collection's own list, so later changes to the
    /// caller's list are not seen here.
    /// </summary>
    public VerifyOptionsCollection(List<VerifyOptions> list) : this()
    {
        GetOptions().AddRange(list);
        Regroup();
    }

    internal int GetMaxPageNumber()
    {
        return maxPageNumber;
    }

    private void SetMaxPageNumber(int value)
    {
        maxPageNumber = value;
    }

    internal List<VerifyOptions> GetTextOptions()
    {
        return GetOrCreateOptions(SignatureType.Text);
    }

    internal List<VerifyOptions> GetImageOptions()
    {
        return GetOrCreateOptions(SignatureType.Image);
    }

    internal List<VerifyOptions> GetBarcodeOptions()
    {
        return GetOrCreateOptions(SignatureType.Barcode);
    }

    internal List<VerifyOptions> GetQrCodeOptions()
    {
        return GetOrCreateOptions(SignatureType.QrCode);
    }

    internal List<VerifyOptions> GetStampOptions()
    {
        return GetOrCreateOptions(SignatureType.Stamp);
    }

    internal List<VerifyOptions> GetMetadataOptions()
    {
        return GetOrCreateOptions(SignatureType.Metadata);
    }

    internal List<VerifyOptions> GetFormFieldOptions()
    {
        return GetOrCreateOptions(SignatureType.FormField);
    }

    internal List<VerifyOptions> GetDigitalOptions()
    {
        return GetOrCreateOptions(SignatureType.Digital);
    }

    internal Dictionary<SignatureType, List<VerifyOptions>> GetOptionsByType()
    {
        return optionsByType;
    }

    internal void SetOptionsByType(Dictionary<SignatureType, List<VerifyOptions>> value)
    {
        optionsByType = value;
    }

    internal List<object> GetGroupedOptions()
    {
        return groupedOptions;
    }

    internal void SetGroupedOptions(List<object> value)
    {
        groupedOptions = value;
    }

    internal void ApplySettings(SignatureSettings settings)
    {
        foreach (VerifyOptions option in GetOptions())
        {
            option.SetSettings(settings);
        }
    }

    internal List<VerifyOptions> GetOrCreateOptions(SignatureType type)
    {
        List<VerifyOptions> list = null;
        if (GetOptionsByType().ContainsKey(type))
        {
            list = GetOptionsByType()[type];
        }
        if (list == null)
        {
            list = new List<VerifyOptions>();
            GetOptionsByType().Add(type, list);
        }
        return list;
    }

    internal bool HasOptions(SignatureType type)
    {
        List<VerifyOptions> list = GetOrCreateOptions(type);
        return list != null && list.Count > 0;
    }

    internal VerifyOptions GetFirstText()
    {
        if (!HasOptions(SignatureType.Text))
        {
            return null;
        }
        return GetOrCreateOptions(SignatureType.Text)[0];
    }

    internal VerifyOptions GetFirstImage()
    {
        if (!HasOptions(SignatureType.Image))
        {
            return null;
        }
        return GetOrCreateOptions(SignatureType.Image)[0];
    }

    internal VerifyOptions GetFirstDigital()
    {
        if (!HasOptions(SignatureType.Digital))
        {
            return null;
        }
        return GetOrCreateOptions(SignatureType.Digital)[0];
    }

    internal VerifyOptions GetFirstOption()
    {
        if (GetOptions().Count <= 0)
        {
            return null;
        }
        return GetOptions()[0];
    }

    public List<VerifyOptions> GetOptions()
    {
        return options;
    }

    private void SetOptions(List<VerifyOptions> value)
    {
        options = value;
    }

    public bool AreAllValid()
    {
        bool result = true;
        foreach (VerifyOptions option in GetOptions())
        {
            if (!option.IsValid)
            {
                result = false;
                break;
            }
        }
        return result;
    }

    public void Add7(VerifyOptions option)
    {
        GetOptions().Add(option);
        Regroup();
    }

    public bool Remove3(VerifyOptions option)
    {
        bool removed = false;
        if (GetOptions().Contains(option))
        {
            removed = GetOptions().Remove(option);
            Regroup();
        }
        return removed;
    }

    internal static SignatureType GetSignatureType(VerifyOptions option)
    {
        return option.GetSignatureType();
    }

    internal void Regroup()
    {
        SetMaxPageNumber(0);
        foreach (SignatureType type in Enum.GetValues(typeof(SignatureType)))
        {
            List<VerifyOptions> list = GetOrCreateOptions(type);
            if (list != null)
            {
                list.Clear();
            }
        }
        SetGroupedOptions(new List<object>());
        foreach (VerifyOptions option in GetOptions())
        {
            // For page numbers 3, null and 5, the maximum goes 0 to 3, stays at 3 for null (read
            // as 0), then becomes 5.
            if (option.PageNumber.GetValueOrDefault(0) > GetMaxPageNumber())
            {
                SetMaxPageNumber(option.PageNumber.GetValueOrDefault());
            }
            List<VerifyOptions> list = GetOrCreateOptions(GetSignatureType(option));
            if (list != null)
            {
                list.Add(option);
            }
            GetGroupedOptions().Add(option);
        }
    }

    internal List<VerifyOptions> GetOptionsForType(SignatureType type)
    {
        List<VerifyOptions> list = null;
        switch (type)
        {
            case SignatureType.Text:
                list = GetTextOptions();
                break;
            case SignatureType.Image:
                list = GetImageOptions();
                break;
            case SignatureType.Digital:
                list = GetDigitalOptions();
                break;
            default:
                ErrorReporter2.agdp("GALNORAS.SIGNATURE.OPTIONS.UNSUPPORRTED.SIGNATURETYPE", type);
                break;
        }
        return list;
    }

    internal int CountOptions(int pageNumber)
    {
        int count = 0;
        foreach (VerifyOptions option in GetOptions())
        {
            count += option.GetPageIndexes(pageNumber).Count;
        }
        return count;
    }

    internal void ResetAll()
    {
        foreach (VerifyOptions option in GetOptions())
        {
            option.__ndec562731cf11a4c94463d6f();
        }
    }

    public object Clone()
    {
        return new VerifyOptionsCollection(GetOptions());
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public IEnumerator<VerifyOptions> GetEnumerator()
    {
        return GetOptions().GetEnumerator();
    }
}
