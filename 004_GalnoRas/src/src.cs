/// <summary>
/// Builds document metadata and related helper objects for several document engines. The main
/// factory runs format detection on a stream once, rejects wrong or missing passwords early, then
/// tries each detected candidate format in turn until a loader returns metadata. The other types
/// are independent of it: a stateless resource-name factory, a collector of per-page source file
/// paths, a table-of-contents entry that extracts text from an EPUB document, an ASN.1 sequence
/// with seven fixed and two optional elements, a chart-series node, a CSS
/// counter-increment/counter-reset parser, and an XMP holder that stores its packet as a RIFF
/// chunk.
/// </summary>
internal static class DocumentInfoFactory
{
    /// <summary>
    /// Returns the first metadata object any candidate loader produces. It returns null when a
    /// NotSupported candidate is reached, or when every candidate fails without a
    /// password-protected result. Password exceptions can come from the pre-checks, from the final
    /// check, or from the XPS and unknown-family branches.
    /// </summary>
    internal static GalnoRas.Editor.Metadata.IDocumentInfo OpenDocumentInfo(
      System.IO.Stream inputStream,
      string password,
      OfficeDocumentsContainer fileActionsUtilities,
      ILogger2 globalOptions)
    {
        // Every assignment below is followed at once by a return, so this variable is still null
        // if execution reaches the end of the method.
        GalnoRas.Editor.Metadata.IDocumentInfo documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) null;
        // Detection runs once, with the password. Its words, cells and slides results decide both
        // the pre-checks and which password each loader receives.
        FormatDetector4.DetectionResult detectionResult = FormatDetector4.DetectFormat(inputStream, password, globalOptions);
        if (!string.IsNullOrEmpty(password))
        {
            // The password counts as wrong only when all three detectors report encryption and the
            // slides detector did not also recognize the file. For example, if words and cells are
            // encrypted but slides recognized the file, execution falls through to the loaders.
            // The message masks the password with one asterisk per character, so "abc" shows as
            // "***".
            if (detectionResult.GetWordsResult().IsEncrypted() && detectionResult.GetCellsResult().IsEncrypted() && detectionResult.GetSlidesResult().IsEncrypted() && !detectionResult.GetSlidesResult().IsRecognized())
                throw new GalnoRas.Editor.IncorrectPasswordException(string.Format("Document is password-protected, but specified password '{0}' is incorrect", (object) new string('*', password.Length)));
        }
        // This uses the same all-encrypted condition as the check above, applied when the password
        // is null or empty, and reports that a password is required.
        if (string.IsNullOrEmpty(password) && detectionResult.GetWordsResult().IsEncrypted() && detectionResult.GetCellsResult().IsEncrypted() && detectionResult.GetSlidesResult().IsEncrypted() && !detectionResult.GetSlidesResult().IsRecognized())
            throw new GalnoRas.Editor.PasswordRequiredException("Document is password-protected, but password is not specified");
        // Counts loader attempts that reported PasswordProtected. It is only tested for being
        // non-zero after the loop.
        byte num = 0;
        // Groups are visited in the order the detection result enumerates them, and formats within
        // a group in list order. The first loader that succeeds ends the whole search.
        foreach (System.Collections.Generic.KeyValuePair<byte, NonEmptyList<DocumentFormat3>> keyValuePair in detectionResult.GetFormatCandidates())
        {
            foreach (DocumentFormat3 format in keyValuePair.Value)
            {
                switch (format.GetFamily())
                {
                    // A NotSupported candidate stops the search with null at once. Later
                    // candidates are not tried and the final password check is skipped.
                    case SourceFileKind.NotSupported:
                        return (GalnoRas.Editor.Metadata.IDocumentInfo) null;
                    case SourceFileKind.Words:
                        // The password is forwarded only when the words detector flagged
                        // encryption; otherwise the loader gets null.
                        OperationResult3<GalnoRas.Editor.Metadata.WordProcessingDocumentInfo> wordsResult = DocumentInfoLoader.ReadWordProcessingInfo(inputStream, detectionResult.GetWordsResult().IsEncrypted() ? password : (string) null, fileActionsUtilities, globalOptions);
                        if (wordsResult.GetStatus() == OperationResult2.Success)
                        {
                            documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) wordsResult.GetValue();
                            return documentInfo;
                        }
                        else if (wordsResult.GetStatus() == OperationResult2.PasswordProtected)
                        {
                            // PasswordProtected results are counted and the loop moves to the next
                            // candidate. Any other failed status is skipped without being counted.
                            ++num;
                            continue;
                        }
                        else
                            continue;
                    case SourceFileKind.Cells:
                        // Uses the same rule as the word-processing branch, but the password is
                        // gated on the cells detector's encryption flag.
                        OperationResult3<GalnoRas.Editor.Metadata.SpreadsheetDocumentInfo> cellsResult = DocumentInfoLoader.ReadSpreadsheetInfo(inputStream, detectionResult.GetCellsResult().IsEncrypted() ? password : (string) null, fileActionsUtilities, globalOptions);
                        if (cellsResult.GetStatus() == OperationResult2.Success)
                        {
                            documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) cellsResult.GetValue();
                            return documentInfo;
                        }
                        else if (cellsResult.GetStatus() == OperationResult2.PasswordProtected)
                        {
                            ++num;
                            continue;
                        }
                        else
                            continue;
                    case SourceFileKind.Pdf:
                        // Within the Pdf family only the Pdf format is loaded. Xps throws
                        // InvalidFormatException, and any other member moves on to the next
                        // candidate.
                        if (format == DocumentFormat3.Pdf)
                        {
                            // The PDF reader always receives the password, whatever the detectors
                            // reported. A result without a value moves to the next candidate and
                            // is not counted as a password failure.
                            GalnoRas.Editor.Metadata.FixedLayoutDocumentInfo? asterisk = DocumentInfoLoader.ReadPdfInfo(inputStream, password, globalOptions);
                            if (asterisk.HasValue)
                            {
                                documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) asterisk.Value;
                                return documentInfo;
                            }
                            else
                                continue;
                        }
                        else if (format == DocumentFormat3.Xps)
                            throw new GalnoRas.Editor.InvalidFormatException("Editing documents in unsupported XPS format will be deprecated and removed after version 24.9.");
                        else
                            continue;
                    case SourceFileKind.Slides:
                        // The presentation info takes its format and encryption flag from the
                        // slides detector, not from the candidate format. Its size is the full
                        // stream length.
                        int? nullable1 = DocumentInfoLoader.ReadSlideCount(inputStream, password, fileActionsUtilities, globalOptions);
                        if (nullable1.HasValue)
                        {
                            DocumentFormat3 fromFileType = detectionResult.GetSlidesResult().GetFileFormat();
                            int pageCount = nullable1.Value;
                            documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) new GalnoRas.Editor.Metadata.PresentationDocumentInfo(fromFileType.ToPresentationFormat(), pageCount, inputStream.Length, detectionResult.GetSlidesResult().IsEncrypted(), fileActionsUtilities.GetPresentation());
                            return documentInfo;
                        }
                        else
                            continue;
                    case SourceFileKind.Email:
                        // E-mail needs no loader: the info holds only the mapped format and the
                        // stream length, so this branch always returns.
                        documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) new GalnoRas.Editor.Metadata.EmailDocumentInfo(format.ToEmailFormat(), inputStream.Length);
                        return documentInfo;
                    case SourceFileKind.Markdown:
                        // A null page count means the markup could not be read, and the next
                        // candidate is tried.
                        int? nullable2 = DocumentInfoLoader.ReadMarkupPageCount(inputStream, format, fileActionsUtilities, globalOptions);
                        if (nullable2.HasValue)
                        {
                            documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) new GalnoRas.Editor.Metadata.MarkdownDocumentInfo(nullable2.Value, inputStream.Length);
                            return documentInfo;
                        }
                        else
                            continue;
                    case SourceFileKind.WordsEbook:
                        // E-books use the same markup page counter as Markdown; only the format
                        // stored in the info differs.
                        int? nullable3 = DocumentInfoLoader.ReadMarkupPageCount(inputStream, format, fileActionsUtilities, globalOptions);
                        if (nullable3.HasValue)
                        {
                            documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) new GalnoRas.Editor.Metadata.EbookDocumentInfo(format.ToEBookFormat(), nullable3.Value, inputStream.Length);
                            return documentInfo;
                        }
                        else
                            continue;
                    case SourceFileKind.Text:
                        // The encoding comes from the words detection result when one exists;
                        // otherwise null is passed on unchanged.
                        System.Text.Encoding encoding = detectionResult.GetWordsResult() != null ? detectionResult.GetWordsResult().GetEncoding() : (System.Text.Encoding) null;
                        // Xml, Html, Mhtml, Chm and Json map to their matching textual formats,
                        // and any other Text-family format becomes Txt. The Text family therefore
                        // always returns here.
                        if (format == DocumentFormat3.Xml)
                        {
                            documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) new GalnoRas.Editor.Metadata.TextualDocumentInfo(GalnoRas.Editor.Formats.TextualFormats.Xml, inputStream.Length, encoding);
                            return documentInfo;
                        }
                        else if (format == DocumentFormat3.Html)
                        {
                            documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) new GalnoRas.Editor.Metadata.TextualDocumentInfo(GalnoRas.Editor.Formats.TextualFormats.Html, inputStream.Length, encoding);
                            return documentInfo;
                        }
                        else if (format == DocumentFormat3.Mhtml)
                        {
                            documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) new GalnoRas.Editor.Metadata.TextualDocumentInfo(GalnoRas.Editor.Formats.TextualFormats.Mhtml, inputStream.Length, encoding);
                            return documentInfo;
                        }
                        else if (format == DocumentFormat3.Chm)
                        {
                            documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) new GalnoRas.Editor.Metadata.TextualDocumentInfo(GalnoRas.Editor.Formats.TextualFormats.Chm, inputStream.Length, encoding);
                            return documentInfo;
                        }
                        else if (format == DocumentFormat3.Json)
                        {
                            documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) new GalnoRas.Editor.Metadata.TextualDocumentInfo(GalnoRas.Editor.Formats.TextualFormats.Json, inputStream.Length, encoding);
                            return documentInfo;
                        }
                        else
                        {
                            documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) new GalnoRas.Editor.Metadata.TextualDocumentInfo(GalnoRas.Editor.Formats.TextualFormats.Txt, inputStream.Length, encoding);
                            return documentInfo;
                        }
                    // This family is probed by trying the word-processing reader, then the
                    // spreadsheet reader, then the slide counter, each given the password
                    // unconditionally. Unlike the dedicated branches, PasswordProtected results
                    // here are not counted.
                    case SourceFileKind.SomeoneAspose:
                        OperationResult3<GalnoRas.Editor.Metadata.WordProcessingDocumentInfo> document1 = DocumentInfoLoader.ReadWordProcessingInfo(inputStream, password, fileActionsUtilities, globalOptions);
                        if (document1.GetStatus() == OperationResult2.Success)
                        {
                            documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) document1.GetValue();
                            return documentInfo;
                        }
                        else
                        {
                            // Reached for any non-Success word-processing status, including
                            // PasswordProtected.
                            OperationResult3<GalnoRas.Editor.Metadata.SpreadsheetDocumentInfo> workbook1 = DocumentInfoLoader.ReadSpreadsheetInfo(inputStream, password, fileActionsUtilities, globalOptions);
                            if (workbook1.GetStatus() == OperationResult2.Success)
                            {
                                documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) workbook1.GetValue();
                                return documentInfo;
                            }
                            else
                            {
                                // If the slide count is also null, all three probes failed and the
                                // next candidate is tried. The format again comes from the slides
                                // detector.
                                int? nullable4 = DocumentInfoLoader.ReadSlideCount(inputStream, password, fileActionsUtilities, globalOptions);
                                if (nullable4.HasValue)
                                {
                                    DocumentFormat3 fileType = detectionResult.GetSlidesResult().GetFileFormat();
                                    int slidesCount = nullable4.Value;
                                    documentInfo = (GalnoRas.Editor.Metadata.IDocumentInfo) new GalnoRas.Editor.Metadata.PresentationDocumentInfo(fileType.ToPresentationFormat(), slidesCount, inputStream.Length, detectionResult.GetSlidesResult().IsEncrypted(), fileActionsUtilities.GetPresentation());
                                    return documentInfo;
                                }
                                else
                                    continue;
                            }
                        }
                    case SourceFileKind.Epub:
                    default:
                        // Epub and any family not listed above throw, reporting the numeric family
                        // value.
                        throw new System.ComponentModel.InvalidEnumArgumentException("format.Target", (int) format.GetFamily(), typeof (SourceFileKind));
                }
            }
        }
        // Reached only when no candidate produced metadata. A password exception is raised only if
        // some loader returned PasswordProtected and at least one detector flagged encryption. For
        // example, a word-processing load reporting PasswordProtected (num becomes 1) on a
        // words-encrypted file throws here instead of returning null.
        if ((int) num > 0 && (detectionResult.GetWordsResult().IsEncrypted() || detectionResult.GetCellsResult().IsEncrypted() || detectionResult.GetSlidesResult().IsEncrypted()))
        {
            // The choice of exception depends only on whether a non-empty password was supplied.
            if (string.IsNullOrEmpty(password))
                throw new GalnoRas.Editor.PasswordRequiredException("Document is password-protected, but password is not specified");
            throw new GalnoRas.Editor.IncorrectPasswordException(string.Format("Document is password-protected, but specified password '{0}' is incorrect", (object) new string('*', password.Length)));
        }
        // Always null at this point, since every successful branch has already returned.
        return documentInfo;
    }
}
/// <summary>
/// Creates viewer resources whose names are all produced by ResourceNameResolver, optionally marked
/// as shared.
/// </summary>
internal sealed class ResourceFactory2 : IResourceProvider
{
    /// <summary>
    /// The class has no instance state, so a single shared instance serves all callers.
    /// </summary>
    public static readonly IResourceProvider Instance = (IResourceProvider) new ResourceFactory2();

