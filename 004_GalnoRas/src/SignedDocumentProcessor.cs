/*
 * Signing operation that keeps the save options, sign options, document saver, observer and
 * metadata store for one run. The page count comes from the sign options, and the observer is told
 * only when a loaded document has content. ApplyMetadata gathers meta-info from every sign option,
 * serializes it through the metadata store and hands the result back to the store. ClearSignatures
 * empties each option's signature list and then detaches it.
 */
using System.Collections.Generic;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Domain.Signatures.MetaInfo;
using GalnoRas.Signature.Options;

/// <summary>
/// The metadata store is fixed at construction; the other parts are set through the setters before
/// use.
/// </summary>
internal abstract class SignedDocumentProcessor : SignatureOperation
{
    private SignatureSaver signatureSaver;
    private SaveOptions saveOptions;
    private SignOptionsCollection signOptions;
    private IDocumentReader observer;
    private IMetadataSignatureStore metadataHandler;

    internal SignedDocumentProcessor(IValueSetter document, IMetadataSignatureStore settings, ISignatureFactory signResult,
        SignatureSettings signatureSettings)
        : base(ProcessType.Sign, document, signResult, signatureSettings)
    {
        SetMetadataHandler(settings);
    }

    public SignatureSaver GetDocument3()
    {
        {
            return signatureSaver;
        }
    }

    public void SetDocument(SignatureSaver value)
    {
        signatureSaver = value;
    }

    public SaveOptions GetSaveOptions()
    {
        {
            return saveOptions;
        }
    }

    public void SetSaveOptions(SaveOptions value)
    {
        saveOptions = value;
    }

    public SignOptionsCollection GetSignOptions()
    {
        {
            return signOptions;
        }
    }

    public void SetSignOptions(SignOptionsCollection value)
    {
        signOptions = value;
    }

    internal IDocumentReader GetObserver()
    {
        {
            return observer;
        }
    }

    internal void SetObserver(IDocumentReader value)
    {
        observer = value;
    }

    /// <summary>
    /// Needs the sign options to be set before it is called.
    /// </summary>
    internal override int GetPageCountCore()
    {
        {
            return GetSignOptions().GetMaxPageNumber();
        }
    }

    /// <summary>
    /// Skips the export when there is no observer, no document or no content.
    /// </summary>
    internal virtual void NotifyObserver()
    {
        if (GetObserver() != null)
        {
            LoadResult document = GetDocument();
            object result = document != null ? document.GetContent() : null;
            if (result != null)
            {
                GetObserver().ExportToImage(this);
            }
        }
    }

    internal override void OnPrepare()
    {
    }

    internal override void ResetState()
    {
        base.ResetState();
        // Needs the save options to be set, or this call throws.
        GetSaveOptions().SetUsage(0.0);
    }

    internal IMetadataSignatureStore GetMetadataHandler()
    {
        return metadataHandler;
    }

    private void SetMetadataHandler(IMetadataSignatureStore value)
    {
        metadataHandler = value;
    }

    /// <summary>
    /// Null and empty lists from an option are skipped, so the result may be empty.
    /// </summary>
    protected List<SignatureMetaInfo> CollectMetaInfo(SignedDocumentProcessor document)
    {
        List<SignatureMetaInfo> list;
        List<SignatureMetaInfo> result = new List<SignatureMetaInfo>();
        foreach (SignOptions signOption in document.GetSignOptions().GetItems())
        {
            list = signOption.GetMetaInfo(document);
            if (list == null) continue;
            if (list.Count > 0)
            {
                result.AddRange(list);
            }
        }

        return result;
    }

    internal virtual bool ShouldApplyMetadata()
    {
        return true;
    }

    /// <summary>
    /// The meta-info is collected first and then either serialized or discarded.
    /// </summary>
    internal void ApplyMetadata()
    {
        List<SignatureMetaInfo> signatureMetaInfos = CollectMetaInfo(this);
        if (ShouldApplyMetadata())
        {
            if (GetMetadataHandler() != null)
            {
                DocumentMetaInfoContext context = GetSignatureCollection().CreateMetaInfoContext(signatureMetaInfos);
                MetadataSignature signatureMetadata = SerializeMetaInfo(GetMetadataHandler(), context);
                // When serialization gives null, no signature is set on the store.
                if (signatureMetadata == null) return;
                GetMetadataHandler().SetSignature(this, signatureMetadata);
                return;
            }
        }

        // Reached when metadata is not applied or no store is set.
        signatureMetaInfos.Clear();
    }

    /// <summary>
    /// Returns an empty list unless sealedSign is true.
    /// </summary>
    internal virtual List<BaseSignature> GetBaseSignatures(bool sealedSign)
    {
        List<BaseSignature> list;
        List<BaseSignature> result = new List<BaseSignature>();
        if (sealedSign)
        {
            foreach (SignOptions signOption in GetSignOptions().GetItems())
            {
                list = signOption.GetSignatures();
                if (list == null) continue;
                if (list.Count > 0)
                {
                    result.AddRange(list);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Each list is emptied before the option drops it, so any other holder of the same list also
    /// sees it empty.
    /// </summary>
    internal virtual void ClearSignatures()
    {
        SignOptions signatureOptions = null;
        foreach (SignOptions option in GetSignOptions().GetItems())
        {
            signatureOptions = option;

            if (signatureOptions.GetSignatures() != null)
            {
                signatureOptions.GetSignatures().Clear();
                signatureOptions.SetSignatures(null);
            }
        }
    }

    internal override bool RaiseProcessProgress()
    {
        {
            return base.RaiseProcessProgress();
        }
    }
}
