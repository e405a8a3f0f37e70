/*
 * Wires spreadsheet signing, verification and search together. The constructor accepts ten
 * spreadsheet formats and registers one shared handler for each signature, verification or search
 * type, while the static map ties each base option class to the spreadsheet option classes that
 * may stand in for it. Each Create...Document method builds a context from this handler's source,
 * reporter and load options, finalizes it, loads the document through the context's page counter
 * and stores it as a Workbook. The Get...Tasks methods return the operations run against those
 * contexts. Signing gets one operation per option class plus a validator per signature type
 * present, while verification and search only get a digital option check.
 */
using System;
using System.Collections.Generic;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;
using LoadOptions = GalnoRas.Signature.Options.LoadOptions;
using SaveOptions = GalnoRas.Signature.Options.SaveOptions;
using Workbook = Aspose.Cells.Workbook;

/// <summary>
/// Signing, verification and search handler for spreadsheet formats.
/// </summary>
internal sealed class CellsSignatureHandler<T> : SignatureHandlerBase<T> where T : class
{
    /// <summary>
    /// A map of Spreadsheet option types for which Signing, Verification and Searching is possible.
    /// </summary>
    static Dictionary<Type, Type[]> _mapperTypes;

    /// <summary>
    /// Because it is static in a generic class, each closed CellsSignatureHandler&lt;T&gt; has its
    /// own map; the setter lets other code replace the whole map.
    /// </summary>
    internal static Dictionary<Type, Type[]> OptionTypeMap
    {
        get { return _mapperTypes; }
        set { _mapperTypes = value; }
    }

    static CellsSignatureHandler()
    {
        if (OptionTypeMap == null)
        {
            // Keys are the base option classes and values list the spreadsheet classes accepted
            // for them: six for signing, four for verifying and three for searching.
            // Dictionary.Add throws on a repeated key, so each base class is added once.
            OptionTypeMap = new Dictionary<Type, Type[]>();

            Type[] mapperTypeOfSignOption = new Type[]
                                            {
                                                typeof(CellsSignTextOptions),
                                                typeof(CellsSignImageOptions),
                                                typeof(CellsSignDigitalOptions),
                                                typeof(CellsBarcodeSignOptions),
                                                typeof(CellsQRCodeSignOptions),
                                                typeof(CellsStampSignOptions)
                                            };
            OptionTypeMap.Add(typeof(SignOptions), mapperTypeOfSignOption);

            // Verification lists text, digital, barcode and QR code options, with no image or
            // stamp entry.
            Type[] mapperTypeOfVerifyOption = new Type[]
                                              {
                                                  typeof(CellsVerifyTextOptions),
                                                  typeof(CellsVerifyDigitalOptions),
                                                  typeof(CellsVerifyBarcodeOptions),
                                                  typeof(CellsVerifyQRCodeOptions)
                                              };
            OptionTypeMap.Add(typeof(VerifyOptions), mapperTypeOfVerifyOption);

            // Search has digital, barcode and QR code entries but, unlike verification, no text
            // entry.
            Type[] mapperTypeOfSearchOption = new Type[]
                                              {
                                                  typeof(CellsSearchDigitalOptions),
                                                  typeof(CellsSearchBarcodeOptions),
                                                  typeof(CellsSearchQRCodeOptions)
                                              };
            OptionTypeMap.Add(typeof(SearchOptions), mapperTypeOfSearchOption);
        }
    }

