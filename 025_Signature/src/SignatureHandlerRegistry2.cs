/*
 * Sets up signing, verification and search for word-processing formats, and builds the per-call
 * document objects they run on. The constructor fills this instance's format filter and its
 * signer, verifier and searcher maps, each keyed by type. The static initializer maps each base
 * options type to its Words option types. The Get...Tasks methods return validation tasks for an
 * options collection. The Create...Document methods assemble a session from the handler's context,
 * reporter and load options and load the document into it; signing loads it only when the options
 * need it.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

/// <summary>
/// Words file type handler
/// </summary>
sealed class SignatureHandlerRegistry2<TFile> : SignatureHandlerBase<TFile>
    where TFile : class
{
    /// <summary>
    /// Passed to the signing session's IsDraft flag in CreateSignDocument.
    /// </summary>
    private readonly bool saveRootContainer;
    /// <summary>
    /// Static fields of a generic type exist once per constructed type, so each TFile gets its own
    /// map.
    /// </summary>
    private static Dictionary<Type, Type[]> handlerTypeMap;

    public SignatureHandlerRegistry2(FileFormat fileFormat, SignatureDocument document, OutputStreamContext resultFactory, LoadOptions loadOptions, SaveOptions saveOptions, bool saveRootContainer)
        : base(fileFormat, document, resultFactory, loadOptions, saveOptions)
    {
        this.saveRootContainer = saveRootContainer;

        // sign types mapping
        this.SetValidator(new SignatureFilter(new FileFormat[] {
            FileFormat.Doc,
            FileFormat.Docm,
            FileFormat.Docx,
            FileFormat.Dot,
            FileFormat.Dotm,
            FileFormat.Dotx,
            FileFormat.Rtf,
            FileFormat.Txt,
            FileFormat.Odt,
            FileFormat.Ott,
            FileFormat.Htm,
            FileFormat.Html
            }));

        // Attaches Txt, Ott, Htm and Html to the Digital type in the filter's per-type format
        // list.
        GetValidator().GetSignaturesByType().Add(
            SignatureType.Digital,
            new List<FileFormat>
            {
                FileFormat.Txt,
                FileFormat.Ott,
                FileFormat.Htm,
                FileFormat.Html
            });

        // One signer per signature type, with no entry for Unknown. The verifier map below has no
        // Image or Stamp entry, and the searcher map has only Digital, Barcode and QRCode.
        this.SetSigners(new Dictionary<SignatureType, ISignHandler>());
        GetSigners().Add(SignatureType.Text, SingletonBase<WordsSignTextDispatcher>.Instance());
        GetSigners().Add(SignatureType.Image, SingletonBase<WordsImageSigner>.Instance());
        GetSigners().Add(SignatureType.Barcode, SingletonBase<WordsBarcodeSigner>.Instance());
        GetSigners().Add(SignatureType.QRCode, SingletonBase<WordsQRCodeSigner>.Instance());
        GetSigners().Add(SignatureType.Digital, SingletonBase<DigitalSigner>.Instance());
        GetSigners().Add(SignatureType.Stamp, SingletonBase<WordsStampSigner>.Instance());

        this.SetVerifiers(new Dictionary<VerificationType, IVerifier>());
        GetVerifiers().Add(VerificationType.Text, SingletonBase<WordsTextVerifier>.Instance());
        GetVerifiers().Add(VerificationType.Barcode, SingletonBase<WordsBarcodeVerifier>.Instance());
        GetVerifiers().Add(VerificationType.QRCode, SingletonBase<WordsQRCodeVerifier>.Instance());
        GetVerifiers().Add(VerificationType.Digital, SingletonBase<DigitalSignatureVerifier>.Instance());

        this.SetSearchers(new Dictionary<SearchType, ISearchHandler>());
        GetSearchers().Add(SearchType.Digital, SingletonBase<WordsDigitalSignatureCollector>.Instance());
        GetSearchers().Add(SearchType.Barcode, SingletonBase<WordsBarcodeSearch>.Instance());
        GetSearchers().Add(SearchType.QRCode, SingletonBase<WordsQRCodeSearcher>.Instance());
    }

    /// <summary>
    /// Runs once for each constructed TFile type, before first use.
    /// </summary>
    static SignatureHandlerRegistry2()
    {
        if (GetHandlerTypeMap() == null)
        {
            SetHandlerTypeMap(new Dictionary<Type, Type[]>());
            Type[] types = new Type[]
            {
                typeof(WordsSignTextOptions),
                typeof(WordsSignImageOptions),
                typeof(WordsSignDigitalOptions),
                typeof(WordsBarcodeSignOptions),
                typeof(WordsQRCodeSignOptions),
                typeof(WordsStampSignOptions)
            };
            // Each key is a base options type, and its value lists the Words option types that
            // belong to it.
            GetHandlerTypeMap().Add(typeof(SignOptions), types);
            types = new Type[]
            {
                typeof(WordsVerifyTextOptions),
                typeof(WordsVerifyDigitalOptions),
                typeof(WordsVerifyBarcodeOptions),
                typeof(WordsVerifyQRCodeOptions)
            };
            GetHandlerTypeMap().Add(typeof(VerifyOptions), types);
            types = new Type[]
            {
                typeof(WordsSearchDigitalOptions),
                typeof(WordsSearchBarcodeOptions),
                typeof(WordsSearchQRCodeOptions)
            };
            GetHandlerTypeMap().Add(typeof(SearchOptions), types);
        }
    }

    /// <summary>
    /// Gets tasks that check sign options
    /// </summary>
    /// <param name="options">sign options</param>
    /// <returns>list of tasks</returns>
    public override List<ComponentBase> GetSignTasks(SignatureOptionsCollection options)
    {
        // Adds one type-check task for each of the six concrete signature types, in a fixed order.
        List<ComponentBase> tasks = new List<ComponentBase>();
        tasks.Add(new SignatureTypeOperation2<WordsSignTextOptions>(options, SignatureType.Text));
        tasks.Add(new SignatureTypeOperation2<WordsSignImageOptions>(options, SignatureType.Image));
        tasks.Add(new SignatureTypeOperation2<WordsBarcodeSignOptions>(options, SignatureType.Barcode));
        tasks.Add(new SignatureTypeOperation2<WordsQRCodeSignOptions>(options, SignatureType.QRCode));
        tasks.Add(new SignatureTypeOperation2<WordsStampSignOptions>(options, SignatureType.Stamp));
        tasks.Add(new SignatureTypeOperation2<WordsSignDigitalOptions>(options, SignatureType.Digital));
        // A save-format validator is added only for signature types that have options, so an
        // options collection holding only Text options gets six type tasks plus one validator.
        foreach (SignatureType signatureType in Enum.GetValues(typeof(SignatureType)))
        {
            if (options.HasOptionsOfType(signatureType))
                tasks.Add(new WordsSaveValidator(signatureType, GetLoadOptions(), GetSaveOptions()));
        }
        // A password combined with an Odt source is reported after the tasks are built.
        if (!string.IsNullOrEmpty(GetLoadOptions().Password) && GetLoadOptions().GetSourceFormat() == FileFormat.Odt)
            this.ReportError(StringDecryptor.GetString(-2029199512), new object[0]);
        return tasks;
    }

    /// <summary>
    /// True when any non-digital option exists or a digital option has an appearance. A collection
    /// holding only digital options without appearance lets signing skip loading the document.
    /// </summary>
    private bool RequiresWordsDocument(SignatureOptionsCollection options)
    {
        return options.HasNonDigitalOptions() || options.HasDigitalAppearanceOption();
    }

    /// <summary>
    /// Creates signing session
    /// </summary>
    /// <param name="options">sign options</param>
    /// <returns>signing session</returns>
    protected override SigningContext CreateSignDocument(SignatureOptionsCollection options)
    {
        // The session is wired in order: source, reporter, result factory, options and load/save
        // options, then OnFinalizeState.
        WordsSignSession session = new WordsSignSession();
        session.SetSource(GetContext());
        session.SetHandler(this.GetReporter());
        session.SetResultFactory(GetResultFactory());
        // The image options added below go into the collection the session holds, which is set
        // here from GetWritableCopy.
        session.SetSignatureOptions(options.GetWritableCopy());
        session.SetLoadOptions(GetLoadOptions());
        session.SetSaveOptions(GetSaveOptions());
        // The document starts null and is set only when RequiresWordsDocument says it is needed.
        session.SetDocument(null);
        session.Document(null);
        session.IsDraft(this.saveRootContainer);
        session.OnFinalizeState();
        if (session.GetSignatureOptions().HasDigitalData())
        {
            // Count is re-read on each pass, and the loop indexes the digital list directly.
            for (int i = 0; i < session.GetSignatureOptions().GetDigitalOptions().Count; i++)
            {
                WordsSignDigitalOptions digitalOptions = session.GetSignatureOptions().GetDigitalOptions()[i] as WordsSignDigitalOptions;
                // Each digital option that has data but no appearance gets an image option built
                // from it by SignOptionsMapper. The cast throws InvalidCastException if the mapper
                // returns a different type.
                if (digitalOptions != null && digitalOptions.HasDigitalData() && !digitalOptions.HasDigitalAppearance())
                {
                    WordsSignImageOptions imageOptions = (WordsSignImageOptions)SignOptionsMapper.ToImageOptions(digitalOptions);
                    session.GetSignatureOptions().Add(imageOptions);
                }
            }
        }
        // Runs after the image options are added, so the check sees them too.
        if (this.RequiresWordsDocument(session.GetSignatureOptions()))
        {
            // The loaded document is stored as the untyped document and again as the typed one.
            session.SetDocument(session.GetPageCounter().LoadFromContext(session));
            session.Document((ZenbeMex.Document)session.GetDocument());
        }
        return session;
    }

    /// <summary>
    /// Creates verification document
    /// </summary>
    /// <param name="options">verify options</param>
    /// <returns>verification document</returns>
    protected override VerifyOptionsHolder CreateVerifyDocument(VerifyOptionsCollection options)
    {
        // Verification always loads the document, unlike signing.
        WordDocumentStep step = new WordDocumentStep();
        step.SetSource(GetContext());
        step.SetHandler(this.GetReporter());
        step.VerifyOptions(options);
        step.SetLoadOptions(GetLoadOptions());
        step.OnFinalizeState();
        step.SetDocument(step.GetPageCounter().LoadFromContext(step));
        step.WordsDocument((ZenbeMex.Document)step.GetDocument());
        return step;
    }

    /// <summary>
    /// Gets tasks that check verify options
    /// </summary>
    /// <param name="options">verify options</param>
    /// <returns>list of tasks</returns>
    public override List<ComponentBase> GetVerifyTasks(VerifyOptionsCollection options)
    {
        // Only digital verify options get a type-check task.
        return new List<ComponentBase>
        {
            new VerifyOptionsTypeValidator<WordsVerifyDigitalOptions>(options, SignatureType.Digital)
        };
    }

    /// <summary>
    /// Creates search document
    /// </summary>
    /// <param name="options">search options</param>
    /// <returns>search document</returns>
    protected override SearchOptionsHolder CreateSearchDocument(SearchOptionsCollection options)
    {
        // Search always loads the document through the page counter, in the same way as
        // verification.
        ImageSignatureSearch search = new ImageSignatureSearch();
        search.SetSource(GetContext());
        search.SetHandler(this.GetReporter());
        search.SearchOptions(options);
        search.SetLoadOptions(GetLoadOptions());
        search.OnFinalizeState();
        search.SetDocument(search.GetPageCounter().LoadFromContext(search));
        search.SetDocument((ZenbeMex.Document)search.GetDocument());
        return search;
    }

    /// <summary>
    /// Gets tasks that check search options
    /// </summary>
    /// <param name="options">search options</param>
    /// <returns>list of tasks</returns>
    public override List<ComponentBase> GetSearchTasks(SearchOptionsCollection options)
    {
        // Only digital search options get a type-check task.
        return new List<ComponentBase>
        {
            new SearchTypeValidator<WordsSearchDigitalOptions>(options, SignatureType.Digital)
        };
    }

    internal static Dictionary<Type, Type[]> GetHandlerTypeMap()
    {
        return handlerTypeMap;
    }

    internal static void SetHandlerTypeMap(Dictionary<Type, Type[]> value)
    {
        handlerTypeMap = value;
    }
}