    public string NormalizeName(string filePath)
    {
        return ResourceNameResolver.GetNameFormat(filePath);
    }

    public GalnoRas.Viewer.Results.Resource CreateResource(
      string filePath,
      bool isShared)
    {
        return new GalnoRas.Viewer.Results.Resource(ResourceNameResolver.GetNameFormat(filePath), isShared);
    }

    /// <summary>
    /// Uses the file type's extension as the input to the name formatter, in place of a path.
    /// </summary>
    public GalnoRas.Viewer.Results.Resource CreateResource(
      GalnoRas.Viewer.FileType fileType,
      bool isShared)
    {
        return new GalnoRas.Viewer.Results.Resource(ResourceNameResolver.GetNameFormat(fileType.Extension), isShared);
    }

    public GalnoRas.Viewer.Results.Resource CreateResource(
      string filePath,
      int pageNumber,
      bool isShared)
    {
        // Page-specific resources get their name from the indexed formatter, which combines the
        // path with the page number.
        return new GalnoRas.Viewer.Results.Resource(ResourceNameResolver.GetIndexedNameFormat(filePath, pageNumber), isShared);
    }
}
/// <summary>
/// Appends the paths of per-page source data files, each of the form
/// "&lt;directory&gt;/Source/&lt;n&gt;.dat", to a caller-owned list.
/// </summary>
internal static class SourceFileCollector
{
    /// <summary>
    /// When text storage settings are set, each modified page that has child ids contributes its
    /// children first. After that, all modified pages are added. A page that is both a child and a
    /// modified page is added twice, because the list is not deduplicated.
    /// </summary>
    public static void CollectSourcePaths(
      SearchIndex4 loadOptions,
      System.Collections.Generic.Dictionary<int, bool> pageWasModified,
      System.Collections.Generic.List<string> fileNames)
    {
        // With null TextStorageSettings nothing is added, and the list is left as it was.
        if (loadOptions.GetSettings().TextStorageSettings != null)
        {
            // Only the dictionary keys are used, so pages are included whether their flag is true
            // or false.
            foreach (int index in pageWasModified.Keys)
            {
                if (loadOptions.GetChildIds().ContainsKey(index))
                {
                    System.Collections.Generic.List<int> intList = loadOptions.GetChildIds()[index];
                    SourceFileCollector.AddSourcePaths(loadOptions, (System.Collections.Generic.IEnumerable<int>) intList, fileNames);
                }
            }
            SourceFileCollector.AddSourcePaths(loadOptions, (System.Collections.Generic.IEnumerable<int>) pageWasModified.Keys, fileNames);
        }
    }

