/*
 * Handles certificate documents of the Pfx format. It verifies Digital signatures, searches for
 * Metadata and builds previews and document info, while signing and modification return null or
 * false. Each Create method builds an operation and gives it the handler's settings, its options
 * or source and the load options. It then passes the operation to PrepareOperation, which loads
 * the document through a CertificateLoader from TypeCache and hands the resulting X509Certificate2
 * to the operation. The Configure methods fill the signer and verifier maps only while they are
 * still null, so maps set earlier are kept.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using GalnoRas.Signature;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <exclude/>
internal sealed class CertificateSignatureHandler : SignatureHandlerBase2
{
    #region Fields

    /// <summary>
    /// A list of loaded signature types that are suitable.
    /// </summary>
    private List<SignatureType> _supportedSignatureTypes = new List<SignatureType>() { SignatureType.Text, SignatureType.Image, SignatureType.Digital, SignatureType.Stamp, SignatureType.FormField };

    /// <summary>
    /// A list of all signature types.
    /// </summary>
    private List<SignatureType> _signatureTypes = new List<SignatureType>() { SignatureType.Text, SignatureType.Image, SignatureType.Stamp, SignatureType.Digital, SignatureType.FormField, SignatureType.Metadata };

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the handler.
    /// </summary>
    /// <param name="signature">Signature object</param>
    /// <param name="fileType">Format of the handed over file</param>
    /// <param name="document">The document to process</param>
    /// <param name="saver">The saver of the signed document</param>
    /// <param name="loadOptions">Options for working with a loaded document or template</param>
    /// <param name="saveOptions">Options for saving a signed file</param>
    public CertificateSignatureHandler(Signature signature, DocumentFormat2 fileType, SignatureDocument document, SignatureSaver saver, LoadOptions loadOptions, SaveOptions saveOptions)
        : base(signature, fileType, DocumentType.Certificate, document, saver, loadOptions, saveOptions)
    {
        // The checker admits only Pfx, and each signature type registered below is tied to that
        // single format. The checker must be set first because every following line reads it back
        // through GetChecker.
        SetChecker(new SignatureRestrictions(new DocumentFormat2[] { DocumentFormat2.Pfx }));
        GetChecker().SignaturesByType().Add(SignatureType.Text, new List<DocumentFormat2>() { DocumentFormat2.Pfx });
        GetChecker().SignaturesByType().Add(SignatureType.Image, new List<DocumentFormat2>() { DocumentFormat2.Pfx });
        GetChecker().SignaturesByType().Add(SignatureType.Barcode, new List<DocumentFormat2>() { DocumentFormat2.Pfx });
        GetChecker().SignaturesByType().Add(SignatureType.QrCode, new List<DocumentFormat2>() { DocumentFormat2.Pfx });
        GetChecker().SignaturesByType().Add(SignatureType.Digital, new List<DocumentFormat2>() { DocumentFormat2.Pfx });
        GetChecker().SignaturesByType().Add(SignatureType.Metadata, new List<DocumentFormat2>() { DocumentFormat2.Pfx });
    }

    #endregion
    #region Methods

    /// <summary>
    /// Precondition: the operation must implement ICertificateHolder and the extracted content must
    /// be an X509Certificate2. Otherwise the as-cast yields null and the call throws
    /// NullReferenceException, or the direct cast throws InvalidCastException. Extraction receives
    /// the whole operation, so callers must set settings and load options before this call.
    /// </summary>
    private void PrepareOperation(SignatureOperation operation)
    {
        operation.OnPrepare();
        CertificateLoader loader = TypeCache<CertificateLoader>.GetOrCreate();
        operation.SetDocument(loader.Extract(operation));
        (operation as ICertificateHolder).Certificate((X509Certificate2)operation.GetDocument().GetContent());
    }

    /// <inheritdoc />
    public override void ConfigureSigner(SignedDocumentProcessor processor)
    {
        // Fills the signer map only when none exists, and then with an empty dictionary, so no
        // signature type has a signer. The processor argument is not used.
        if (GetSigners() == null)
            SetModifiers(new Dictionary<SignatureType, ISigner>());
    }

    /// <inheritdoc />
    protected override List<SignatureType> GetAllSignatureTypes()
    {
        return new List<SignatureType>();
    }

    /// <inheritdoc />
    protected override void RegisterSigners(SignedDocumentProcessor processor)
    {
    }

    /// <inheritdoc />
    protected override SignedDocumentProcessor CreateSigner(SignOptionsCollection options, SignatureSettings settings)
    {
        // No signing processor is created for certificates, so callers receive null. This matches
        // the empty signer map and the null from GetSigner.
        return null;
    }

    /// <inheritdoc />
    public override List<EnabledComponent> GetSignFinalizers(SignOptionsCollection options)
    {
        return new List<EnabledComponent>();
    }

    /// <inheritdoc />
    public override ISigner GetSigner(SignatureType signatureType)
    {
        return null;
    }

    /// <inheritdoc />
    public override void ConfigureVerifier(StyleSourceBinding verifier)
    {
        if (GetVerifiers() == null)
        {
            // Digital is the only verifiable type, and it is handled by the verifier from
            // TypeCache. An existing verifier map is left unchanged.
            SetModifiers(new Dictionary<SignatureType, IVerifier>() { { SignatureType.Digital, TypeCache<CertificateOptionsVerifier>.GetOrCreate() } });
        }
    }

    /// <inheritdoc />
    protected override StyleSourceBinding CreateVerifier(VerifyOptionsCollection options, SignatureSettings settings)
    {
        // Settings, source options and load options are set before PrepareOperation so that they
        // are on the operation when the certificate is extracted from it.
        SignatureCertificate certificateController = new SignatureCertificate(settings);
        certificateController.SetProcessInput(GetSettings());
        certificateController.SetSource(options);
        certificateController.SetLoadOptions(GetLoadOptions());
        PrepareOperation(certificateController);
        return certificateController;
    }

    /// <inheritdoc />
    public override void ConfigureSearcher(SearchResultWalker searcher)
    {
    }

    /// <inheritdoc />
    protected override SearchResultWalker CreateSearcher(SearchOptionsCollection options, SignatureSettings settings)
    {
        // Follows the same order as CreateVerifier, but the search options are set as the target
        // instead of the source.
        CertificateSignature certificateController = new CertificateSignature(settings);
        certificateController.SetProcessInput(GetSettings());
        certificateController.SetTarget(options);
        certificateController.SetLoadOptions(GetLoadOptions());
        PrepareOperation(certificateController);
        return certificateController;
    }

    /// <inheritdoc />
    internal override bool AreSearchTypesSupported(SearchOptionsCollection options)
    {
        // Search counts as supported whenever the options include Metadata, the only type that
        // GetSearcher maps to a searcher.
        return options.HasOptions(SignatureType.Metadata);
    }

    /// <inheritdoc />
    internal override bool AreVerifyTypesSupported(VerifyOptionsCollection options)
    {
        return options.HasOptions(SignatureType.Digital);
    }

    /// <inheritdoc />
    internal override bool AreModifyTypesSupported(SignatureCollection signatures)
    {
        // Modification of certificates is never supported, which agrees with CreateModifyProcess
        // returning null.
        return false;
    }

    /// <inheritdoc />
    public override ISearchRefiner GetSearcher(SignatureType signatureType)
    {
        ISearchRefiner result = null;
        // Any type other than Metadata returns null.
        if (signatureType == SignatureType.Metadata)
        {
            result = TypeCache<CertificateSearchHandler>.GetOrCreate();
        }

        return result;
    }
    #endregion

    /// <inheritdoc />
    protected override SignatureOperation2 CreateModifyProcess(ProcessType processType, ChangeKind changeKind, SignatureCollection signatures, SignatureSettings settings)
    {
        return null;
    }

    /// <inheritdoc />
    protected override PreviewProcessor CreatePreviewer(PreviewOptions previewOptions, SignatureSettings settings)
    {
        // The previewer also receives the source document format, which the searcher and verifier
        // do not, before the certificate is loaded.
        SignatureSigner result = new SignatureSigner(settings);
        result.SetDocumentFormat(GetSource());
        result.SetProcessInput(GetSettings());
        result.SetPreviewOptions(previewOptions);
        result.SetLoadOptions(GetLoadOptions());

        PrepareOperation(result);
        return result;
    }

    /// <inheritdoc />
    protected override DocumentInfoProcess CreateDocumentInfoReader(SignatureSettings settings)
    {
        // Document info is read the same way: format, settings and load options come first, then
        // PrepareOperation loads the certificate.
        CertificateDocumentInfo result = new CertificateDocumentInfo(settings);
        result.SetDocumentFormat(GetSource());
        result.SetProcessInput(GetSettings());
        result.SetLoadOptions(GetLoadOptions());

        PrepareOperation(result);
        return result;
    }
}
