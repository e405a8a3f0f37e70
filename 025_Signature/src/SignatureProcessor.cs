/*
 * Drives signing, verification and search for image formats and PDF. The constructor limits
 * accepted formats to twelve through a SignatureFilter and fills tables that map each signature,
 * verification and search type to a handler instance. The static constructor records which
 * concrete options classes are accepted under each base options type. Each Create*Document method
 * builds a holder, finalizes it so it has a page counter, loads the document through that counter
 * and stores it as the image. GetSignTasks lists the checks that run before signing.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using System;
using System.Collections.Generic;

internal sealed class SignatureProcessor<T> : SignatureHandlerBase<T> where T : class
{
    private static Dictionary<System.Type, System.Type[]> supportedTypes;

    public SignatureProcessor(FileFormat format, SignatureDocument document, OutputStreamContext outputContext, LoadOptions loadOptions, SaveOptions saveOptions)
      : base(format, document, outputContext, loadOptions, saveOptions)
    {
        // Only these twelve formats pass the validator.
        this.SetValidator(new SignatureFilter(new FileFormat[12]
        {
            FileFormat.Bmp,
            FileFormat.Gif,
            FileFormat.Jpg,
            FileFormat.Jpeg,
            FileFormat.Pdf,
            FileFormat.Png,
            FileFormat.Psd,
            FileFormat.Svg,
            FileFormat.Tif,
            FileFormat.Tiff,
            FileFormat.Webp,
            FileFormat.Wmf
        }));
        // Each processor gets fresh tables; Dictionary.Add throws on a repeated key, so each type
        // can appear only once.
        this.SetSigners(new Dictionary<SignatureType, ISignHandler>());
        this.GetSigners().Add(SignatureType.Text, (ISignHandler)SingletonBase<ImageSignatureProcessor>.Instance());
        this.GetSigners().Add(SignatureType.Image, (ISignHandler)SingletonBase<ImageStampApplier>.Instance());
        this.GetSigners().Add(SignatureType.Barcode, (ISignHandler)SingletonBase<ImageBarcodeSigner>.Instance());
        this.GetSigners().Add(SignatureType.QRCode, (ISignHandler)SingletonBase<ImagesQRCodeSigner>.Instance());
        this.GetSigners().Add(SignatureType.Stamp, (ISignHandler)SingletonBase<ImageStampSigner>.Instance());
        // Only Barcode and QRCode have verifiers and searchers; other types have no entry in these
        // tables.
        this.SetVerifiers(new Dictionary<VerificationType, IVerifier>());
        this.GetVerifiers().Add(VerificationType.Barcode, (IVerifier)SingletonBase<ImageBarcodeVerifier>.Instance());
        this.GetVerifiers().Add(VerificationType.QRCode, (IVerifier)SingletonBase<QRCodeVerifier>.Instance());
        this.SetSearchers(new Dictionary<SearchType, ISearchHandler>());
        this.GetSearchers().Add(SearchType.Barcode, (ISearchHandler)SingletonBase<ImagesBarcodeSearch>.Instance());
        this.GetSearchers().Add(SearchType.QRCode, (ISearchHandler)SingletonBase<ImageQRCodeSearcher>.Instance());
    }

    /// <summary>
    /// Runs once per closed type SignatureProcessor&lt;T&gt;, before its first instance or static
    /// member use; the field is static in a generic class, so each T has its own table.
    /// </summary>
    static SignatureProcessor()
    {
        if (SignatureProcessor<T>.GetSupportedTypes() != null)
            return;
        SignatureProcessor<T>.SetSupportedTypes(new Dictionary<System.Type, System.Type[]>());
        System.Type[] types = new System.Type[5]
        {
            typeof (ImagesSignTextOptions),
            typeof (ImagesSignImageOptions),
            typeof (ImagesBarcodeSignOptions),
            typeof (ImagesQRCodeSignOptions),
            typeof (ImagesStampSignOptions)
        };
        // Keys are the base options types; values list the image options classes accepted under
        // each key.
        SignatureProcessor<T>.GetSupportedTypes().Add(typeof (SignOptions), types);
        types = new System.Type[2]
        {
            typeof (ImagesVerifyBarcodeOptions),
            typeof (ImagesVerifyQRCodeOptions)
        };
        SignatureProcessor<T>.GetSupportedTypes().Add(typeof (VerifyOptions), types);
        types = new System.Type[2]
        {
            typeof (ImagesSearchBarcodeOptions),
            typeof (ImagesSearchQRCodeOptions)
        };
        SignatureProcessor<T>.GetSupportedTypes().Add(typeof (SearchOptions), types);
    }

    /// <summary>
    /// Order matters: the holder is finalized before its page counter loads the document, and the
    /// document is then also stored as the image. The loaded object must be an SelneNo
    /// Image, or the cast throws.
    /// </summary>
    protected override SigningContext CreateSignDocument(SignatureOptionsCollection options)
    {
        ImageHolder imageHolder = new ImageHolder();
        imageHolder.SetSource(this.GetContext());
        imageHolder.SetHandler(this.GetReporter());
        imageHolder.SetResultFactory(this.GetResultFactory());
        // The holder receives whatever GetWritableCopy() returns, not the caller's collection.
        imageHolder.SetSignatureOptions(options.GetWritableCopy());
        imageHolder.SetLoadOptions(this.GetLoadOptions());
        imageHolder.SetSaveOptions(this.GetSaveOptions());
        ImageHolder context = imageHolder;
        context.OnFinalizeState();
        context.SetDocument(context.GetPageCounter().Load((SignatureOperation)context));
        context.Image((SelneNo.Image)context.GetDocument());
        return context;
    }

    /// <summary>
    /// Returns one type check per signature type in the fixed order Text, Image, Barcode, QRCode,
    /// Stamp, then a save-format check for each signature type the options contain.
    /// </summary>
    public override System.Collections.Generic.List<ComponentBase> GetSignTasks(SignatureOptionsCollection options)
    {
        System.Collections.Generic.List<ComponentBase> list = new System.Collections.Generic.List<ComponentBase>();
        list.Add((ComponentBase)new SignatureTypeOperation2<ImagesSignTextOptions>(options, SignatureType.Text));
        list.Add((ComponentBase)new SignatureTypeOperation2<ImagesSignImageOptions>(options, SignatureType.Image));
        list.Add((ComponentBase)new SignatureTypeOperation2<ImagesBarcodeSignOptions>(options, SignatureType.Barcode));
        list.Add((ComponentBase)new SignatureTypeOperation2<ImagesQRCodeSignOptions>(options, SignatureType.QRCode));
        list.Add((ComponentBase)new SignatureTypeOperation2<ImagesStampSignOptions>(options, SignatureType.Stamp));
        // Enum.GetValues returns values sorted by underlying value, so the save-format checks
        // follow that order; types with no options get no check.
        foreach (object value in System.Enum.GetValues(typeof(SignatureType)))
        {
            if (options.HasOptionsOfType((SignatureType)value))
                list.Add((ComponentBase)new ImageSaveFormatValidator((SignatureType)value, this.GetSaveOptions()));
        }
        return list;
    }

    /// <summary>
    /// Follows the same load sequence as signing, but the holder gets the verify options collection
    /// directly and no result factory or save options.
    /// </summary>
    protected override VerifyOptionsHolder CreateVerifyDocument(VerifyOptionsCollection options)
    {
        ImageStep imageStep = new ImageStep();
        imageStep.SetSource(this.GetContext());
        imageStep.SetHandler(this.GetReporter());
        imageStep.VerifyOptions(options);
        imageStep.SetLoadOptions(this.GetLoadOptions());
        ImageStep step = imageStep;
        step.OnFinalizeState();
        step.SetDocument(step.GetPageCounter().Load((SignatureOperation)step));
        step.Image((SelneNo.Image)step.GetDocument());
        return step;
    }

    /// <summary>
    /// Follows the same sequence for search; the cast to SelneNo.Image throws if the loader returns
    /// any other object.
    /// </summary>
    protected override SearchOptionsHolder CreateSearchDocument(SearchOptionsCollection options)
    {
        ImageSignatureSearcher imageSearcher = new ImageSignatureSearcher();
        imageSearcher.SetSource(this.GetContext());
        imageSearcher.SetHandler(this.GetReporter());
        imageSearcher.SearchOptions(options);
        imageSearcher.SetLoadOptions(this.GetLoadOptions());
        ImageSignatureSearcher searcher = imageSearcher;
        searcher.OnFinalizeState();
        searcher.SetDocument(searcher.GetPageCounter().Load((SignatureOperation)searcher));
        searcher.Image((SelneNo.Image)searcher.GetDocument());
        return searcher;
    }

    /// <summary>
    /// Static per closed T: replacing the table changes lookups for every processor with that T.
    /// </summary>
    internal static Dictionary<System.Type, System.Type[]> GetSupportedTypes()
    {
        return SignatureProcessor<T>.supportedTypes;
    }

    internal static void SetSupportedTypes(Dictionary<System.Type, System.Type[]> value)
    {
        SignatureProcessor<T>.supportedTypes = value;
    }
}