    private static void AddSourcePaths(
      SearchIndex4 loadOptions,
      System.Collections.Generic.IEnumerable<int> pageNumbers,
      System.Collections.Generic.List<string> fileNames)
    {
        // The Source folder path is computed once per call and shared by every page number in it.
        string path1 = System.IO.Path.Combine(loadOptions.GetDirectory(), "Source");
        foreach (int num in pageNumbers)
        {
            // The invariant culture keeps the digits culture-neutral: page 12 becomes "12.dat",
            // giving "<directory>/Source/12.dat".
            string path2 = num.ToString((System.IFormatProvider) System.Globalization.CultureInfo.InvariantCulture) + ".dat";
            string file = System.IO.Path.Combine(path1, path2);
            fileNames.Add(file);
        }
    }
}
/// <summary>
/// A table-of-contents entry that keeps the EPUB document it belongs to, so it can extract its own
/// text later.
/// </summary>
internal sealed class DocumentTocItem2 : GalnoRas.Parser.Data.TocItem
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly EpubDocument document;

    public DocumentTocItem2(EpubDocument documentFormat, int depth, string text, int? pageIndex)
      : base(depth, text, pageIndex)
    {
      // The document is required, because ExtractText reads it unconditionally.
      if (documentFormat == null)
        throw new System.ArgumentNullException(nameof (documentFormat));
      this.document = documentFormat;
    }

    public override System.IO.TextReader ExtractText()
    {
      int? pageIndex = this.PageIndex;
      // Entries without a page index have no text to extract, so the call throws.
      if (!pageIndex.HasValue)
        throw new System.InvalidOperationException();
      // The extractor is always built from the document's first spine item together with this
      // entry's page index.
      return (System.IO.TextReader) new HtmlFormattedTextExtractor(this.document, this.document.GetSpineItems()[0], this.PageIndex, null);
    }
}
/// <summary>
/// An ASN.1 sequence of seven mandatory elements followed by up to two optional trailing elements,
/// which can be decoded from and re-encoded to a DER sequence.
/// </summary>
internal sealed class ObjectSequence2 : AsnEncodable
{
    internal readonly OctetStringWrapper identifier;
    internal readonly ChoiceHolder nameValue;
    internal readonly ObjectWrapper2 booleanFlag;
    internal readonly CssValueTerm dateValue;
    internal readonly OctetStringWrapper number;
    internal readonly TwoPartSequence array;
    internal readonly EncodableSequence Dictionary;
    internal readonly DerBitString marker;
    internal readonly Asn1Extension reference;

