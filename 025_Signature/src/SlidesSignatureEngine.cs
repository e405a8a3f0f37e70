/*
 * Wires presentation formats into the signature pipeline. The static constructor records which
 * Slides option classes each action accepts. The instance constructor fixes the accepted formats
 * and maps each signature, verification and search type to a handler. Each Create*Document method
 * fills a context, finalizes it, loads the document through its page counter and attaches it as an
 * Aspose.Slides Presentation. GetSignTasks returns type checks plus per-type operations;
 * verification and search get no tasks.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System;
using System.Collections.Generic;

internal sealed class SlidesSignatureEngine<T> : SignatureHandlerBase<T> where T : class
{
    /// <summary>
    /// Static fields of a generic class are separate for each T, so every closed engine type holds
    /// its own map.
    /// </summary>
    private static Dictionary<Type, Type[]> actionOptionsTypes;

    static SlidesSignatureEngine()
    {
        if (SlidesSignatureEngine<T>.GetActionOptionsTypes() == null)
        {
            SlidesSignatureEngine<T>.SetActionOptionsTypes(new Dictionary<Type, Type[]>());
            Type[] types = new Type[] { typeof(SlidesSignTextOptions), typeof(SlidesSignImageOptions), typeof(SlidesSignDigitalOptions), typeof(SlidesBarcodeSignOptions), typeof(SlidesQRCodeSignOptions), typeof(SlidesStampSignOptions) };
            // Maps an action's base options type to the Slides classes that may stand in for it.
            SlidesSignatureEngine<T>.GetActionOptionsTypes().Add(typeof(SignOptions), types);
            types = new Type[] { typeof(SlidesVerifyTextOptions), typeof(SlidesVerifyBarcodeOptions), typeof(SlidesVerifyQRCodeOptions) };
            SlidesSignatureEngine<T>.GetActionOptionsTypes().Add(typeof(VerifyOptions), types);
            types = new Type[] { typeof(SlidesSearchBarcodeOptions), typeof(SlidesSearchQRCodeOptions) };
            SlidesSignatureEngine<T>.GetActionOptionsTypes().Add(typeof(SearchOptions), types);
        }
    }

    public SlidesSignatureEngine(FileFormat fileFormat, SignatureDocument document, OutputStreamContext outputContext, LoadOptions loadOptions, SaveOptions saveOptions, bool enabled) : base(fileFormat, document, outputContext, loadOptions, saveOptions)
    {
        loadOptions.SetEnabledFlag(enabled);
        // Ten formats: PowerPoint binary and OpenXML presentations, shows, templates and macro
        // variants, plus OpenDocument Odp and Otp.
        this.SetValidator(new SignatureFilter(new FileFormat[] { FileFormat.Ppt, FileFormat.Pps, FileFormat.Pptx, FileFormat.Ppsx, FileFormat.Odp, FileFormat.Otp, FileFormat.Potx, FileFormat.Potm, FileFormat.Pptm, FileFormat.Ppsm }));
        this.SetSigners(new Dictionary<SignatureType, ISignHandler>());
        this.GetSigners().Add(SignatureType.Text, SingletonBase<SlidesSignatureDispatcher>.Instance());
        this.GetSigners().Add(SignatureType.Image, SingletonBase<SlidesImageSigner>.Instance());
        this.GetSigners().Add(SignatureType.Barcode, SingletonBase<PptBarcodeSigner>.Instance());
        this.GetSigners().Add(SignatureType.QRCode, SingletonBase<SlidesQrSignHandler>.Instance());
        // Digital signing still has an entry, handled by UnsupportedSignHandler, so that type
        // resolves to a handler.
        this.GetSigners().Add(SignatureType.Digital, SingletonBase<UnsupportedSignHandler>.Instance());
        this.GetSigners().Add(SignatureType.Stamp, SingletonBase<SlidesStampSigner>.Instance());
        // Verification has no Stamp entry, and search covers only Barcode and QRCode.
        this.SetVerifiers(new Dictionary<VerificationType, IVerifier>());
        this.GetVerifiers().Add(VerificationType.Text, SingletonBase<SlidesTextVerifier>.Instance());
        this.GetVerifiers().Add(VerificationType.Image, SingletonBase<SignatureValidator>.Instance());
        this.GetVerifiers().Add(VerificationType.Barcode, SingletonBase<SlidesBarcodeVerifier>.Instance());
        this.GetVerifiers().Add(VerificationType.QRCode, SingletonBase<SlidesQrCodeVerifier>.Instance());
        this.GetVerifiers().Add(VerificationType.Digital, SingletonBase<VerifyValidator>.Instance());
        this.SetSearchers(new Dictionary<SearchType, ISearchHandler>());
        this.GetSearchers().Add(SearchType.Barcode, SingletonBase<SlidesBarcodeSearcher>.Instance());
        this.GetSearchers().Add(SearchType.QRCode, SingletonBase<SlidesQrCodeSearcher>.Instance());
    }

    protected override SigningContext CreateSignDocument(SignatureOptionsCollection signatureConfigurations)
    {
        SignedDocumentContext context = new SignedDocumentContext();
        context.SetSource(this.GetContext());
        context.SetHandler(this.GetReporter());
        context.SetOutputContext(this.GetResultFactory());
        context.SetSignOptions(signatureConfigurations);
        context.SetLoadOptions(this.GetLoadOptions());
        context.SetSaveOptions(this.GetSaveOptions());
        // Every setter runs before OnFinalizeState, and the document is loaded only afterwards by
        // handing the context itself to its page counter.
        context.OnFinalizeState();
        context.SetDocument(context.GetPageCounter().LoadDocument(context));
        // The explicit cast throws if the loaded document is not an Aspose.Slides Presentation.
        context.SetPresentation((Aspose.Slides.Presentation) context.GetDocument());
        return context;
    }

    public override List<ComponentBase> GetSignTasks(SignatureOptionsCollection collection)
    {
        List<ComponentBase> list = new List<ComponentBase>();
        // Each checker disables itself if an option filed under its type is not the matching
        // Slides class.
        list.Add(new SignatureTypeOperation2<SlidesSignTextOptions>(collection, SignatureType.Text));
        list.Add(new SignatureTypeOperation2<SlidesSignImageOptions>(collection, SignatureType.Image));
        list.Add(new SignatureTypeOperation2<SlidesBarcodeSignOptions>(collection, SignatureType.Barcode));
        list.Add(new SignatureTypeOperation2<SlidesQRCodeSignOptions>(collection, SignatureType.QRCode));
        list.Add(new SignatureTypeOperation2<SlidesStampSignOptions>(collection, SignatureType.Stamp));
        list.Add(new SignatureTypeOperation2<SlidesSignDigitalOptions>(collection, SignatureType.Digital));
        // After the checkers comes one operation per signature type that has options; a collection
        // with only text options yields six checkers and one operation.
        foreach (SignatureType signatureType in Enum.GetValues(typeof(SignatureType)))
        {
            if (!collection.HasOptionsOfType(signatureType))
            {
                continue;
            }
            list.Add(new SignatureTypeOperation(signatureType, this.GetSaveOptions()));
        }
        return list;
    }

    protected override VerifyOptionsHolder CreateVerifyDocument(VerifyOptionsCollection collection)
    {
        // Unlike signing, no output context or save options are set on the verification source.
        PresentationSource source = new PresentationSource();
        source.SetSource(this.GetContext());
        source.SetHandler(this.GetReporter());
        source.VerifyOptions(collection);
        source.SetLoadOptions(this.GetLoadOptions());
        source.OnFinalizeState();
        source.SetDocument(source.GetPageCounter().LoadDocument(source));
        source.SetPresentation((Aspose.Slides.Presentation) source.GetDocument());
        return source;
    }

    public override List<ComponentBase> GetVerifyTasks(VerifyOptionsCollection collection)
    {
        // Each call returns a new empty list, so no type checks run before verification.
        return new List<ComponentBase>();
    }

    protected override SearchOptionsHolder CreateSearchDocument(SearchOptionsCollection collection)
    {
        // Same build order as verification, but the collection goes to SearchOptions and the
        // document to Presentation.
        SlidesImageSearcher searcher = new SlidesImageSearcher();
        searcher.SetSource(this.GetContext());
        searcher.SetHandler(this.GetReporter());
        searcher.SearchOptions(collection);
        searcher.SetLoadOptions(this.GetLoadOptions());
        searcher.OnFinalizeState();
        searcher.SetDocument(searcher.GetPageCounter().LoadDocument(searcher));
        searcher.Presentation((Aspose.Slides.Presentation) searcher.GetDocument());
        return searcher;
    }

    public override List<ComponentBase> GetSearchTasks(SearchOptionsCollection collection)
    {
        return new List<ComponentBase>();
    }

    internal static Dictionary<Type, Type[]> GetActionOptionsTypes()
    {
        return SlidesSignatureEngine<T>.actionOptionsTypes;
    }

    internal static void SetActionOptionsTypes(Dictionary<Type, Type[]> value)
    {
        SlidesSignatureEngine<T>.actionOptionsTypes = value;
    }
}