    /// <summary>
    /// Every value put into the three dictionaries comes from SingletonBase, so all handlers of
    /// this class, whatever T is, share the same signer, verifier and searcher objects.
    /// </summary>
    public CellsSignatureHandler(FileFormat format, SignatureDocument document, OutputStreamContext outputContext, LoadOptions loadOptions, SaveOptions saveOptions)
        : base(format, document, outputContext, loadOptions, saveOptions)
    {
        //init supported formats
        this.SetValidator(new SignatureFilter(new FileFormat[]
                       {
                           FileFormat.Xls,
                           FileFormat.Xlsx,
                           FileFormat.Xlsm,
                           FileFormat.Xlsb,
                           FileFormat.Csv,
                           FileFormat.Xls2003,
                           FileFormat.Ods,
                           FileFormat.Ots,
                           FileFormat.Xltx,
                           FileFormat.Xltm
                       }));
        // A fresh dictionary must be set before GetSigners is used, because the Add calls below
        // write into whatever it returns; adding the same SignatureType twice would throw.
        this.SetSigners(new Dictionary<SignatureType, ISignHandler>());
        this.GetSigners().Add(
            SignatureType.Text,
            SingletonBase<CellsTextSignatureApplier>.Instance() as ISignHandler);
        this.GetSigners().Add(
            SignatureType.Image,
            SingletonBase<CellsImageSignHandler>.Instance() as ISignHandler);
        this.GetSigners().Add(
            SignatureType.Barcode,
            SingletonBase<CellsBarcodeSigner>.Instance() as ISignHandler);
        this.GetSigners().Add(
            SignatureType.QRCode,
            SingletonBase<CellsQrCodeProcessor>.Instance() as ISignHandler);
        this.GetSigners().Add(
            SignatureType.Digital,
            SingletonBase<CellsSignatureApplier>.Instance() as ISignHandler);
        this.GetSigners().Add(
            SignatureType.Stamp,
            SingletonBase<CellsStampSigner>.Instance() as ISignHandler);
        //verify signature module init
        this.SetVerifiers(new Dictionary<VerificationType, IVerifier>());
        // Only text, barcode, QR code and digital verification get an entry here; there is none
        // for image or stamp.
        this.GetVerifiers().Add(
            VerificationType.Text,
            SingletonBase<TextVerificationHandler>.Instance() as IVerifier);
        this.GetVerifiers().Add(
            VerificationType.Barcode,
            SingletonBase<CellsSignatureVerifier>.Instance() as IVerifier);
        this.GetVerifiers().Add(
            VerificationType.QRCode,
            SingletonBase<QRCodeVerifyHandler>.Instance() as IVerifier);
        this.GetVerifiers().Add(
            VerificationType.Digital,
            SingletonBase<CellsVerifier>.Instance() as IVerifier);
        //search signature module init
        this.SetSearchers(new Dictionary<SearchType, ISearchHandler>());
        // Three searchers are registered: digital, barcode and QR code, with no text searcher.
        this.GetSearchers().Add(
            SearchType.Digital,
            SingletonBase<DigitalSearchHandler>.Instance() as ISearchHandler);
        this.GetSearchers().Add(
            SearchType.Barcode,
            SingletonBase<BarcodeSearchHandler>.Instance() as ISearchHandler);
        this.GetSearchers().Add(
            SearchType.QRCode,
            SingletonBase<QRCodeSearcher>.Instance() as ISearchHandler);
    }

    /// <summary>
    /// Builds the signing pipeline in a fixed order: one SignatureTypeOperation2 per spreadsheet
    /// option class, text first and digital last, then one CellsSignatureValidator for each
    /// SignatureType the options contain, each given this handler's save options. For example,
    /// options holding one text and one digital entry yield six operations followed by two
    /// validators.
    /// </summary>
    public override List<ComponentBase> GetSignTasks(SignatureOptionsCollection options)
    {
        List<ComponentBase> operations = new List<ComponentBase>();

        operations.Add(new SignatureTypeOperation2<CellsSignTextOptions>(options, SignatureType.Text));
        operations.Add(new SignatureTypeOperation2<CellsSignImageOptions>(options, SignatureType.Image));
        operations.Add(new SignatureTypeOperation2<CellsBarcodeSignOptions>(options, SignatureType.Barcode));
        operations.Add(new SignatureTypeOperation2<CellsQRCodeSignOptions>(options, SignatureType.QRCode));
        operations.Add(new SignatureTypeOperation2<CellsStampSignOptions>(options, SignatureType.Stamp));
        operations.Add(new SignatureTypeOperation2<CellsSignDigitalOptions>(options, SignatureType.Digital));

        // Enum.GetValues returns values in ascending numeric order, so the validators follow the
        // enum's order rather than the order of the operations above.
        foreach (SignatureType sig in Enum.GetValues(typeof(SignatureType)))
        {
            if (options.HasOptionsOfType(sig))
            {
                operations.Add(new CellsSignatureValidator(sig, this.GetSaveOptions()));
            }
        }

        return operations;
    }