    private ObjectSequence2(EncodableSequence seq)
    {
      // Sizes 7 to 9 are accepted, so 6 or 10 elements throw. Positions 0 to 6 are mandatory and
      // parsed strictly by position.
      if (seq.GetCount() < 7 || seq.GetCount() > 9)
        throw new System.ArgumentException("Bad sequence size: " + (object) seq.GetCount());
      this.identifier = OctetStringWrapper.FromObject((object) seq[0]);
      this.nameValue = ChoiceHolder.FromObject((object) seq[1]);
      this.booleanFlag = ObjectWrapper2.From((object) seq[2]);
      this.dateValue = CssValueTerm.CreateFromObject((object) seq[3]);
      this.number = OctetStringWrapper.FromObject((object) seq[4]);
      this.array = TwoPartSequence.FromObject((object) seq[5]);
      this.Dictionary = EncodableSequence.FromObject((object) seq[6]);
      // The optional elements are matched by type, not position: a bit string becomes the marker,
      // and a sequence or extension becomes the reference. Other types are ignored, and a later
      // element of the same kind replaces an earlier one.
      for (int index = 7; index < seq.GetCount(); ++index)
      {
        AsnEncodable b = seq[index];
        if (b is DerBitString)
          this.marker = DerBitString.GetInstance((object) seq[index]);
        else if (b is EncodableSequence || b is Asn1Extension)
          this.reference = Asn1Extension.GetInstance((object) seq[index]);
      }
    }

