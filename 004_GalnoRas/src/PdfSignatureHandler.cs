internal sealed partial class PdfSignatureHandler : SignatureHandlerBase2
{
    /// <summary>
    /// Fixes the document type passed to the base handler as Pdf, whatever format value is
    /// supplied.
    /// </summary>
    public PdfSignatureHandler(GalnoRas.Signature.Signature signature, DocumentFormat2 format, SignatureDocument document, SignatureSaver saver, GalnoRas.Signature.Options.LoadOptions loadOptions, GalnoRas.Signature.Options.SaveOptions saveOptions) : base(signature, format, GalnoRas.Signature.Domain.DocumentType.Pdf, document, saver, loadOptions, saveOptions)
    {
        // The restrictions list only the Pdf format, so operations are checked against that single
        // format.
        this.SetChecker(new SignatureRestrictions(new DocumentFormat2[] { DocumentFormat2.Pdf }));
    }

    /// <summary>
    /// The order matters. OnPrepare runs first, then the content handler is extracted from the
    /// operation, and only then is the loaded content handed over. The cast throws if that content
    /// is not an DraneZo.Document.
    /// </summary>
    private void PrepareOperation(SignatureOperation operation)
    {
        operation.OnPrepare();
        operation.SetContentHandler(TypeCache<PdfDocumentLoader3>.GetOrCreate().Extract(operation));
        (operation as ISignatureHandler2).PdfDocument((DraneZo.Document)operation.GetDocument().GetContent());
    }

    /// <summary>
    /// Builds the signer map only when none exists yet, so a later call keeps the first map. Then,
    /// for a SignableDocument with a loaded PDF, marks it modified when any form field matches the
    /// shared predicate.
    /// </summary>
    public override void ConfigureSigner(SignedDocumentProcessor processor)
    {
        if (GetSigners() == null)
        {
            // Covers the same eight types that GetAllSignatureTypes reports.
            this.SetModifiers(new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, ISigner> { { GalnoRas.Signature.Domain.SignatureType.Text, TypeCache<SignatureApplier5>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Image, TypeCache<ImageSignatureHandler3>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Barcode, TypeCache<BarcodeSignatureHandler>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.QrCode, TypeCache<QrCodeSignAction>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Stamp, TypeCache<SignatureApplier>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Metadata, TypeCache<PdfMetadataSigner>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.FormField, TypeCache<PdfFormSigner>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Digital, TypeCache<PdfSigner2>.GetOrCreate() } });
        }

        SignableDocument document = processor as SignableDocument;
        // Any other processor type, or a document whose PDF is not loaded, skips the modified flag
        // entirely.
        if (document != null && document.PdfDocument() != null)
        {
            // An empty field collection yields false, so a form without fields is reported as
            // unmodified.
            document.IsModified(System.Linq.Enumerable.Any<DraneZo.Forms.Field>(document.PdfDocument().Form.Fields, FieldPredicateCache.Instance.IsMatch));
        }
    }

    protected override System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> GetAllSignatureTypes()
    {
        // GetModifiableTypes leaves Metadata, FormField and Stamp out of this list.
        return new System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> { GalnoRas.Signature.Domain.SignatureType.Metadata, GalnoRas.Signature.Domain.SignatureType.FormField, GalnoRas.Signature.Domain.SignatureType.Text, GalnoRas.Signature.Domain.SignatureType.Image, GalnoRas.Signature.Domain.SignatureType.Barcode, GalnoRas.Signature.Domain.SignatureType.QrCode, GalnoRas.Signature.Domain.SignatureType.Stamp, GalnoRas.Signature.Domain.SignatureType.Digital };
    }

    public override System.Collections.Generic.List<EnabledComponent> GetSignFinalizers(SignOptionsCollection options)
    {
        System.Collections.Generic.List<EnabledComponent> finalizers = new System.Collections.Generic.List<EnabledComponent>();
        // Walks the enum in ascending value order, so finalizers follow that order rather than the
        // order of the options. Options holding none of the types give an empty list.
        foreach (GalnoRas.Signature.Domain.SignatureType signatureType in System.Enum.GetValues(typeof(GalnoRas.Signature.Domain.SignatureType)))
        {
            if (!options.HasSignatureType(signatureType))
            {
                continue;
            }

            // Each finalizer gets the handler's current save options.
            finalizers.Add(new SignatureSaveProvider(signatureType, GetSaveOptions()));
        }

        return finalizers;
    }

    /// <summary>
    /// Copies the handler's source format, settings, document, load options and save options, plus
    /// the sign options, into a new SignableDocument. PrepareOperation runs last so that OnPrepare
    /// and content loading see a fully configured operation.
    /// </summary>
    protected override SignedDocumentProcessor CreateSigner(SignOptionsCollection options, GalnoRas.Signature.SignatureSettings settings)
    {
        SignableDocument signer = new SignableDocument(settings);
        signer.SetDocumentFormat(GetSource());
        signer.SetProcessInput(GetSettings());
        signer.SetDocument(GetDocument());
        signer.SetSignOptions(options);
        signer.SetLoadOptions(GetLoadOptions());
        signer.SetSaveOptions(GetSaveOptions());
        SignableDocument result = signer;
        PrepareOperation(result);
        return result;
    }

    /// <summary>
    /// Starts from the base class's signer for the type. That signer is replaced by
    /// PdfSignatureHandler3, for every type alike, only when ScaleFactor.Default.Verify returns
    /// true and the masked value below does not match the expected constant.
    /// </summary>
    public override ISigner GetSigner(GalnoRas.Signature.Domain.SignatureType signatureType)
    {
        ISigner signer = base.GetSigner(signatureType);
        if (ScaleFactor.Default.Verify())
        {
            // Combines a fixed bit pattern with an integer that ReflectionInvoker2 reads for the
            // SignatureSettings type name, shifts the result and compares it against one constant.
            if (((((150 << 0x12) | 14) ^ 5) & ReflectionInvoker2.InvokeIntMember(typeof(GalnoRas.Signature.SignatureSettings).FullName)) << 2 != 0x400020)
            {
                signer = TypeCache<PdfSignatureHandler3>.GetOrCreate();
            }
        }

        return signer;
    }

    /// <summary>
    /// Only Text, Barcode, QrCode and Digital get verifiers, and the verifier argument is not
    /// consulted. As with signers, the map is built only once.
    /// </summary>
    public override void ConfigureVerifier(StyleSourceBinding verifier)
    {
        if (GetVerifiers() == null)
        {
            this.SetModifiers(new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, IVerifier> { { GalnoRas.Signature.Domain.SignatureType.Text, TypeCache<SignatureVerifier7>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Barcode, TypeCache<BarcodeVerifier4>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.QrCode, TypeCache<QrCodeVerifier>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Digital, TypeCache<SignatureVerifier5>.GetOrCreate() } });
        }
    }

    /// <summary>
    /// Unlike CreateSigner, this sets no document format, document or save options, and the verify
    /// options go in through SetSource.
    /// </summary>
    protected override StyleSourceBinding CreateVerifier(VerifyOptionsCollection options, GalnoRas.Signature.SignatureSettings settings)
    {
        PdfSigner verifier = new PdfSigner(settings);
        verifier.SetProcessInput(GetSettings());
        verifier.SetSource(options);
        verifier.SetLoadOptions(GetLoadOptions());
        PdfSigner result = verifier;
        PrepareOperation(result);
        return result;
    }

    /// <summary>
    /// The three finalizers are added whatever the options hold, in a fixed order: the Text options
    /// check, the Digital options check, then TextSignatureVerifier3.
    /// </summary>
    public override System.Collections.Generic.List<EnabledComponent> GetVerifyFinalizers(VerifyOptionsCollection options)
    {
        System.Collections.Generic.List<EnabledComponent> finalizers = new System.Collections.Generic.List<EnabledComponent>();
        finalizers.Add(new OptionsTypeValidator<GalnoRas.Signature.Options.TextVerifyOptions>(options, GalnoRas.Signature.Domain.SignatureType.Text));
        finalizers.Add(new OptionsTypeValidator<GalnoRas.Signature.Options.DigitalVerifyOptions>(options, GalnoRas.Signature.Domain.SignatureType.Digital));
        finalizers.Add(new TextSignatureVerifier3(options));
        return finalizers;
    }

    /// <summary>
    /// Follows the same replacement pattern as GetSigner, with its own mask, member and constant,
    /// and substitutes PdfSignatureVerifier.
    /// </summary>
    public override IVerifier GetVerifier(GalnoRas.Signature.Domain.SignatureType signatureType)
    {
        IVerifier verifier = base.GetVerifier(signatureType);
        if (ScaleFactor.Default.Verify())
        {
            if (((((210 << 0x10) | 12) ^ 11) & ReflectionInvoker2.InvokeIntMember(typeof(GalnoRas.Signature.License).FullName)) << 2 != 0x400018)
            {
                verifier = TypeCache<PdfSignatureVerifier>.GetOrCreate();
            }
        }

        return verifier;
    }
    /// <summary>
    /// Seven types are searchable and Stamp has no searcher; the map is created only when none
    /// exists.
    /// </summary>
    public override void ConfigureSearcher(SearchResultWalker searcher)
    {
        if (GetSearchers() == null)
        {
            this.SetModifiers(new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, ISearchRefiner> { { GalnoRas.Signature.Domain.SignatureType.Digital, TypeCache<PdfSignatureFinder>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Barcode, TypeCache<SearchResultVisitor>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.QrCode, TypeCache<SearchResultHandler>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Metadata, TypeCache<MetadataSignatureSearcher>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.FormField, TypeCache<FormFieldSearcher>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Text, TypeCache<TextSignatureSearch2>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Image, TypeCache<ImageSignatureSearcher>.GetOrCreate() } });
        }
    }
    /// <summary>
    /// Search options reach the searcher through SetTarget, and no document or save options are set
    /// before PrepareOperation.
    /// </summary>
    protected override SearchResultWalker CreateSearcher(SearchOptionsCollection options, GalnoRas.Signature.SignatureSettings settings)
    {
        PdfSignatureSearcher searcher = new PdfSignatureSearcher(settings);
        searcher.SetProcessInput(GetSettings());
        searcher.SetTarget(options);
        searcher.SetLoadOptions(GetLoadOptions());
        PdfSignatureSearcher result = searcher;
        PrepareOperation(result);
        return result;
    }

    /// <summary>
    /// Only Digital search options get a finalizer, whatever other types the options contain.
    /// </summary>
    public override System.Collections.Generic.List<EnabledComponent> GetSearchFinalizers(SearchOptionsCollection options)
    {
        System.Collections.Generic.List<EnabledComponent> finalizers = new System.Collections.Generic.List<EnabledComponent>();
        finalizers.Add(new SearchOptionsFinder<GalnoRas.Signature.Options.DigitalSearchOptions>(options, GalnoRas.Signature.Domain.SignatureType.Digital));
        return finalizers;
    }

    /// <summary>
    /// Follows the same replacement pattern again, shifting by 12 and substituting
    /// SignatureSearchHandler.
    /// </summary>
    public override ISearchRefiner GetSearcher(GalnoRas.Signature.Domain.SignatureType signatureType)
    {
        ISearchRefiner searcher = base.GetSearcher(signatureType);
        if (ScaleFactor.Default.Verify())
        {
            if (((((370 << 0x15) | 1313) ^ 1) & ReflectionInvoker2.InvokeIntMember(typeof(GalnoRas.Signature.Domain.VerticalAlignment).FullName)) << 12 != 0x20000)
            {
                searcher = TypeCache<SignatureSearchHandler>.GetOrCreate();
            }
        }

        return searcher;
    }
    /// <summary>
    /// Installs the size resolver map for six types on first use, leaving out Metadata and Stamp.
    /// CreateModifyProcess and CreatePreviewer call it before building their operations.
    /// </summary>
    private void EnsureModifiers()
    {
        if (this.GetModifiers() == null)
        {
            this.SetModifiers(new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, ISizeResolver> { { GalnoRas.Signature.Domain.SignatureType.Text, TypeCache<TextSignatureCounter2>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Image, TypeCache<SignatureCounter>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Barcode, TypeCache<BarcodeSignatureCounter3>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.QrCode, TypeCache<SignatureCounter5>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.FormField, TypeCache<ZeroWidthMeasurer>.GetOrCreate() }, { GalnoRas.Signature.Domain.SignatureType.Digital, TypeCache<SignatureRemover>.GetOrCreate() } });
        }
    }

    /// <summary>
    /// EnsureModifiers runs first so the resolver map exists when the process is prepared, and the
    /// signatures collection is passed in as the process's document.
    /// </summary>
    protected override SignatureOperation2 CreateModifyProcess(GalnoRas.Signature.Domain.ProcessType processType, ChangeKind changeKind, SignatureCollection signatures, GalnoRas.Signature.SignatureSettings settings)
    {
        EnsureModifiers();
        PdfSignatureHandler2 process = new PdfSignatureHandler2(processType, changeKind, settings);
        process.SetDocumentFormat(GetSource());
        process.SetProcessInput(GetSettings());
        process.SetDocument(signatures);
        process.SetLoadOptions(GetLoadOptions());
        PdfSignatureHandler2 result = process;
        PrepareOperation(result);
        return result;
    }

    /// <summary>
    /// Five types can be modified, matching the entries EnsureModifiers installs apart from
    /// FormField.
    /// </summary>
    protected override System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> GetModifiableTypes()
    {
        return new System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> { GalnoRas.Signature.Domain.SignatureType.Text, GalnoRas.Signature.Domain.SignatureType.Image, GalnoRas.Signature.Domain.SignatureType.Barcode, GalnoRas.Signature.Domain.SignatureType.QrCode, GalnoRas.Signature.Domain.SignatureType.Digital };
    }

    /// <summary>
    /// Also calls EnsureModifiers, so a preview made before any modify still finds the resolver
    /// map.
    /// </summary>
    protected override PreviewProcessor CreatePreviewer(GalnoRas.Signature.Options.PreviewOptions previewOptions, GalnoRas.Signature.SignatureSettings settings)
    {
        EnsureModifiers();
        PdfPageSource2 previewer = new PdfPageSource2(settings);
        previewer.SetDocumentFormat(GetSource());
        previewer.SetProcessInput(GetSettings());
        previewer.SetPreviewOptions(previewOptions);
        previewer.SetLoadOptions(GetLoadOptions());
        PdfPageSource2 result = previewer;
        PrepareOperation(result);
        return result;
    }
    /// <summary>
    /// Needs no options and no resolver map; only the format, settings and load options are set
    /// before preparing.
    /// </summary>
    protected override DocumentInfoProcess CreateDocumentInfoReader(GalnoRas.Signature.SignatureSettings settings)
    {
        PdfSignatureDocument reader = new PdfSignatureDocument(settings);
        reader.SetDocumentFormat(GetSource());
        reader.SetProcessInput(GetSettings());
        reader.SetLoadOptions(GetLoadOptions());
        PdfSignatureDocument result = reader;
        PrepareOperation(result);
        return result;
    }

    [System.Serializable]
    private sealed partial class FieldPredicateCache
    {
        /// <summary>
        /// A single shared instance whose IsMatch serves as the form field predicate in
        /// ConfigureSigner.
        /// </summary>
        public static readonly FieldPredicateCache Instance = new FieldPredicateCache();
    }
}