    /// <summary>
    /// The calls must stay in this order: the document is loaded through the context itself, after
    /// its source, reporter, output context, options and finalized state are set, and
    /// OnFinalizeState runs before GetPageCounter is asked to load.
    /// </summary>
    protected override SigningContext CreateSignDocument(SignatureOptionsCollection options)
    {
        CellsSignatureContext spreadsheet = new CellsSignatureContext();
        spreadsheet.SetSource(this.GetContext());
        spreadsheet.SetHandler(this.GetReporter());
        spreadsheet.SetOutputContext(this.GetResultFactory());
        spreadsheet.SetSignOptions(options.GetWritableCopy());
        spreadsheet.SetLoadOptions(this.GetLoadOptions());
        spreadsheet.SetSaveOptions(this.GetSaveOptions());

        spreadsheet.OnFinalizeState();
        spreadsheet.SetDocument(spreadsheet.GetPageCounter().Load(spreadsheet));
        // The cast throws InvalidCastException if the loader returns anything other than an
        // Aspose.Cells Workbook.
        spreadsheet.SetWorkbook((Workbook)spreadsheet.GetDocument());

        // Digital options that carry signing data but no appearance get an image option built from
        // them by SignOptionsMapper and added to the context's sign options, so an image option is
        // signed alongside the digital one.
        if (spreadsheet.GetSignOptions().HasDigitalData())
        {
            for (int i = 0; i < spreadsheet.GetSignOptions().GetDigitalOptions().Count; i++)
            {
                // The as cast skips entries that are not CellsSignDigitalOptions instead of
                // throwing.
                CellsSignDigitalOptions digOptions = spreadsheet.GetSignOptions().GetDigitalOptions()[i] as CellsSignDigitalOptions;
                if (digOptions != null && digOptions.HasDigitalData() && !digOptions.HasDigitalAppearance())
                {
                    CellsSignImageOptions imgOptions = (CellsSignImageOptions)SignOptionsMapper.ToImageOptions(digOptions);
                    spreadsheet.GetSignOptions().Add(imgOptions);
                }
            }
        }

        return spreadsheet;
    }

    /// <summary>
    /// Same setup as signing, but on a WorkbookSource holding the verify options, with no output
    /// context or save options set.
    /// </summary>
    protected override VerifyOptionsHolder CreateVerifyDocument(VerifyOptionsCollection options)
    {
        WorkbookSource spreadsheet = new WorkbookSource();
        spreadsheet.SetSource(this.GetContext());
        spreadsheet.SetHandler(this.GetReporter());
        spreadsheet.VerifyOptions = options;
        spreadsheet.SetLoadOptions(this.GetLoadOptions());

        spreadsheet.OnFinalizeState();
        spreadsheet.SetDocument(spreadsheet.GetPageCounter().Load(spreadsheet));
        spreadsheet.SetWorkbook((Workbook)spreadsheet.GetDocument());

        return spreadsheet;
    }

    /// <summary>
    /// Returns a single task, the digital option check; no task is added for text, barcode or QR
    /// code options.
    /// </summary>
    public override List<ComponentBase> GetVerifyTasks(VerifyOptionsCollection options)
    {
        List<ComponentBase> operations = new List<ComponentBase>();

        operations.Add(new VerifyOptionsTypeValidator<CellsVerifyDigitalOptions>(options, SignatureType.Digital));

        return operations;
    }

    /// <summary>
    /// Same setup as verification, on a CellsSearchHandler, with the workbook stored through its
    /// Workbook property.
    /// </summary>
    protected override SearchOptionsHolder CreateSearchDocument(SearchOptionsCollection options)
    {
        CellsSearchHandler spreadsheet = new CellsSearchHandler();
        spreadsheet.SetSource(this.GetContext());
        spreadsheet.SetHandler(this.GetReporter());
        spreadsheet.SearchOptions = options;
        spreadsheet.SetLoadOptions(this.GetLoadOptions());

        spreadsheet.OnFinalizeState();
        spreadsheet.SetDocument(spreadsheet.GetPageCounter().Load(spreadsheet));
        spreadsheet.Workbook = (Workbook)spreadsheet.GetDocument();

        return spreadsheet;
    }

    /// <summary>
    /// Returns only the digital search option check as its single task.
    /// </summary>
    public override List<ComponentBase> GetSearchTasks(
        SearchOptionsCollection options)
    {
        List<ComponentBase> operations = new List<ComponentBase>();
        operations.Add(new SearchTypeValidator<CellsSearchDigitalOptions>(options, SignatureType.Digital));
        return operations;
    }
}