    public static ObjectSequence2 ParseStream(Asn1TaggedObject taggedObject, bool declaredExplicit)
    {
      // Unwraps the tagged object into a sequence, honouring the explicit flag, then applies the
      // same size and type rules as Parse.
      return ObjectSequence2.Parse((object) EncodableSequence.FromParser(taggedObject, declaredExplicit));
    }

    public static ObjectSequence2 Parse(object obj)
    {
      // An existing instance is returned unchanged. A raw sequence is wrapped, and any other
      // non-null object is rejected with its type name.
      if (obj is ObjectSequence2)
        return (ObjectSequence2) obj;
      return obj is EncodableSequence ? new ObjectSequence2((EncodableSequence) obj) : throw new System.ArgumentException("unknown object in factory: " + obj.GetType().Name, nameof (obj));
    }

    public OctetStringWrapper GetIdentifier() => this.identifier;

    public ChoiceHolder GetNameValue() => this.nameValue;

    public ObjectWrapper2 GetBooleanFlag() => this.booleanFlag;

    public CssValueTerm GetDateValue() => this.dateValue;

    public OctetStringWrapper GetNumber() => this.number;

    public TwoPartSequence GetArray() => this.array;

    public EncodableSequence GetDictionary() => this.Dictionary;

    public DerBitString GetMarker() => this.marker;

