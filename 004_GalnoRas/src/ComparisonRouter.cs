/*
 * Picks a comparison engine for a source and its targets from their detected formats, and keeps
 * several unrelated helper types: a code-to-name table, an encrypted ASN.1 structure, a member
 * invocation wrapper, a diagram-to-workbook saver and a merger handler registry. In
 * ComparisonRouter.Compare, data first flows into the options (save password and document names),
 * then every stream goes through format detection, the detected names are reduced to lowercase
 * extensions, and one category is chosen before the documents are wrapped and compared.
 * FileTypeRegistry fills two format-keyed dictionaries at construction and serves handlers from
 * them on request. SpreadsheetSaver renders diagram pages into worksheets and writes one workbook
 * per call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

/// <summary>
/// Stateless dispatcher; all state it touches lives in the passed-in options and documents.
/// </summary>
internal static class ComparisonRouter
{
    /// <summary>
    /// Copies a password into the save options only for the Source or Target choices; any other
    /// PasswordSaveOption value leaves saveOptions.Password as it was.
    /// </summary>
    private static void ApplyPasswordSaveOption(GalnoRas.Comparison.Options.CompareOptions compareOptions, GalnoRas.Comparison.Options.SaveOptions saveOptions, GalnoRas.Comparison.Document source, GalnoRas.Comparison.Document target)
    {
        // The two checks are independent, but since one enum field cannot equal both values, at
        // most one assignment runs.
        if (compareOptions.PasswordSaveOption == GalnoRas.Comparison.Options.PasswordSaveOption.Source)
        {
            saveOptions.Password = source.Password;
        }

        if (compareOptions.PasswordSaveOption == GalnoRas.Comparison.Options.PasswordSaveOption.Target)
        {
            saveOptions.Password = target.Password;
        }
    }

    /// <summary>
    /// Appends one detected format name per target, in target order, after whatever the caller
    /// already put in fileTypes; the same detector instance serves every stream.
    /// </summary>
    private static void CollectFileTypes(FileFormatDetector detector, List<GalnoRas.Comparison.Document> targets, List<string> fileTypes)
    {
        for (int i = 0; i < targets.Count; i++)
        {
            // The document password is passed so that encrypted inputs can still be detected; each
            // target gets its own StreamSource wrapper around its stream.
            DocumentFormat2 format = detector.DetectWithPassword(new StreamSource(targets[i].Stream), targets[i].Password);
            fileTypes.Add(format.ToString());
        }
    }

    /// <summary>
    /// Wraps the source and every target in ComparisonDocument and lets the source compare against
    /// all targets in one CompareMany call, keeping target order.
    /// </summary>
    private static IComparisonResult CompareWords(GalnoRas.Comparison.Document source, List<GalnoRas.Comparison.Document> targets, GalnoRas.Comparison.Options.CompareOptions compareOptions, GalnoRas.Comparison.Options.SaveOptions saveOptions)
    {
        IComparisonCollection sourceDocument = new ComparisonDocument(source);
        List<IComparisonCollection> others = new List<IComparisonCollection>();
        for (int i = 0; i < targets.Count; i++)
        {
            others.Add(new ComparisonDocument(targets[i]));
        }

        return sourceDocument.CompareMany(others, compareOptions, saveOptions);
    }

    /// <summary>
    /// Same shape as the word path, but with PptDocumentInfo wrappers typed as
    /// ComparisonSourceBase2.
    /// </summary>
    private static IComparisonResult CompareSlides(GalnoRas.Comparison.Document source, List<GalnoRas.Comparison.Document> targets, GalnoRas.Comparison.Options.CompareOptions compareOptions, GalnoRas.Comparison.Options.SaveOptions saveOptions)
    {
        ComparisonSourceBase2 sourceDocument = new PptDocumentInfo(source);
        List<ComparisonSourceBase2> others = new List<ComparisonSourceBase2>();
        for (int i = 0; i < targets.Count; i++)
        {
            others.Add(new PptDocumentInfo(targets[i]));
        }

        return sourceDocument.CompareMany(others, compareOptions, saveOptions);
    }

    /// <summary>
    /// Unlike the word, slide, PDF, email and cell paths, the text path receives no save options;
    /// only compareOptions reaches CompareMultiple.
    /// </summary>
    private static IComparisonResult CompareText(GalnoRas.Comparison.Document source, List<GalnoRas.Comparison.Document> targets, GalnoRas.Comparison.Options.CompareOptions compareOptions)
    {
        TextFile sourceFile = new TextFile(source);
        List<INamedNode> others = new List<INamedNode>();
        foreach (GalnoRas.Comparison.Document target in targets)
        {
            TextFile targetFile = new TextFile(target);
            others.Add(targetFile);
        }

        return sourceFile.CompareMultiple(others, compareOptions);
    }

    /// <summary>
    /// Diagram comparison also takes no save options; targets are wrapped as DiagramDocument and
    /// passed as IComparableNode.
    /// </summary>
    private static IComparisonResult CompareDiagrams(GalnoRas.Comparison.Document source, List<GalnoRas.Comparison.Document> targets, GalnoRas.Comparison.Options.CompareOptions compareOptions)
    {
        DiagramDocument sourceDiagram = new DiagramDocument(source);
        List<IComparableNode> others = new List<IComparableNode>();
        foreach (GalnoRas.Comparison.Document target in targets)
        {
            DiagramDocument targetDiagram = new DiagramDocument(target);
            others.Add(targetDiagram);
        }

        return sourceDiagram.CompareWithMany(others, compareOptions);
    }

    /// <summary>
    /// PDF targets are collected as ComparisonDocumentBase while the source keeps its concrete
    /// PdfComparisonDocument type for the CompareMany call.
    /// </summary>
    private static IComparisonResult ComparePdf(GalnoRas.Comparison.Document source, List<GalnoRas.Comparison.Document> targets, GalnoRas.Comparison.Options.CompareOptions compareOptions, GalnoRas.Comparison.Options.SaveOptions saveOptions)
    {
        PdfComparisonDocument sourceDocument = new PdfComparisonDocument(source);
        List<ComparisonDocumentBase> others = new List<ComparisonDocumentBase>();
        foreach (GalnoRas.Comparison.Document target in targets)
        {
            others.Add(new PdfComparisonDocument(target));
        }

        return sourceDocument.CompareMany(others, compareOptions, saveOptions);
    }

    /// <summary>
    /// Email documents compare through IDocumentComparer.CompareAll rather than a CompareMany
    /// method.
    /// </summary>
    private static IComparisonResult CompareEmails(GalnoRas.Comparison.Document source, List<GalnoRas.Comparison.Document> targets, GalnoRas.Comparison.Options.CompareOptions compareOptions, GalnoRas.Comparison.Options.SaveOptions saveOptions)
    {
        IDocumentComparer sourceDocument = new EmailDocument(source);
        List<IDocumentComparer> others = new List<IDocumentComparer>();
        foreach (GalnoRas.Comparison.Document target in targets)
        {
            others.Add(new EmailDocument(target));
        }

        return sourceDocument.CompareAll(others, compareOptions, saveOptions);
    }

    /// <summary>
    /// Spreadsheet inputs are wrapped in WorkbookDocumentInfo and compared with the save options.
    /// </summary>
    private static IComparisonResult CompareCells(GalnoRas.Comparison.Document source, List<GalnoRas.Comparison.Document> targets, GalnoRas.Comparison.Options.CompareOptions compareOptions, GalnoRas.Comparison.Options.SaveOptions saveOptions)
    {
        ComparisonSourceBase sourceDocument = new WorkbookDocumentInfo(source);
        List<ComparisonSourceBase> others = new List<ComparisonSourceBase>();
        foreach (GalnoRas.Comparison.Document target in targets)
        {
            others.Add(new WorkbookDocumentInfo(target));
        }

        return sourceDocument.CompareMany(others, compareOptions, saveOptions);
    }

    /// <summary>
    /// Entry point; the order is password, names, detection, then dispatch, and the first two steps
    /// change compareOptions and saveOptions even when detection ends in an exception.
    /// </summary>
    internal static IComparisonResult Compare(GalnoRas.Comparison.Document source, List<GalnoRas.Comparison.Document> targets, GalnoRas.Comparison.Options.CompareOptions compareOptions, GalnoRas.Comparison.Options.SaveOptions saveOptions)
    {
        // Requires at least one target, because targets[0] on an empty List throws
        // ArgumentOutOfRangeException; only the first target's password can be copied to the save
        // options.
        ApplyPasswordSaveOption(compareOptions, saveOptions, source, targets[0]);
        // Registers names before the format is known, so a rejected comparison still leaves them
        // in diffHelper.
        RegisterDocumentNames(source, targets, compareOptions);
        List<string> list = new List<string>();
        FileFormatDetector detector = new FileFormatDetector();
        // The source format goes first in the list; position does not affect the result, since the
        // kind check looks at every entry.
        list.Add(detector.DetectWithPassword(new StreamSource(source.Stream), source.Password).ToString());
        CollectFileTypes(detector, targets, list);
        // For example, a Docx source with an Rtf target reduces to "docx" and "rtf", both in the
        // word list, so the word path runs.
        switch (DetectComparisonType(list))
        {
            case DocumentKind.Words:
                return CompareWords(source, targets, compareOptions, saveOptions);
            case DocumentKind.Slides:
                return CompareSlides(source, targets, compareOptions, saveOptions);
            case DocumentKind.Text:
                return CompareText(source, targets, compareOptions);
            case DocumentKind.Pdf:
                return ComparePdf(source, targets, compareOptions, saveOptions);
            case DocumentKind.Email:
                return CompareEmails(source, targets, compareOptions, saveOptions);
            case DocumentKind.Diagram:
                return CompareDiagrams(source, targets, compareOptions);
            case DocumentKind.Cells:
                return CompareCells(source, targets, compareOptions, saveOptions);
            // DetectComparisonType can return Note (for "one" inputs) but never Imaging or Html2,
            // so OneNote inputs always end here with an exception.
            case DocumentKind.Imaging:
            case DocumentKind.Note:
            case DocumentKind.Html2:
            default:
                // The exception message is localized for the current thread culture when
                // SupportedLocales accepts it; otherwise it warns and falls back to en-US.
                CultureInfo cultureInfo;
                cultureInfo = Thread.CurrentThread.CurrentCulture;
                if (!GalnoRas.Comparison.Localization.SupportedLocales.IsLocaleSupported(cultureInfo))
                {
                    LoggerHub.LogWarning("Current culture is not supported, set default culture");
                    cultureInfo = new CultureInfo("en-US");
                }

                Localizer localizer = new Localizer();
                // Throws ArgumentException with the localized text of the
                // UNKNOWN.TYPE.OF.COMPARISON resource, after the options have already been
                // changed.
                throw new ArgumentException(localizer.GetString("UNKNOWN.TYPE.OF.COMPARISON", cultureInfo));
        }
    }

    /// <summary>
    /// Sets the source name and appends each target name, in target order, to the collection
    /// returned by diffHelper.GetTargetNames.
    /// </summary>
    private static void RegisterDocumentNames(GalnoRas.Comparison.Document source, List<GalnoRas.Comparison.Document> targets, GalnoRas.Comparison.Options.CompareOptions compareOptions)
    {
        compareOptions.diffHelper.SetSourceName(source.Name);
        foreach (GalnoRas.Comparison.Document target in targets)
        {
            compareOptions.diffHelper.GetTargetNames().Add(target.Name);
        }
    }

    /// <summary>
    /// Maps detected format names to one DocumentKind by checking whether every extension falls
    /// inside a single category list. The lists share no entries, so a non-empty input matches at
    /// most one category. Mixed inputs such as "docx" with "pdf", or unlisted ones such as "csv",
    /// match none and fall back to Text.
    /// </summary>
    private static DocumentKind DetectComparisonType(List<string> fileTypes)
    {
        List<string> extensions = new List<string>();
        foreach (string fileType in fileTypes)
        {
            // Keeps the text after the last dot, so a name with no dot is kept whole; lowercasing
            // is needed because List.Contains compares case-sensitively against lowercase lists.
            string[] parts = fileType.Split(new char[] { '.' });
            extensions.Add(parts[parts.Length - 1].ToLowerInvariant());
        }

        // Each later match would overwrite an earlier one, but with disjoint lists this matters
        // only for an empty input, where every check passes and Cells wins.
        DocumentKind kind = DocumentKind.Undefined;
        // HTML inputs count as word documents here, so "html" and "htm" go through
        // ComparisonDocument.
        List<string> words = new List<string> { "doc", "docm", "docx", "dot", "dotm", "dotx", "rtf", "odt", "ott", "html", "htm" };
        if (AllContained(extensions, words))
        {
            kind = DocumentKind.Words;
        }

        List<string> diagrams = new List<string> { "vsdx", "vsd" };
        if (AllContained(extensions, diagrams))
        {
            kind = DocumentKind.Diagram;
        }

        List<string> slides = new List<string> { "ppt", "pps", "pptx", "ppsx", "odp", "otp" };
        if (AllContained(extensions, slides))
        {
            kind = DocumentKind.Slides;
        }

        List<string> notes = new List<string> { "one" };
        if (AllContained(extensions, notes))
        {
            kind = DocumentKind.Note;
        }

        List<string> texts = new List<string> { "txt" };
        if (AllContained(extensions, texts))
        {
            kind = DocumentKind.Text;
        }

        List<string> pdfs = new List<string> { "pdf" };
        if (AllContained(extensions, pdfs))
        {
            kind = DocumentKind.Pdf;
        }

        List<string> emails = new List<string> { "eml", "emlx", "mhtml", "msg", "mht" };
        if (AllContained(extensions, emails))
        {
            kind = DocumentKind.Email;
        }

        // "xml" is listed as a spreadsheet extension, so an all-XML input compares as Cells.
        List<string> cells = new List<string> { "xlsx", "xlsm", "xlsb", "xltx", "xltm", "xls", "xlt", "xml", "xlam", "xla", "xlw" };
        if (AllContained(extensions, cells))
        {
            kind = DocumentKind.Cells;
        }

        // For example, "pdf" plus "pdf" gives Pdf and returns here; "pdf" plus "txt" leaves
        // Undefined and reaches the Text return below.
        if (kind != DocumentKind.Undefined)
        {
            return kind;
        }

        return DocumentKind.Text;
    }

    /// <summary>
    /// True when every item is in allowed, and also for an empty items list; returns false at the
    /// first item not found.
    /// </summary>
    private static bool AllContained(List<string> items, List<string> allowed)
    {
        foreach (string item in items)
        {
            if (!allowed.Contains(item))
            {
                return false;
            }
        }

        return true;
    }
}

/// <summary>
/// Lookup table from integer codes to display names, built on EnumValueInterpreter3 keyed by int.
/// </summary>
internal sealed class ChromaSitingTable : EnumValueInterpreter3<int>
{
    /// <summary>
    /// Holds exactly two entries, for codes 1 and 2; hidden from the debugger's variable views.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private static readonly Dictionary<int, string> Names = new Dictionary<int, string>
    {
        {1, "Centered"},
        {2, "Co-sited"}
    };
}

/// <summary>
/// ASN.1 structure of a version, an encrypted content info and optional unprotected attributes; it
/// can be built from parts or parsed from a sequence, and re-encodes as a BER sequence.
/// </summary>
internal sealed class EncryptedPayload : AsnEncodable
{
    /// <summary>
    /// Version value, computed from the attributes when built from parts and read from the first
    /// element when parsed.
    /// </summary>
    private readonly OctetStringWrapper version;
    private readonly EncryptedContentInfo2 encryptedContentInfo;
    /// <summary>
    /// Null when there are no unprotected attributes; this decides both the version number and
    /// whether a third element is encoded.
    /// </summary>
    private readonly Asn1Collection unprotectedAttributes;

    /// <summary>
    /// encInfo is required and throws ArgumentNullException when null; unprotectedAttrs may be
    /// null.
    /// </summary>
    public EncryptedPayload(EncryptedContentInfo2 encInfo, Asn1Collection unprotectedAttrs)
    {
        if (encInfo == null)
        {
            throw new ArgumentNullException("encInfo");
        }

        // Version is 0 without unprotected attributes and 2 with them.
        version = new OctetStringWrapper(unprotectedAttrs == null ? 0 : 2);
        encryptedContentInfo = encInfo;
        unprotectedAttributes = unprotectedAttrs;
    }

    /// <summary>
    /// Parses a sequence of 2 or 3 elements: version, encrypted content info, then an optional
    /// tagged attribute set.
    /// </summary>
    private EncryptedPayload(EncodableSequence seq)
    {
        if (seq == null)
        {
            throw new ArgumentNullException("seq");
        }

        // A sequence of 1 or 4 elements, for example, throws ArgumentException with the actual
        // count in the message.
        if (seq.GetCount() < 2 || seq.GetCount() > 3)
        {
            throw new ArgumentException("Bad sequence size: " + seq.GetCount(), "seq");
        }

        version = OctetStringWrapper.FromObject(seq[0]);
        encryptedContentInfo = EncryptedContentInfo2.FromObject(seq[1]);
        if (seq.GetCount() > 2)
        {
            // The third element must be an Asn1TaggedObject or the cast throws
            // InvalidCastException; false makes the tag implicit when reading the collection.
            unprotectedAttributes = Asn1Collection.GetInstance((Asn1TaggedObject)seq[2], false);
        }
    }

    /// <summary>
    /// Returns an existing instance unchanged, parses an EncodableSequence, and throws
    /// ArgumentException naming the type for any other object.
    /// </summary>
    public static EncryptedPayload FromObject(object obj)
    {
        if (obj is EncryptedPayload)
        {
            return (EncryptedPayload)obj;
        }

        if (obj is EncodableSequence)
        {
            return new EncryptedPayload((EncodableSequence)obj);
        }

        throw new ArgumentException("Invalid EncryptedData: " + obj.GetType().Name);
    }

    /// <summary>
    /// Despite its name, returns the version field.
    /// </summary>
    public OctetStringWrapper GetAlgorithm()
    {
        return version;
    }

    /// <summary>
    /// Returns the encrypted content info held since construction.
    /// </summary>
    public EncryptedContentInfo2 GetKeyInfo()
    {
        return encryptedContentInfo;
    }

    /// <summary>
    /// Returns the unprotected attributes, which may be null.
    /// </summary>
    public Asn1Collection GetParameters()
    {
        return unprotectedAttributes;
    }

    /// <summary>
    /// Encodes version and content info in that order, adding the attributes as a third, tagged
    /// element only when present, which matches the layout the parsing constructor accepts.
    /// </summary>
    public override PdfObject GetContent()
    {
        ItemList items = new ItemList(new AsnEncodable[] { version, encryptedContentInfo });
        if (unprotectedAttributes != null)
        {
            items.AddRange(new AsnEncodable[] { new ListSerializer(false, 1, unprotectedAttributes) });
        }

        return new BerSequence(items);
    }
}

/// <summary>
/// Bundles an invoker, a target object, a binding kind, type mapping options and argument bindings,
/// and forwards calls to the invoker with itself and the target.
/// </summary>
internal class InvocationBase
{
    /// <summary>
    /// Not readonly, because SetHandler lets derived classes swap the invoker after construction.
    /// </summary>
    private DynamicInvokerBase invoker;
    private readonly object target;
    private readonly BindingKind bindingKind;
    private readonly TypeMapping options;
    private readonly ArgumentBinding[] arguments;

    protected InvocationBase(DynamicInvokerBase invoker, object target, BindingKind bindingKind, TypeMapping options, ArgumentBinding[] arguments)
    {
        this.invoker = invoker;
        this.target = target;
        this.bindingKind = bindingKind;
        this.options = options;
        this.arguments = arguments;
    }

    /// <summary>
    /// Each Invoke overload passes this instance so the invoker can read the binding kind, options
    /// and argument bindings through the getters.
    /// </summary>
    internal object Invoke(object arg1)
    {
        return invoker.InvokeMember(this, target, arg1);
    }

    internal object Invoke(object arg1, object arg2)
    {
        return invoker.InvokeMember(this, target, arg1, arg2);
    }

    internal object Invoke(object arg1, object arg2, object arg3)
    {
        return invoker.InvokeMember(this, target, arg1, arg2, arg3);
    }

    internal object Invoke(object arg1, object arg2, object arg3, object arg4)
    {
        return invoker.InvokeMember(this, target, arg1, arg2, arg3, arg4);
    }

    internal object Invoke(object arg1, object arg2, object arg3, object arg4, object arg5)
    {
        return invoker.InvokeMember(this, target, arg1, arg2, arg3, arg4, arg5);
    }

    internal object Invoke(object arg1, object arg2, object arg3, object arg4, object arg5, object arg6)
    {
        return invoker.InvokeMember(this, target, arg1, arg2, arg3, arg4, arg5, arg6);
    }

    /// <summary>
    /// Overload for one leading value plus an array of further values, forwarded as given.
    /// </summary>
    internal object Invoke(object arg1, object[] rest)
    {
        return invoker.InvokeMember(this, target, arg1, rest);
    }

    /// <summary>
    /// Forwards two values to SetMember on the stored target; it returns nothing.
    /// </summary>
    internal void Dispatch(object arg1, object arg2)
    {
        invoker.SetMember(this, target, arg1, arg2);
    }

    /// <summary>
    /// Returns -1 unless the last binding is a param array; otherwise returns max(0, count -
    /// (bindings - 1)). For example, with 3 bindings, count 5 gives 3, count 3 gives 1, and count 2
    /// gives 0.
    /// </summary>
    internal int ComputeOffset(int count)
    {
        if (!HasValidProvider())
        {
            return -1;
        }

        int num = GetProviders().Length;
        if (count >= num)
        {
            return count - num + 1;
        }

        return 0;
    }

    /// <summary>
    /// Default false; derived classes may override it.
    /// </summary>
    internal virtual bool SupportsDirectCall()
    {
        return false;
    }

    protected DynamicInvokerBase GetHandler()
    {
        return invoker;
    }

    protected void SetHandler(DynamicInvokerBase handler)
    {
        invoker = handler;
    }

    internal BindingKind GetContext()
    {
        return bindingKind;
    }

    internal TypeMapping GetOptions()
    {
        return options;
    }

    internal ArgumentBinding[] GetProviders()
    {
        return arguments;
    }

    /// <summary>
    /// False for an empty binding array; otherwise true only when the last binding reports
    /// IsParamArray.
    /// </summary>
    internal bool HasValidProvider()
    {
        int num = arguments.Length;
        return num != 0 && arguments[num - 1].IsParamArray();
    }

    /// <summary>
    /// Default false; derived classes may override it.
    /// </summary>
    internal virtual bool IsSpecialInvocation()
    {
        return false;
    }
}

internal sealed partial class SpreadsheetSaver : ConversionJob
{
    /// <summary>
    /// Built once per type from FormatCatalog4.CanLoad and the listed spreadsheet types through
    /// ConversionJob.PairFileTypes.
    /// </summary>
    public static readonly System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = ConversionJob.PairFileTypes(FormatCatalog4.CanLoad, new GalnoRas.Conversion.FileTypes.FileType[]
    {
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xls,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlsx,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlsm,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlsb,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Csv,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Ods,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xltx,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xltm,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Garvira,
        GalnoRas.Conversion.FileTypes.SpreadsheetFileType.Xlam
    });

    /// <summary>
    /// Requires a DiagramDocumentInfoLoader, otherwise the cast throws InvalidCastException; each
    /// diagram page becomes its own worksheet in page order.
    /// </summary>
    protected override void WriteOutput(IConvertibleDocument document, System.IO.Stream output, System.Threading.CancellationToken cancellationToken = default)
    {
        Aspose.Diagram.Diagram diagram = DiagramMasterConverter.BuildMasterPages(((DiagramDocumentInfoLoader)document).GetDiagram());
        using (Aspose.Cells.Workbook workbook = LoaderFactory2.CreateWorkbook())
        {
            // Removes the workbook's starting sheets, so the only sheets are the ones added per
            // page below.
            workbook.Worksheets.Clear();
            for (int pageIndex = 0; pageIndex < diagram.Pages.Count; pageIndex++)
            {
                // Add returns the new sheet's index, which is used to fetch the sheet passed to
                // DrawPage together with the page index.
                int sheetIndex = workbook.Worksheets.Add();
                DrawPage(diagram, workbook.Worksheets[sheetIndex], pageIndex);
            }

            // The output stream receives Xlsx content.
            workbook.Save(output, Aspose.Cells.SaveFormat.Xlsx);
        }
    }

    protected override void WriteOutputPage(IConvertibleDocument document, System.IO.Stream output, int pageNumber, System.Threading.CancellationToken cancellationToken = default)
    {
        // pageNumber is 1-based; page 1 becomes index 0 for ExtractMasterPage.
        Aspose.Diagram.Diagram diagram = DiagramMasterConverter.ExtractMasterPage(((DiagramDocumentInfoLoader)document).GetDiagram(), pageNumber - 1);
        using (Aspose.Cells.Workbook workbook = LoaderFactory2.CreateWorkbook())
        {
            workbook.Worksheets.Clear();
            workbook.Worksheets.Add();
            Aspose.Cells.Worksheet worksheet = workbook.Worksheets[0];
            // Draws page 0 of the extracted diagram into the single sheet.
            DrawPage(diagram, worksheet, 0);
            workbook.Save(output, Aspose.Cells.SaveFormat.Xlsx);
        }
    }
}

/// <summary>
/// Maps each supported format to a merger handler, with document handlers and image handlers in
/// separate dictionaries that are filled when the object is built.
/// </summary>
internal sealed class FileTypeRegistry : ResetBase
{
    /// <summary>
    /// Keyed by format; holds handlers for document, archive and audio formats, and also for Tif
    /// and Tiff.
    /// </summary>
    private readonly System.Collections.Generic.IDictionary<DocumentFormat, IStreamProvider3> documentHandlers = new System.Collections.Generic.Dictionary<DocumentFormat, IStreamProvider3>();
    /// <summary>
    /// Image formats only; Tif and Tiff appear here as well as in the document dictionary, so the
    /// caller chooses which one to use.
    /// </summary>
    private readonly System.Collections.Generic.IDictionary<DocumentFormat, IItemSelector> imageHandlers = new System.Collections.Generic.Dictionary<DocumentFormat, IItemSelector>();

    public FileTypeRegistry()
    {
        // Fills both dictionaries at construction; Dictionary.Add throws on a duplicate key, so
        // each format can be registered only once per dictionary.
        OnReset();
    }

    /// <summary>
    /// Every Add call creates a new handler instance, so formats that share a handler type still
    /// get separate objects.
    /// </summary>
    protected override void OnReset()
    {
        // Xps, Epub and Tex also use the PDF handler type.
        documentHandlers.Add(DocumentFormat.Pdf, CreatePdfHandler());
        documentHandlers.Add(DocumentFormat.Xps, CreatePdfHandler());
        documentHandlers.Add(DocumentFormat.Epub, CreatePdfHandler());
        // Ps has a registered handler, so GetDocumentHandler returns UnsupportedFileHandler for it
        // instead of throwing.
        documentHandlers.Add(DocumentFormat.Ps, CreateUnsupportedHandler());
        documentHandlers.Add(DocumentFormat.Tex, CreatePdfHandler());
        documentHandlers.Add(DocumentFormat.Doc, CreateWordHandler());
        documentHandlers.Add(DocumentFormat.Docm, CreateWordHandler());
        documentHandlers.Add(DocumentFormat.Docx, CreateWordHandler());
        documentHandlers.Add(DocumentFormat.Dot, CreateWordHandler());
        documentHandlers.Add(DocumentFormat.Dotm, CreateWordHandler());
        documentHandlers.Add(DocumentFormat.Dotx, CreateWordHandler());
        documentHandlers.Add(DocumentFormat.Rtf, CreateWordHandler());
        documentHandlers.Add(DocumentFormat.Odt, CreateWordHandler());
        documentHandlers.Add(DocumentFormat.Ott, CreateWordHandler());
        documentHandlers.Add(DocumentFormat.Html, CreateWordHandler());
        documentHandlers.Add(DocumentFormat.Mht, CreateWordHandler());
        // Plain text, Csv and Garvira go to the word handler, not the spreadsheet handler.
        documentHandlers.Add(DocumentFormat.Txt, CreateWordHandler());
        documentHandlers.Add(DocumentFormat.Csv, CreateWordHandler());
        documentHandlers.Add(DocumentFormat.Garvira, CreateWordHandler());
        // Spreadsheet formats, apart from Csv and Garvira, go to WorkbookMerger.
        documentHandlers.Add(DocumentFormat.Xls, CreateSpreadsheetHandler());
        documentHandlers.Add(DocumentFormat.Xlsx, CreateSpreadsheetHandler());
        documentHandlers.Add(DocumentFormat.Xlsm, CreateSpreadsheetHandler());
        documentHandlers.Add(DocumentFormat.Xlsb, CreateSpreadsheetHandler());
        documentHandlers.Add(DocumentFormat.Ods, CreateSpreadsheetHandler());
        documentHandlers.Add(DocumentFormat.Xltm, CreateSpreadsheetHandler());
        documentHandlers.Add(DocumentFormat.Xltx, CreateSpreadsheetHandler());
        documentHandlers.Add(DocumentFormat.Xlt, CreateSpreadsheetHandler());
        documentHandlers.Add(DocumentFormat.Xlam, CreateSpreadsheetHandler());
        documentHandlers.Add(DocumentFormat.Ppt, CreateSlideHandler());
        documentHandlers.Add(DocumentFormat.Pptx, CreateSlideHandler());
        documentHandlers.Add(DocumentFormat.Pps, CreateSlideHandler());
        documentHandlers.Add(DocumentFormat.Ppsx, CreateSlideHandler());
        documentHandlers.Add(DocumentFormat.Odp, CreateSlideHandler());
        documentHandlers.Add(DocumentFormat.Otp, CreateSlideHandler());
        documentHandlers.Add(DocumentFormat.Pptm, CreateSlideHandler());
        documentHandlers.Add(DocumentFormat.Ppsm, CreateSlideHandler());
        documentHandlers.Add(DocumentFormat.Vsd, CreateDiagramHandler());
        documentHandlers.Add(DocumentFormat.Vsdx, CreateDiagramHandler());
        documentHandlers.Add(DocumentFormat.Vsdm, CreateDiagramHandler());
        documentHandlers.Add(DocumentFormat.Vssx, CreateDiagramHandler());
        documentHandlers.Add(DocumentFormat.Vssm, CreateDiagramHandler());
        documentHandlers.Add(DocumentFormat.Vtx, CreateDiagramHandler());
        documentHandlers.Add(DocumentFormat.Vstm, CreateDiagramHandler());
        documentHandlers.Add(DocumentFormat.Vdx, CreateDiagramHandler());
        documentHandlers.Add(DocumentFormat.Vstx, CreateDiagramHandler());
        documentHandlers.Add(DocumentFormat.Vsx, CreateDiagramHandler());
        // OneNote documents have their own handler.
        documentHandlers.Add(DocumentFormat.One, CreateNoteHandler());
        documentHandlers.Add(DocumentFormat.Tif, CreateTiffHandler());
        documentHandlers.Add(DocumentFormat.Tiff, CreateTiffHandler());
        // Zip, 7z, Tar and Rar all get ArchiveHandler instances.
        documentHandlers.Add(DocumentFormat.Zip, CreateArchiveHandler());
        documentHandlers.Add(DocumentFormat.SevenZ, CreateArchiveHandler());
        documentHandlers.Add(DocumentFormat.Tar, CreateArchiveHandler());
        documentHandlers.Add(DocumentFormat.Rar, CreateArchiveHandler());
        imageHandlers.Add(DocumentFormat.Bmp, CreateImageHandler());
        imageHandlers.Add(DocumentFormat.Png, CreateImageHandler());
        imageHandlers.Add(DocumentFormat.Jpg, CreateImageHandler());
        imageHandlers.Add(DocumentFormat.Jpeg, CreateImageHandler());
        imageHandlers.Add(DocumentFormat.Gif, CreateImageHandler());
        imageHandlers.Add(DocumentFormat.Tif, CreateImageHandler());
        imageHandlers.Add(DocumentFormat.Tiff, CreateImageHandler());
        imageHandlers.Add(DocumentFormat.Svg, CreateImageHandler());
        imageHandlers.Add(DocumentFormat.Svgz, CreateImageHandler());
        imageHandlers.Add(DocumentFormat.Emf, CreateImageHandler());
        imageHandlers.Add(DocumentFormat.Emz, CreateImageHandler());
        // Audio formats are registered in the document dictionary, not the image one.
        documentHandlers.Add(DocumentFormat.Wav, CreateAudioHandler());
        documentHandlers.Add(DocumentFormat.Mp3, CreateAudioHandler());
    }

    /// <summary>
    /// Throws FileTypeNotSupportedException for an unregistered format; otherwise returns the
    /// stored handler, so repeated calls for one format return the same object.
    /// </summary>
    public IStreamProvider3 GetDocumentHandler(DocumentFormat format)
    {
        if (!documentHandlers.ContainsKey(format))
        {
            // The message text comes from the FieldNames singleton and takes the format as its {0}
            // argument.
            string message = Singleton<FieldNames>.Instance().AlbumField;
            throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format(message, format));
        }

        return documentHandlers[format];
    }

    /// <summary>
    /// Same lookup and exception as GetDocumentHandler, but over the image dictionary only.
    /// </summary>
    public IItemSelector GetImageHandler(DocumentFormat format)
    {
        if (!imageHandlers.ContainsKey(format))
        {
            string message = Singleton<FieldNames>.Instance().AlbumField;
            throw new GalnoRas.Merger.Exceptions.FileTypeNotSupportedException(string.Format(message, format));
        }

        return imageHandlers[format];
    }

    /// <summary>
    /// Each factory method returns a new instance on every call.
    /// </summary>
    private IStreamProvider3 CreatePdfHandler()
    {
        return new PdfStreamMerger();
    }

    private IStreamProvider3 CreateWordHandler()
    {
        return new WordDocumentMerger();
    }

    private IStreamProvider3 CreateSpreadsheetHandler()
    {
        return new WorkbookMerger();
    }

    private IStreamProvider3 CreateSlideHandler()
    {
        return new SlideMerger();
    }

    private IStreamProvider3 CreateDiagramHandler()
    {
        return new DiagramMerger();
    }

    private IStreamProvider3 CreateNoteHandler()
    {
        return new OneNoteMerger();
    }

    private static IStreamProvider3 CreateTiffHandler()
    {
        return new TiffMerger();
    }

    private static IStreamProvider3 CreateArchiveHandler()
    {
        return new ArchiveHandler();
    }

    private IItemSelector CreateImageHandler()
    {
        return new ImageHandler();
    }

    private static IStreamProvider3 CreateAudioHandler()
    {
        return new AudioHandler();
    }

    private IStreamProvider3 CreateUnsupportedHandler()
    {
        return new UnsupportedFileHandler();
    }
}
