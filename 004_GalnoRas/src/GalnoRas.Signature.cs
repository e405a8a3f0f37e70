/// <summary>
/// Sets up the sign, verify, search, modify, preview and document-info operations for a document
/// loaded as a ZenbeMex.Document. Each Create method builds an operation from the handler's source
/// format, settings and load options, then loads the document and stores the loaded
/// ZenbeMex.Document on the operation before returning it. All but CreateSigner delegate that load
/// to PrepareOperation. The Configure methods and EnsureModifiers fill per-signature-type maps of
/// TypeCache instances only when none is present yet. The Get methods can swap the base class's
/// component for a different one depending on a check.
/// </summary>
internal sealed class SignatureOptionsHandler : SignatureHandlerBase2 {
    /// <summary>
    /// Copied onto the render context's Enabled property in CreateSigner.
    /// </summary>
    private readonly bool enabled;
    /// <summary>
    /// The order matters. OnPrepare runs before loading, and the ZenbeMex Document can only be
    /// read once Load has stored its result.
    /// </summary>
    private void PrepareOperation(SignatureOperation operation) {
        operation.OnPrepare();
        // The load result must be stored before the next line reads its content. The content is
        // cast directly, so anything other than an ZenbeMex Document throws
        // InvalidCastException.
        operation.SetDocument(TypeCache<PreprocessHandler>.GetOrCreate().Load(operation));
        (operation as ISignatureHandler).Document = (ZenbeMex.Document)operation.GetDocument().GetContent();
    }
    /// <summary>
    /// Stores the map only when GetSigners returns null, so a map set earlier is kept. It covers
    /// seven signature types, each paired with an instance from TypeCache.
    /// </summary>
    public override void ConfigureSigner(SignedDocumentProcessor processor) {
        if (GetSigners() == null) {
            this.SetModifiers(new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, ISigner>() {
                {
                    GalnoRas.Signature.Domain.SignatureType.Text,
                    TypeCache<SignatureProcessor2>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Image,
                    TypeCache<ImageSignatureProcessor>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Barcode,
                    TypeCache<BarcodeSignatureRenderer>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.QrCode,
                    TypeCache<WordQrCodeSigner>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Digital,
                    TypeCache<WordDigitalSigner>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Stamp,
                    TypeCache<StampSignatureProcessor>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Metadata,
                    TypeCache<MetadataSignatureProcessor>.GetOrCreate()
                }

            });
        }
    }
    /// <summary>
    /// Adds one WordSignatureSaveHandler for each signature type found in the options, in the order
    /// System.Enum.GetValues returns the enum values.
    /// </summary>
    public override System.Collections.Generic.List<EnabledComponent> GetSignFinalizers(SignOptionsCollection options) {
        System.Collections.Generic.List<EnabledComponent> finalizers = new System.Collections.Generic.List<EnabledComponent>();

        foreach (GalnoRas.Signature.Domain.SignatureType type in System.Enum.GetValues(typeof(GalnoRas.Signature.Domain.SignatureType)))
        {
            if (options.HasSignatureType(type))
            {
                finalizers.Add(new WordSignatureSaveHandler(type, GetLoadOptions(), GetSaveOptions()));
            }
        }

        // A password-protected Odt source reports this error code after the list is built, and if
        // ReportError returns, the list is still returned.
        if (!string.IsNullOrEmpty(GetLoadOptions().Password) && GetLoadOptions().GetDocumentFormat() == DocumentFormat2.Odt)
        {
            this.ReportError("GALNORAS.SIGNATURE.HANDLER.UNSUPPORRTED.WORDSDIGITALODT");
        }

        return finalizers;
    }
    /// <summary>
    /// Unlike the other Create methods, this one does not use PrepareOperation. Digital sign
    /// options can add image options between OnPrepare and loading, and the load goes through the
    /// operation's content handler.
    /// </summary>
    protected override SignedDocumentProcessor CreateSigner(SignOptionsCollection options, GalnoRas.Signature.SignatureSettings settings) {
        DocumentRenderContext operation = new DocumentRenderContext(settings);
        operation.SetDocumentFormat(GetSource());
        operation.SetProcessInput(GetSettings());
        operation.SetDocument(GetDocument());
        operation.SetSignOptions(options);
        operation.SetLoadOptions(GetLoadOptions());
        operation.SetSaveOptions(GetSaveOptions());
        // The load result and Document are reset to null before OnPrepare and are filled again
        // only by the load at the end of this method.
        operation.SetDocument((LoadResult)null);
        operation.Document = null;
        operation.Enabled = enabled;
        operation.OnPrepare();

        // Each digital option that carries image source data but is not an appearance gets an
        // ImageSignOptions built from it and appended to the same options collection. Count is
        // re-read on each pass of the loop.
        if (operation.GetSignOptions().HasFlaggedDigitalSignature()) {
            for (int i = 0; i < operation.GetSignOptions().GetDigitalSignatures().Count; i++)
            {
                GalnoRas.Signature.Options.DigitalSignOptions digitalSignOptions = operation.GetSignOptions().GetDigitalSignatures()[i] as GalnoRas.Signature.Options.DigitalSignOptions;
                if (digitalSignOptions != null)
                {
                    if (digitalSignOptions.HasImageSourceData() && !digitalSignOptions.IsDigitalSignatureAppearance())
                    {
                        GalnoRas.Signature.Options.ImageSignOptions imageSignOptions = SignatureOptionsMapper.CreateImageSignOptions(digitalSignOptions);
                        operation.GetSignOptions().AddItem(imageSignOptions);
                    }
                }
            }
        }

        operation.SetDocument(operation.GetContentHandler().Load(operation));
        // The content is cast directly, so content that is not a ZenbeMex.Document throws
        // InvalidCastException here.
        operation.Document = (ZenbeMex.Document)operation.GetDocument().GetContent();
        return operation;
    }
    /// <summary>
    /// Starts from the base class's signer. Only when ScaleFactor.Instance.Verify returns true, an
    /// integer that ReflectionInvoker2 returns for the SignOptions type name is masked with a fixed
    /// constant and shifted left by two. If that result differs from the expected value, the
    /// EvaluationSigner from TypeCache is returned instead.
    /// </summary>
    public override ISigner GetSigner(GalnoRas.Signature.Domain.SignatureType type) {
        ISigner signer = base.GetSigner(type);

        if (ScaleFactor.Instance.Verify())
        {
            var optionsCode = ReflectionInvoker2.InvokeIntMember(typeof(GalnoRas.Signature.Options.SignOptions).FullName);

            var hashCode = ((150 << 18) | 14) ^ 5;
            if ((hashCode & optionsCode) << 2 != 4194304) {
               signer = TypeCache<EvaluationSigner>.GetOrCreate();
            }
        }
        return signer;
    }
    /// <summary>
    /// Stores the map only when GetVerifiers returns null. It covers five signature types, and
    /// FormField uses the same verifier type as QrCode.
    /// </summary>
    public override void ConfigureVerifier(StyleSourceBinding verifier) {
        if (GetVerifiers() == null) {
            this.SetModifiers(new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, IVerifier>() {
                {
                    GalnoRas.Signature.Domain.SignatureType.Text,
                    TypeCache<TextSignatureVerifier5>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Barcode,
                    TypeCache<BarcodeVerifier>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.QrCode,
                    TypeCache<QrCodeVerifier2>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.FormField,
                    TypeCache<QrCodeVerifier2>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Digital,
                    TypeCache<DigitalSignatureVerifier>.GetOrCreate()
                }

            });
        }
    }
    /// <summary>
    /// The verify options go in through SetSource, and PrepareOperation then loads the document and
    /// sets its content.
    /// </summary>
    protected override StyleSourceBinding CreateVerifier(VerifyOptionsCollection options, GalnoRas.Signature.SignatureSettings settings) {
        WordVerifyOperation operation = new WordVerifyOperation(settings);
        operation.SetDocumentFormat(GetSource());
        operation.SetProcessInput(GetSettings());
        operation.SetSource(options);
        operation.SetLoadOptions(GetLoadOptions());
        PrepareOperation(operation);
        return operation;
    }
    /// <summary>
    /// Adds a single validator, tied to DigitalVerifyOptions and the Digital type.
    /// </summary>
    public override System.Collections.Generic.List<EnabledComponent> GetVerifyFinalizers(VerifyOptionsCollection options) {
        System.Collections.Generic.List<EnabledComponent> finalizers = new System.Collections.Generic.List<EnabledComponent>();
        finalizers.Add(new OptionsTypeValidator<GalnoRas.Signature.Options.DigitalVerifyOptions>(options, GalnoRas.Signature.Domain.SignatureType.Digital));
        return finalizers;
    }
    /// <summary>
    /// Uses the same check as GetSigner, keyed by the VerifyOptions type name, and falls back to
    /// SignatureVerifier10 when the masked value does not match.
    /// </summary>
    public override IVerifier GetVerifier(GalnoRas.Signature.Domain.SignatureType type) {
        IVerifier verifier = base.GetVerifier(type);

        if (ScaleFactor.Instance.Verify())
        {
            var optionsCode = ReflectionInvoker2.InvokeIntMember(typeof(GalnoRas.Signature.Options.VerifyOptions).FullName);

            var hashCode = ((150 << 18) | 14) ^ 5;
            if ((hashCode & optionsCode) << 2 != 4194304) {
               verifier = TypeCache<SignatureVerifier10>.GetOrCreate();
            }
        }
        return verifier;
    }
    /// <summary>
    /// Stores the map only when GetSearchers returns null. It covers six signature types, each
    /// paired with an instance from TypeCache.
    /// </summary>
    public override void ConfigureSearcher(SearchResultWalker searcher) {
        if (GetSearchers() == null) {
            this.SetModifiers(new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, ISearchRefiner>() {
                {
                    GalnoRas.Signature.Domain.SignatureType.Digital,
                    TypeCache<DigitalSignatureSearcher3>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Barcode,
                    TypeCache<BarcodeSignatureSearcher>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.QrCode,
                    TypeCache<QrCodeSignatureSearcher>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Metadata,
                    TypeCache<SearchResultCollector>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Text,
                    TypeCache<TextSignatureSearch>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Image,
                    TypeCache<ImageSignatureSearcher>.GetOrCreate()
                }

            });
        }
    }
    /// <summary>
    /// The search options go in through SetTarget before PrepareOperation loads the document.
    /// </summary>
    protected override SearchResultWalker CreateSearcher(SearchOptionsCollection options, GalnoRas.Signature.SignatureSettings settings) {
        ISearchContext operation = new ISearchContext(settings);
        operation.SetDocumentFormat(GetSource());
        operation.SetProcessInput(GetSettings());
        operation.SetTarget(options);
        operation.SetLoadOptions(GetLoadOptions());
        PrepareOperation(operation);
        return operation;
    }
    /// <summary>
    /// Adds a single finalizer, tied to DigitalSearchOptions and the Digital type.
    /// </summary>
    public override System.Collections.Generic.List<EnabledComponent> GetSearchFinalizers(SearchOptionsCollection options) {
        System.Collections.Generic.List<EnabledComponent> finalizers = new System.Collections.Generic.List<EnabledComponent>();
        finalizers.Add(new SearchOptionsFinder<GalnoRas.Signature.Options.DigitalSearchOptions>(options, GalnoRas.Signature.Domain.SignatureType.Digital));
        return finalizers;
    }
    /// <summary>
    /// Uses the same kind of check as GetSigner, keyed by the SearchOptions type name and compared
    /// against its own fixed value, and falls back to SearchResultBuilder on mismatch.
    /// </summary>
    public override ISearchRefiner GetSearcher(GalnoRas.Signature.Domain.SignatureType type) {
        ISearchRefiner searcher = base.GetSearcher(type);

        if (ScaleFactor.Instance.Verify())
        {
            var optionsCode = ReflectionInvoker2.InvokeIntMember(typeof(GalnoRas.Signature.Options.SearchOptions).FullName);

            var hashCode = ((150 << 18) | 14) ^ 5;
            if ((hashCode & optionsCode) << 2 != 4194340) {
               searcher = TypeCache<SearchResultBuilder>.GetOrCreate();
            }
        }
        return searcher;
    }
    /// <summary>
    /// Stores the map only when GetModifiers returns null. It covers the same five types that
    /// GetModifiableTypes lists.
    /// </summary>
    private void EnsureModifiers() {
        if (GetModifiers() == null) {
            this.SetModifiers(new System.Collections.Generic.Dictionary<GalnoRas.Signature.Domain.SignatureType, ISizeResolver>() {
                {
                    GalnoRas.Signature.Domain.SignatureType.Text,
                    TypeCache<TextSignatureCounter>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Image,
                    TypeCache<SignatureCounter2>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Barcode,
                    TypeCache<BarcodeSignatureHandler2>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.QrCode,
                    TypeCache<QrSignatureWriter>.GetOrCreate()
                },
                {
                    GalnoRas.Signature.Domain.SignatureType.Digital,
                    TypeCache<DocumentItemCounter>.GetOrCreate()
                }

            });
        }
    }
    /// <summary>
    /// EnsureModifiers runs first so the modifier map is present before the operation is built. The
    /// signatures to change go in through SetDocument.
    /// </summary>
    protected override SignatureOperation2 CreateModifyProcess(GalnoRas.Signature.Domain.ProcessType processType, ChangeKind changeKind, SignatureCollection signatures, GalnoRas.Signature.SignatureSettings settings) {
        EnsureModifiers();
        SignatureDocumentHandler2 operation = new SignatureDocumentHandler2(processType, changeKind, settings);
        operation.SetDocumentFormat(GetSource());
        operation.SetProcessInput(GetSettings());
        operation.SetDocument(signatures);
        operation.SetLoadOptions(GetLoadOptions());
        PrepareOperation(operation);
        return operation;
    }
    /// <summary>
    /// Returns a new list on each call, so callers can change it without affecting later calls.
    /// </summary>
    protected override System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType> GetModifiableTypes() {
        return new System.Collections.Generic.List<GalnoRas.Signature.Domain.SignatureType>() {
            GalnoRas.Signature.Domain.SignatureType.Text,
            GalnoRas.Signature.Domain.SignatureType.Image,
            GalnoRas.Signature.Domain.SignatureType.Barcode,
            GalnoRas.Signature.Domain.SignatureType.QrCode,
            GalnoRas.Signature.Domain.SignatureType.Digital
        };
    }
    /// <summary>
    /// Like the modify process, the previewer first makes sure the modifier map exists.
    /// </summary>
    protected override PreviewProcessor CreatePreviewer(GalnoRas.Signature.Options.PreviewOptions options, GalnoRas.Signature.SignatureSettings settings) {
        EnsureModifiers();
        WordsSignatureContext operation = new WordsSignatureContext(settings);
        operation.SetDocumentFormat(GetSource());
        operation.SetProcessInput(GetSettings());
        operation.SetPreviewOptions(options);
        operation.SetLoadOptions(GetLoadOptions());
        PrepareOperation(operation);
        return operation;
    }
    /// <summary>
    /// Document info needs only the format, settings and load options before PrepareOperation loads
    /// the document.
    /// </summary>
    protected override DocumentInfoProcess CreateDocumentInfoReader(GalnoRas.Signature.SignatureSettings settings) {
        SignatureWordsHandler operation = new SignatureWordsHandler(settings);
        operation.SetDocumentFormat(GetSource());
        operation.SetProcessInput(GetSettings());
        operation.SetLoadOptions(GetLoadOptions());
        PrepareOperation(operation);
        return operation;
    }
}
/// <summary>
/// Narrows what the base visitor sees. Text is passed on only when its font size is nonzero and its
/// fill or outline colour is at least partly opaque, and shapes only when they are not empty.
/// Bounds come from the border bounds widened by the line width.
/// </summary>
internal sealed class PageRenderFilter : BoundsCalculator2 {
    public override void Visit(StyledText text) {
        // For example, text at size 12 with a fill alpha of 0 and an outline alpha of 255 is still
        // visited, while text with both alphas at 0 is skipped.
        if (text.GetFont().GetSize() != 0f && (text.GetFillColor().GetAlpha() != 0 || text.GetOutlineColor().GetAlpha() != 0)) {
            base.Visit(text);
        }
    }

    protected override System.Drawing.RectangleF ComputeBounds(PathBuilder path, float lineWidth) {
        return BoundsCalculator.GetBorderBounds(path, lineWidth);
    }

    /// <summary>
    /// Empty shapes never reach the base visitor.
    /// </summary>
    public override void Visit(AnnotationShape shape) {
        if (!shape.IsEmpty()) {
            base.Visit(shape);
        }
    }
}