    public Asn1Extension GetReference() => this.reference;

    public override PdfObject GetContent()
    {
      // Re-encoding always writes the seven mandatory fields in their fixed order, then the
      // marker, then the reference, each only when present.
      ItemList itemList = new ItemList(new AsnEncodable[7]
      {
        (AsnEncodable) this.identifier,
        (AsnEncodable) this.nameValue,
        (AsnEncodable) this.booleanFlag,
        (AsnEncodable) this.dateValue,
        (AsnEncodable) this.number,
        (AsnEncodable) this.array,
        (AsnEncodable) this.Dictionary
      });
      if (this.marker != null)
        itemList.AddRange(new AsnEncodable[1]
        {
          (AsnEncodable) this.marker
        });
      if (this.reference != null)
        itemList.AddRange(new AsnEncodable[1]{ (AsnEncodable) this.reference });
      return (PdfObject) new DerSequence(itemList);
    }
}
/// <summary>
/// A chart node that wraps a chart series and reports the chart-series node kind.
/// </summary>
internal sealed class ChartSeriesNode : ChartNodeBase
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ZenbeMex.Drawing.Charts.ChartSeries series;

    /// <summary>
    /// The node's initial name is taken from the series.
    /// </summary>
    internal ChartSeriesNode(ZenbeMex.Document document, ZenbeMex.Drawing.Charts.ChartSeries chartSeries)
      : base(document, chartSeries.Name)
    {
      this.series = chartSeries;
    }

    /// <summary>
    /// Renaming writes through to the underlying ZenbeMex series.
    /// </summary>
    protected override void SetName(string name) => this.series.Name = name;

    internal override NodeKind2 GetSeriesKind() => NodeKind2.ChartSeries;

    internal ZenbeMex.Drawing.Charts.ChartSeries GetSeries() => this.series;

    /// <summary>
    /// Replaces the wrapped series, so later renames are written to the new series.
    /// </summary>
    internal void SetSeries(ZenbeMex.Drawing.Charts.ChartSeries chartSeries) => this.series = chartSeries;
}
/// <summary>
/// Parses the values of the CSS counter-increment and counter-reset properties into counter lists
/// or the shared keyword instances.
/// </summary>
internal static class CounterValueParser
{
    /// <summary>
    /// Reads one simple value first. Inherit, initial and unset map to shared instances, "none" in
    /// any letter case maps to None, and a length yields null. Any other keyword falls through to
    /// parsing a counter list.
    /// </summary>
    internal static CounterIncrement ParseCounterIncrement(CssValueParser3 parser)
    {
      CssValue5 value = CssStylesheetParser.ParseSimpleValue(parser);
      if (value == null)
        return (CounterIncrement) null;
      switch (value.GetContentKind())
      {
        case CssValue5.ContentKind.Inherit:
          return CounterIncrement.Inherit;
        case CssValue5.ContentKind.Initial:
          return CounterIncrement.Initial;
        case CssValue5.ContentKind.Unset:
          return CounterIncrement.Unset;
        case CssValue5.ContentKind.Length:
          return (CounterIncrement) null;
        case CssValue5.ContentKind.Keyword:
          if (!string.Equals("none", value.GetText(), System.StringComparison.OrdinalIgnoreCase))
            break;
          return CounterIncrement.None;
        default:
          throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", (object) value.GetContentKind(), (object) (int) value.GetContentKind(), (object) "CountersRecognizer.TryParseCounterIncrement"));
      }
      // Steps back one component, so the keyword just consumed is read again as the first counter
      // name.
      parser.Rewind(1);
      System.Collections.Generic.List<CssCustomIdent> counterConditionList = CounterValueParser.ParseCounterList(parser);
      return counterConditionList == null ? (CounterIncrement) null : CounterIncrement.FromCounters(counterConditionList);
    }

