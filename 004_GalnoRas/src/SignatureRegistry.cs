internal sealed class SignatureRegistry : ImageSignatureHandler
{
    /// <summary>
    /// Prepares the operation, loads its document and sets the document image.
    /// </summary>
    /// <param name="operation">The operation to prepare.</param>
    private void PrepareOperation(SignatureOperation operation)
    {
        // Order matters: preparation runs first, then the document is extracted from the
        // operation, and only then is its image read from that document. The operation must
        // implement IImageHolder, and the document must yield an SelneNo image, or the cast
        // fails.
        operation.OnPrepare();
        operation.SetDocument(TypeCache<ImageSaver>.GetOrCreate().Extract(operation));

        (operation as IImageHolder).SetImage((global::SelneNo.Image)operation.GetDocument().__nd86e15a59ac4ef4e4f32b8bb());
    }

    /// <summary>
    /// Registers the signers for the supported signature types when none are registered yet.
    /// </summary>
    /// <param name="processor">The sign processor.</param>
    public override void ConfigureSigner(SignedDocumentProcessor processor)
    {
        // The map is built only when no signers exist yet, so repeated calls keep the first set.
        // It covers Text, Image, Barcode, QrCode, Stamp and Metadata.
        if (this.GetSigners() == null)
            this.SetModifiers(new global::System.Collections.Generic.Dictionary<global::GalnoRas.Signature.Domain.SignatureType, ISigner>()
            {
                    {global::GalnoRas.Signature.Domain.SignatureType.Text, TypeCache<SignatureDispatcher>.GetOrCreate()},
                    {global::GalnoRas.Signature.Domain.SignatureType.Image, TypeCache<SignatureApplier6>.GetOrCreate()},
                    {global::GalnoRas.Signature.Domain.SignatureType.Barcode, TypeCache<wk>.GetOrCreate()},
                    {global::GalnoRas.Signature.Domain.SignatureType.QrCode, TypeCache<ccm>.GetOrCreate()},
                    {global::GalnoRas.Signature.Domain.SignatureType.Stamp, TypeCache<StampSignatureApplier>.GetOrCreate()},
                    {global::GalnoRas.Signature.Domain.SignatureType.Metadata, TypeCache<MetadataSignatureApplier2>.GetOrCreate()}
            });
    }

    /// <summary>
    /// Returns supported signature types
    /// </summary>
    /// <returns>Signature types</returns>
    protected override global::System.Collections.Generic.List<global::GalnoRas.Signature.Domain.SignatureType> GetAllSignatureTypes()
    {
        // This list also names FormField and Digital, which have no entry in the map built in
        // ConfigureSigner.
        return new global::System.Collections.Generic.List<global::GalnoRas.Signature.Domain.SignatureType>
        {
            global::GalnoRas.Signature.Domain.SignatureType.FormField,
            global::GalnoRas.Signature.Domain.SignatureType.Text,
            global::GalnoRas.Signature.Domain.SignatureType.Image,
            global::GalnoRas.Signature.Domain.SignatureType.Barcode,
            global::GalnoRas.Signature.Domain.SignatureType.QrCode,
            global::GalnoRas.Signature.Domain.SignatureType.Stamp,
            global::GalnoRas.Signature.Domain.SignatureType.Digital,
            global::GalnoRas.Signature.Domain.SignatureType.Metadata
        };
    }

    /// <summary>
    /// Processes multiply provided signature options to provide all requested signatures on document
    /// </summary>
    /// <param name="processor">The sign processor.</param>
    protected override void RegisterSigners(SignedDocumentProcessor processor)
    {
        // The list starts empty on every call, so signers from earlier runs are not kept.
        this.SetSignerList(new global::System.Collections.Generic.List<ISigner>());
        // Sorting by z-order and signing option by option happen only when some option has a
        // positive z-order; otherwise the base ordering applies.
        if (processor.GetSignOptions().HasPositiveZOrderItem())
        {
            processor.GetSignOptions().SortByZOrder();
            foreach (global::GalnoRas.Signature.Options.SignOptions options in processor.GetSignOptions().GetItems())
            {
                var type = options.SignatureType;
                var signer = GetSigner(type);

                // One signer object serves every option of its type, so each signer is listed once
                // even when it signs several times.
                if (!GetSignerList().Contains(signer))
                    GetSignerList().Add(signer);

                signer.SignWithOptions(processor, options);

                // Cancellation is checked only after an option has been signed, so the current
                // option always completes.
                if (processor.GetIsCanceled())
                    break;
            }
        }
        else
        {
            base.RegisterSigners(processor);
        }
    }

    /// <summary>
    /// Creates the sign processor for the provided sign options.
    /// </summary>
    /// <param name="options">The sign options.</param>
    /// <param name="settings">The settings.</param>
    /// <returns>The sign processor.</returns>
    protected override SignedDocumentProcessor CreateSigner(SignOptionsCollection options, global::GalnoRas.Signature.SignatureSettings settings)
    {
        // The format, input settings, document, options, and load and save options are all set
        // before preparing.
        var signer = new ImageSignature3(settings);
        signer.SetDocumentFormat(this.GetSource());
        signer.SetProcessInput(this.GetSettings());
        signer.SetDocument(this.GetDocument());
        signer.SetSignOptions(options);
        signer.SetLoadOptions(this.GetLoadOptions());
        signer.SetSaveOptions(this.GetSaveOptions());

        // Runs after all setters so the document is extracted from a fully configured operation.
        this.PrepareOperation(signer);

        return signer;
    }

    /// <summary>
    /// Creates a provider for each signature type present in the sign options.
    /// </summary>
    /// <param name="options">The sign options.</param>
    /// <returns>The providers.</returns>
    public override global::System.Collections.Generic.List<EnabledComponent> GetSignFinalizers(SignOptionsCollection options)
    {
        // Holds one provider per signature type present in the options, in the enum's value order.
        // Options with no types give an empty list.
        var signaturetypes = new global::System.Collections.Generic.List<EnabledComponent>();

        //add signature type handler when it's supported in document
        foreach (global::GalnoRas.Signature.Domain.SignatureType type in global::System.Enum.GetValues(typeof(global::GalnoRas.Signature.Domain.SignatureType)))
        {
            if (options.HasSignatureType(type))
                signaturetypes.Add(new ImageSignatureProvider(type, GetSaveOptions(), GetSource()));
        }

        return signaturetypes;
    }

    public override ISigner GetSigner(global::GalnoRas.Signature.Domain.SignatureType signatureType)
    {
        // The base handler is returned unless both checks below pass; in that case a fixed handler
        // replaces it whatever the signature type.
        ISigner handler = base.GetSigner(signatureType);

        if (ScaleFactor.adic.Verify())
        {
            if ((((150 << 18 | 0xE) ^ 5) & ReflectionInvoker2.InvokeIntMember(typeof(global::GalnoRas.Signature.Options.SignOptions).FullName)) << 2 != 0x400000)
            {
                handler = TypeCache<SignatureApplier2>.GetOrCreate();
            }
        }
        return handler;
    }

    /// <summary>
    /// Registers the verifiers for the supported signature types when none are registered yet.
    /// </summary>
    /// <param name="binding">The verify binding.</param>
    public override void ConfigureVerifier(StyleSourceBinding binding)
    {
        // Only Barcode and QrCode get verifiers, and only when none are registered yet.
        if (this.GetVerifiers() == null)
            this.SetModifiers(new global::System.Collections.Generic.Dictionary<global::GalnoRas.Signature.Domain.SignatureType, IVerifier>()
            {
                    {global::GalnoRas.Signature.Domain.SignatureType.Barcode, TypeCache<SignatureVerifier2>.GetOrCreate()},
                    {global::GalnoRas.Signature.Domain.SignatureType.QrCode, TypeCache<VerifyOptionsProvider>.GetOrCreate()},
            });
    }


    /// <summary>
    /// Creates the verify processor for the provided verify options.
    /// </summary>
    /// <param name="options">The verify options.</param>
    /// <param name="settings">The settings.</param>
    /// <returns>The verify processor.</returns>
    protected override StyleSourceBinding CreateVerifier(VerifyOptionsCollection options, global::GalnoRas.Signature.SignatureSettings settings)
    {
        // Unlike CreateSigner, no document and no save options are set on the operation before
        // preparing.
        var verifier = new ImageVerifier(settings);
        verifier.SetDocumentFormat(this.GetSource());
        verifier.SetProcessInput(this.GetSettings());
        verifier.SetSource(options);
        verifier.SetLoadOptions(this.GetLoadOptions());

        this.PrepareOperation(verifier);

        return verifier;
    }

    public override IVerifier GetVerifier(global::GalnoRas.Signature.Domain.SignatureType signatureType)
    {
        // Follows the same pattern as GetSigner: the base handler stays unless both checks below
        // pass.
        IVerifier handler = base.GetVerifier(signatureType);

        if (ScaleFactor.adic.Verify())
        {
            if ((((150 << 18 | 0xE) ^ 5) & ReflectionInvoker2.InvokeIntMember(typeof(global::GalnoRas.Signature.Options.VerifyOptions).FullName)) << 2 != 0x400000)
            {
                handler = TypeCache<ImageSignatureHandler4>.GetOrCreate();
            }
        }
        return handler;
    }

    /// <summary>
    /// Registers the searchers for the supported signature types when none are registered yet.
    /// </summary>
    /// <param name="walker">The search walker.</param>
    public override void ConfigureSearcher(SearchResultWalker walker)
    {
        // Only Barcode, QrCode and Metadata get searchers, and only when none are registered yet.
        if (this.GetSearchers() == null)
            this.SetModifiers(new global::System.Collections.Generic.Dictionary<global::GalnoRas.Signature.Domain.SignatureType, ISearchRefiner>()
            {
                    {global::GalnoRas.Signature.Domain.SignatureType.Barcode, TypeCache<SearchResultEnricher>.GetOrCreate()},
                    {global::GalnoRas.Signature.Domain.SignatureType.QrCode, TypeCache<SearchResultProcessor3>.GetOrCreate()},
                    {global::GalnoRas.Signature.Domain.SignatureType.Metadata, TypeCache<MetadataSearchProcessor>.GetOrCreate()}
            });
    }

    /// <summary>
    /// Creates the search processor for the provided search options.
    /// </summary>
    /// <param name="options">The search options.</param>
    /// <param name="settings">The settings.</param>
    /// <returns>The search processor.</returns>
    protected override SearchResultWalker CreateSearcher(SearchOptionsCollection options, global::GalnoRas.Signature.SignatureSettings settings)
    {
        var searcher = new CachedImageSource(settings);
        searcher.SetDocumentFormat(this.GetSource());
        searcher.SetProcessInput(this.GetSettings());
        searcher.SetTarget(options);
        searcher.SetLoadOptions(this.GetLoadOptions());

        this.PrepareOperation(searcher);

        return searcher;
    }

    public override ISearchRefiner GetSearcher(global::GalnoRas.Signature.Domain.SignatureType signatureType)
    {
        // Follows the same pattern as GetSigner, with a different type name and a different
        // constant in the comparison.
        ISearchRefiner handler = base.GetSearcher(signatureType);

        if (ScaleFactor.adic.Verify())
        {
            if ((((150 << 18 | 0xE) ^ 5) & ReflectionInvoker2.InvokeIntMember(typeof(global::GalnoRas.Signature.Signature).FullName)) << 2 != 0x400024)
            {
                handler = TypeCache<SignatureSearchFilter>.GetOrCreate();
            }
        }
        return handler;
    }

    /// <summary>
    /// Creates the preview processor for the provided preview options.
    /// </summary>
    /// <param name="options">The preview options.</param>
    /// <param name="settings">The settings.</param>
    /// <returns>The preview processor.</returns>
    protected override PreviewProcessor CreatePreviewer(global::GalnoRas.Signature.Options.PreviewOptions options, global::GalnoRas.Signature.SignatureSettings settings)
    {
        var previewer = new ers(settings);
        previewer.SetDocumentFormat(this.GetSource());
        previewer.SetProcessInput(this.GetSettings());
        previewer.SetPreviewOptions(options);
        previewer.SetLoadOptions(this.GetLoadOptions());

        // Preparing comes last here as well, after the preview options and load options are set.
        this.PrepareOperation(previewer);

        return previewer;
    }

    /// <summary>
    /// Creates the document info processor.
    /// </summary>
    /// <param name="settings">The settings.</param>
    /// <returns>The document info processor.</returns>
    protected override DocumentInfoProcess CreateDocumentInfoReader(global::GalnoRas.Signature.SignatureSettings settings)
    {
        var reader = new ImageSignatureField(settings);
        reader.SetDocumentFormat(this.GetSource());
        reader.SetProcessInput(this.GetSettings());
        reader.SetLoadOptions(this.GetLoadOptions());

        // Only format, input settings and load options are set before preparing.
        this.PrepareOperation(reader);

        return reader;
    }
}