    /// <summary>
    /// Mirrors ParseCounterIncrement exactly, producing CounterReset values instead.
    /// </summary>
    internal static CounterReset ParseCounterReset(CssValueParser3 parser)
    {
      CssValue5 value = CssStylesheetParser.ParseSimpleValue(parser);
      if (value == null)
        return (CounterReset) null;
      switch (value.GetContentKind())
      {
        case CssValue5.ContentKind.Inherit:
          return CounterReset.Inherit;
        case CssValue5.ContentKind.Initial:
          return CounterReset.Initial;
        case CssValue5.ContentKind.Unset:
          return CounterReset.Unset;
        case CssValue5.ContentKind.Length:
          return (CounterReset) null;
        case CssValue5.ContentKind.Keyword:
          if (!string.Equals("none", value.GetText(), System.StringComparison.OrdinalIgnoreCase))
            break;
          return CounterReset.None;
        default:
          throw new System.InvalidOperationException(string.Format("Internal error - Unknown value '{0}' ('{1}') of the 'SimpleValueContainer.ContentType' enumeration in the method '{2}'", (object) value.GetContentKind(), (object) (int) value.GetContentKind(), (object) "CountersRecognizer.TryParseCounterReset"));
      }
      parser.Rewind(1);
      System.Collections.Generic.List<CssCustomIdent> counterConditionList = CounterValueParser.ParseCounterList(parser);
      return counterConditionList == null ? (CounterReset) null : CounterReset.FromCounters(counterConditionList);
    }

    /// <summary>
    /// Works as a small state machine. The flag means a counter name is pending without a number. A
    /// second name flushes the pending one with no value, and a number attaches to the pending
    /// name. For example, "a 2 b" yields a(2) then b, while immediate end of input yields an empty
    /// list rather than null.
    /// </summary>
    private static System.Collections.Generic.List<CssCustomIdent> ParseCounterList(CssValueParser3 parser)
    {
      System.Collections.Generic.List<CssCustomIdent> objList = new System.Collections.Generic.List<CssCustomIdent>();
      bool flag = false;
      string valueBeforeIdentifier = (string) null;
      while (true)
      {
        ComponentValue2 component = parser.Next();
        switch (component.GetContentType())
        {
          // Any block or function component makes the whole value invalid.
          case ComponentValue2.ContentType2.SimpleBlock:
            return (System.Collections.Generic.List<CssCustomIdent>) null;
          case ComponentValue2.ContentType2.FunctionBlock:
            return (System.Collections.Generic.List<CssCustomIdent>) null;
        }
        ITokenProvider token = component.GetToken();
        switch (token.ValueKind())
        {
          case CssTokenKind.IdentToken:
            IdentifierToken identifierToken = (IdentifierToken) token;
            if (!flag)
            {
              valueBeforeIdentifier = identifierToken.GetValue();
              flag = true;
              continue;
            }
            CssCustomIdent identValue = new CssCustomIdent(valueBeforeIdentifier);
            valueBeforeIdentifier = identifierToken.GetValue();
            objList.Add(identValue);
            continue;
          case CssTokenKind.NumberToken:
            NumberLiteral numberLiteral = (NumberLiteral) token;
            // A float such as 1.5 rejects the value. So does a number with no pending name, as in
            // "2 a".
            if (numberLiteral.GetNumericValue().GetKind() == NumericValue.NumberKind.Float)
              return (System.Collections.Generic.List<CssCustomIdent>) null;
            if (!flag)
              return (System.Collections.Generic.List<CssCustomIdent>) null;
            flag = false;
            CssCustomIdent identValue1 = new CssCustomIdent(valueBeforeIdentifier, numberLiteral.GetNumericValue().GetIntValue());
            valueBeforeIdentifier = (string) null;
            objList.Add(identValue1);
            continue;
          case CssTokenKind.WhitespaceToken:
            continue;
          case CssTokenKind.SemicolonToken:
          // A name still pending at the end is added without a value. A semicolon is pushed back
          // so the caller can consume it.
          case CssTokenKind.EofToken:
            if (valueBeforeIdentifier != null)
            {
              CssCustomIdent lastValue = new CssCustomIdent(valueBeforeIdentifier);
              objList.Add(lastValue);
            }
            if (token.ValueKind() == CssTokenKind.SemicolonToken)
              parser.Rewind(1);
            return objList;
          default:
            // Any other token, such as a comma or a string, makes the value invalid.
            return (System.Collections.Generic.List<CssCustomIdent>) null;
        }
      }
    }
}
/// <summary>
/// Stores an XMP packet as a named chunk of the RIFF reader, looked up by the key from GetXmpKey
/// and named-data index 1.
/// </summary>
internal class XmpMetadataHolder : RiffReader, IXmpHolder
{
    /// <summary>
    /// Subclasses can override the chunk key; every XMP operation here goes through this method.
    /// </summary>
    internal virtual string GetXmpKey() => "_PMX";

    public bool HasXmpPacket()
    {
      string identifier = this.GetXmpKey();
      int namedDataIndex = 1;
      return this.FindChunk(identifier, namedDataIndex) != null;
    }

    public GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper XmpPacket()
    {
      DataChunk chunk = this.FindChunk(this.GetXmpKey(), 1);
      // Returns null when no chunk exists. Otherwise the chunk bytes are loaded into a packet
      // wrapper.
      return chunk == null ? (GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper) null : new XmpPacketLoader(chunk.GetData()).GetPacketWrapper();
    }

    public virtual void SetXmpPacket(
      GalnoRas.Metadata.Standards.Xmp.XmpPacketWrapper value)
    {
      // Called for its side effect: it removes any existing XMP chunk before the new one is
      // appended. Its result is ignored.
      this.IsXmpDirty();
      // The packet text is converted to bytes by the holder's converter.
      byte[] bytes = this.GetConverter().GetBytes(value.GetXmpRepresentation());
      this.AppendChunk(this.GetXmpKey(), bytes);
    }

    public virtual bool IsXmpDirty()
    {
      string identifier = this.GetXmpKey();
      int namedDataIndex = 1;
      // Returns what RemoveChunk reports for the XMP key and index 1. This is the same call
      // SetXmpPacket makes, so calling this method also changes the chunk list.
      return this.RemoveChunk(identifier, namedDataIndex);
    }
}
