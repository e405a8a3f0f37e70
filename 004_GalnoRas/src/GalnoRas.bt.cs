/*
 * Holds several separate internal helpers with no state shared between them. A comparison factory
 * turns text fragments into record sets, marking each row's change type by matching its foreground
 * color against the option styles. A reader fills one field per Size() value of an encoded
 * sequence, and static accessors check and evaluate single-step expressions. A PDF converter saves
 * whole documents or single pages, optionally dropping compliance and converting format, and a
 * note helper loads, trims and re-saves documents with passwords. A block reader, a layout tree
 * node and a 64-bit value holder complete the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

/// <summary>
/// Builds the concrete comparison-result objects behind IDocumentElementFactory; every method
/// returns a fresh instance, so callers never share results.
/// </summary>
internal sealed class ComparisonResultFactory : IDocumentElementFactory {
    /// <summary>
    /// The fourth TextSegmentItem argument is always null here.
    /// </summary>
    public StyleChangeBase CreateChange(GalnoRas.Comparison.Options.ChangeType type, ITextRunFormat style, string value) {
        return new TextSegmentItem(type, style, value, null);
    }

    public IRecordSet CreateFragment() {
        return new ChangeSet();
    }

    public IMatrixHolder CreateStyle() {
        return new TableComparisonResult();
    }

    public IMetadataBlock CreateEmptyPage() {
        // All four corners sit at the origin, giving a zero-size quad for an empty page.
        return new CellDiff(new Quad(new PathPoint(0.0, 0.0), new PathPoint(0.0, 0.0), new PathPoint(0.0, 0.0), new PathPoint(0.0, 0.0), false));
    }

    public ShapeStyleBase CreateRectangle(double left, double top, double width, double height) {
        return new Quad(left, top, width, height);
    }

    public IMeasurable2 CreatePoint(double x, double y) {
        return new PathPoint(x, y);
    }

    public AlignedItem CreateAlignedItem() {
        return new AnnotationChange();
    }

    /// <summary>
    /// Rebuilds textInfo's rows from the fragment's segments, tags each row by color and gives the
    /// clone the fragment's rectangle as layout.
    /// </summary>
    public IRecordSet ApplyFragmentStyles(object segment, IRecordSet textInfo, GalnoRas.Comparison.Options.CompareOptions comparisonOptions) {
        DraneZo.Text.TextFragment textFragment = segment as DraneZo.Text.TextFragment;
        // A segment that is not a TextFragment yields an empty ChangeSet, whereas a clone that is
        // not an IRecordSet yields null; callers must handle both.
        if (textFragment == null)
            return new ChangeSet();
        var clone = textInfo.Clone() as IRecordSet;
        if (clone == null)
            return null;
        // The clone keeps textInfo's other data but starts with no rows, so only the fragment's
        // segments end up in it.
        clone.Rows().Clear();
        foreach (DraneZo.Text.TextSegment textSegment in textFragment.Segments) {
            TextSegmentItem properties = new TextSegmentItem(textSegment);
            clone.Rows().Add(properties);
            // Colors are tested in the order deleted, inserted, changed, so if two styles share a
            // color the earlier one wins; a row matching none keeps whatever change type
            // TextSegmentItem set.
            if (((ITextRunFormat)clone.Rows()[clone.Rows().Count - 1].GetFormatting()).ForegroundColor == comparisonOptions.DeletedItemStyle.FontColor)
                clone.Rows()[clone.Rows().Count - 1].SetChangeType(GalnoRas.Comparison.Options.ChangeType.Deleted);
            else if (((ITextRunFormat)clone.Rows()[clone.Rows().Count - 1].GetFormatting()).ForegroundColor == comparisonOptions.InsertedItemStyle.FontColor)
                clone.Rows()[clone.Rows().Count - 1].SetChangeType(GalnoRas.Comparison.Options.ChangeType.Inserted);
            else if (((ITextRunFormat)clone.Rows()[clone.Rows().Count - 1].GetFormatting()).ForegroundColor == comparisonOptions.ChangedItemStyle.FontColor)
                clone.Rows()[clone.Rows().Count - 1].SetChangeType(GalnoRas.Comparison.Options.ChangeType.Modified);
        }
        ((ChangeElement)clone).SetLayout(new Quad(textFragment.Rectangle.LLX, textFragment.Rectangle.LLY, textFragment.Rectangle.Width, textFragment.Rectangle.Height));
        // Layout is taken as lower-left X and Y plus width and height of the fragment rectangle.
        return clone;
    }

    /// <summary>
    /// Without items the default collection is built; with items the second constructor argument is
    /// null.
    /// </summary>
    public IMetadataList CreateCollection(List<IRecordSet> items = null)
 => items == null ? new HeaderFooterChangeInfo() : new HeaderFooterChangeInfo(items, null);
}

/// <summary>
/// Holds one int that starts at 0 until SetValue is called.
/// </summary>
internal sealed class StateHolder : ChildListBase {
    private int _value;

    public int GetValue() {
        return _value;
    }

    public void SetValue(int value) {
        _value = value;
    }
}

/// <summary>
/// Keeps the parsed sequence and one field per accepted Size() value, 0 to 9.
/// </summary>
internal sealed class PackedRecordReader : AsnEncodable {
    private readonly EncodableSequence sequence;
    private readonly OctetStringWrapper zeroTagValue;
    private readonly OctetStringWrapper oneTagValue;
    private readonly CssValueTerm twoTagValue;
    private readonly IssuerName threeTagValue;
    private readonly ValuePair3 fourTagValue;
    private readonly IssuerName fiveTagValue;
    private readonly KeyParameterPair2 sixTagValue;
    private readonly DerBitString sevenTagValue;
    private readonly DerBitString eightTagValue;
    private readonly Asn1Extension nineTagValue;

    /// <summary>
    /// Each element must be an Asn1TaggedObject, as the foreach casts it. A repeated Size()
    /// overwrites the earlier field, and a value not present leaves its field null.
    /// </summary>
    private PackedRecordReader (EncodableSequence seq)
    {
        sequence = seq;
        foreach (Asn1TaggedObject tagged in seq) {
            switch (tagged.Size ( )) {
            case 0:
                zeroTagValue = OctetStringWrapper.GetInstance (tagged, false);
                continue;
            case 1:
                oneTagValue = OctetStringWrapper.GetInstance (tagged, false);
                continue;
            case 2:
                twoTagValue = CssValueTerm.CreateFromTerm (tagged, false);
                continue;
            case 3:
                // Cases 3 and 5 pass true as the second argument, all other cases pass false.
                threeTagValue = IssuerName.GetInstance (tagged, true);
                continue;
            case 4:
                // Case 4 is first read as an EncodableSequence and then turned into a ValuePair3.
                fourTagValue = ValuePair3.FromObject (EncodableSequence.FromParser (tagged, false));
                continue;
            case 5:
                fiveTagValue = IssuerName.GetInstance (tagged, true);
                continue;
            case 6:
                sixTagValue = KeyParameterPair2.FromTaggedObject (tagged, false);
                continue;
            case 7:
                sevenTagValue = DerBitString.GetInstance (tagged, false);
                continue;
            case 8:
                eightTagValue = DerBitString.GetInstance (tagged, false);
                continue;
            case 9:
                nineTagValue = Asn1Extension.GetInstance (tagged, false);
                continue;
            default:
                // Any Size() outside 0 to 9 stops parsing with an ArgumentException naming "seq".
                throw new ArgumentException ("unknown tag: " + tagged.Size ( ), "seq");
            }
        }
    }

    /// <summary>
    /// An existing reader comes back as is, null gives null, and anything else is parsed as a new
    /// sequence.
    /// </summary>
    public static PackedRecordReader Wrap (object obj)
 =>obj is PackedRecordReader ? (PackedRecordReader)obj : obj == null ? null : new PackedRecordReader(EncodableSequence.FromObject(obj));

    /// <summary>
    /// Assumes the Size 0 element was present; otherwise zeroTagValue is null.
    /// </summary>
    public int GetZeroTagValueAsInt ()
 =>zeroTagValue.ToBigInteger ( ).IntValue ( );

    public OctetStringWrapper GetOneTagValue () {
        return oneTagValue;
    }

    public CssValueTerm GetTwoTagValue () {
        return twoTagValue;
    }

    public IssuerName GetThreeTagValue () {
        return threeTagValue;
    }

    public ValuePair3 GetFourTagValue () {
        return fourTagValue;
    }

    public IssuerName GetFiveTagValue () {
        return fiveTagValue;
    }

    public KeyParameterPair2 GetSixTagValue () {
        return sixTagValue;
    }

    public DerBitString GetSevenTagValue () {
        return sevenTagValue;
    }

    public DerBitString GetEightTagValue () {
        return eightTagValue;
    }

    public Asn1Extension GetNineTagValue () {
        return nineTagValue;
    }

    /// <summary>
    /// Returns the sequence exactly as it was read, not one rebuilt from the fields.
    /// </summary>
    public override PdfObject GetContent () {
        return sequence;
    }
}

internal sealed class FieldAccessors {
    /// <summary>
    /// Like GetSingleArgField, but also requires Source().IsPending() to be true.
    /// </summary>
    internal static ResultBundle GetValidField (ResolvableNode o) {
        ResultBundle result = GetSingleArgField (o);
        if (result == null)
            return null;
        if (!result.Source ( ).IsPending ( ))
            return null;
        return result;
    }

    /// <summary>
    /// Accepts a single-argument field only if its result type, after ResolveNullableType, is
    /// assignable to IComparable.
    /// </summary>
    internal static ResultBundle GetComparableField (ResolvableNode o) {
        ResultBundle literalValue = GetSingleArgField (o);
        if (literalValue == null)
            return null;
        Type type = ReflectionHelper3.ResolveNullableType (literalValue.Source ( ).GetResultType ( ));
        if (!typeof (System.IComparable).IsAssignableFrom (type))
            return null;
        return literalValue;
    }

    /// <summary>
    /// Base check used by the other two: exactly one step and a non-void result type, otherwise
    /// null.
    /// </summary>
    internal static ResultBundle GetSingleArgField (ResolvableNode node) {
        ResultBundle literalValue = node.GetTypeInfo ( );
        if (literalValue == null)
            return null;
        if (literalValue.Steps ( ).Length != 1)
            return null;
        if (TypeHelpers.IsVoidType (literalValue.Source ( ).GetResultType ( )))
            return null;
        return literalValue;
    }

    /// <summary>
    /// Expects a bundle that passed GetSingleArgField, so Steps()[0] exists.
    /// </summary>
    internal static object EvaluateField (ResultBundle operation,
                        object subject) {
        VariableExpression argument = operation.Steps ( )[0];
        argument.SetValue (subject);
        object result = operation.Source ( ).Object ( );
        // Clearing after evaluation keeps the step from holding on to subject between calls.
        argument.Clear ( );
        return result;
    }
}

internal sealed class PdfConverter : ConversionJob {
    public PdfConverter(ConverterOptions options)
 : base (options) {
        // Default has no entry, so ConvertToFormat skips conversion for it. The field initializer
        // of formatMap runs before this body, so the map exists here.
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.PdfA_1A, DraneZo.PdfFormat.PDF_A_1A);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.PdfA_1B, DraneZo.PdfFormat.PDF_A_1B);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.PdfA_2A, DraneZo.PdfFormat.PDF_A_2A);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.PdfA_2B, DraneZo.PdfFormat.PDF_A_2B);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.PdfA_2U, DraneZo.PdfFormat.PDF_A_2U);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.PdfA_3A, DraneZo.PdfFormat.PDF_A_3A);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.PdfA_3B, DraneZo.PdfFormat.PDF_A_3B);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.PdfA_3U, DraneZo.PdfFormat.PDF_A_3U);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.PdfX_3, DraneZo.PdfFormat.PDF_X_3);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.PdfX_1A, DraneZo.PdfFormat.PDF_X_1A);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.PdfUA_1, DraneZo.PdfFormat.PDF_UA_1);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.v1_3, DraneZo.PdfFormat.v_1_3);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.v1_4, DraneZo.PdfFormat.v_1_4);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.v1_5, DraneZo.PdfFormat.v_1_5);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.v1_6, DraneZo.PdfFormat.v_1_6);
        formatMap.Add (GalnoRas.Conversion.Options.Convert.PdfFormats.v1_7, DraneZo.PdfFormat.v_1_7);
    }

    /// <summary>
    /// Built by PairFileTypes from eight source types and a single target, Pdf.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<GalnoRas.Conversion.FileTypes.FileType, GalnoRas.Conversion.FileTypes.FileType>> CanSaveTo = PairFileTypes(new GalnoRas.Conversion.FileTypes.FileType [] {GalnoRas.Conversion.FileTypes.PdfFileType.Pdf , GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Pcl , GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Ps , GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Cgm , GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Xps , GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Oxps , GalnoRas.Conversion.FileTypes.PageDescriptionLanguageFileType.Tex , GalnoRas.Conversion.FileTypes.EBookFileType.Epub},new GalnoRas.Conversion.FileTypes.FileType [] {GalnoRas.Conversion.FileTypes.PdfFileType.Pdf});
    readonly IDictionary<GalnoRas.Conversion.Options.Convert.PdfFormats, DraneZo.PdfFormat> formatMap = new Dictionary<GalnoRas.Conversion.Options.Convert.PdfFormats, DraneZo.PdfFormat>();
    /// <summary>
    /// The document must be a PdfPageStamper; its native document is saved unchanged apart from the
    /// option steps in SaveDocument.
    /// </summary>
    protected override void WriteOutput(IConvertibleDocument document, Stream stream, CancellationToken cancelToken = default(CancellationToken))
    {
        var nativeDocument = ((PdfPageStamper) document).GetNativeDocument ( );
        SaveDocument (nativeDocument, stream);
    }

    /// <summary>
    /// Copies the page at pageIndex into a new document, which the using block disposes after
    /// saving.
    /// </summary>
    protected override void WriteOutputPage(IConvertibleDocument document, Stream stream, int pageIndex, CancellationToken cancelToken = default(CancellationToken))
    {
        using (DraneZo.Document pdf = LoaderFactory2.CreatePdfDocument ( )) {
            var nativeDocument = ((PdfPageStamper) document).GetNativeDocument ( );
            var page = nativeDocument.Pages [ pageIndex ];
            pdf.Pages.Add (page);
            SaveDocument (pdf, stream);
        }
    }

    /// <summary>
    /// Compliance removal runs before format conversion, and both are skipped when the options or
    /// their PdfOptions are null; the save always uses default PdfSaveOptions.
    /// </summary>
    void SaveDocument(DraneZo.Document document,
                            Stream stream) {
        DraneZo.SaveOptions saveOptions = new DraneZo.PdfSaveOptions ( );
        GalnoRas.Conversion.Options.Convert.PdfQuavaLioptions pdfQuavaLioptions = (GalnoRas.Conversion.Options.Convert.PdfQuavaLioptions) GetQuavaLioptions ( );
        if (pdfQuavaLioptions != null)
            if (pdfQuavaLioptions.PdfOptions != null) {
                RemoveACompliance (document, pdfQuavaLioptions);
                ConvertToFormat (document, pdfQuavaLioptions);
            }
        document.Save (stream, saveOptions);
    }

    /// <summary>
    /// Returns without change for Default or any format missing from formatMap.
    /// </summary>
    private void ConvertToFormat(DraneZo.Document document, GalnoRas.Conversion.Options.Convert.PdfQuavaLioptions pdfQuavaLioptions) {
        if (pdfQuavaLioptions.PdfOptions.PdfFormat == GalnoRas.Conversion.Options.Convert.PdfFormats.Default)
            return;
        if (!formatMap.ContainsKey (pdfQuavaLioptions.PdfOptions.PdfFormat))
            return;
        DraneZo.PdfFormat destinationFormat = formatMap [ pdfQuavaLioptions.PdfOptions.PdfFormat ];
        // A PDF/UA document has its Re/Fill pairs marked as artifacts before it is converted.
        if (document.IsPdfUaCompliant)
            FixArtifacts (document);
        using (System.IO.MemoryStream logStream = new System.IO.MemoryStream ( )) {
            // Conversion errors are handled by Delete and transparency by Mix; the log stream is
            // dropped once conversion ends.
            var quavaLioptions = new DraneZo.PdfFormatConversionOptions (destinationFormat, DraneZo.ConvertErrorAction.Delete) {
                OptimizeFileSize = true,
                LogStream = logStream,
                TransparencyAction = DraneZo.ConvertTransparencyAction.Mix
            };
            document.Convert (quavaLioptions);
        }
        // Any exception from OptimizeResources is ignored, so the converted document is still
        // saved.
        try {
            document.OptimizeResources ( );
        } catch {
        }
    }

    private static void RemoveACompliance(DraneZo.Document document, GalnoRas.Conversion.Options.Convert.PdfQuavaLioptions pdfQuavaLioptions) {
        if (pdfQuavaLioptions.PdfOptions.RemovePdfACompliance)
            document.RemovePdfaCompliance ( );
    }

    /// <summary>
    /// Wraps each rectangle followed by a fill in an Artifact marked-content block, then runs a
    /// PDF/UA conversion.
    /// </summary>
    private static void FixArtifacts(DraneZo.Document document) {
        foreach (DraneZo.Page page in document.Pages) {
            List<int> indexes = new List<int> ( );
            // Positions run from 1 to Count, since i + 1 reaches Count on the last pass; the
            // Fill's position is recorded.
            for (int i = 1; i <= page.Contents.Count - 1; i++) {
                var op1 = page.Contents [ i ] as DraneZo.Operators.Re;
                var op2 = page.Contents [ i + 1 ] as DraneZo.Operators.Fill;
                if (op1 != null && op2 != null)
                    indexes.Add (i + 1);
            }
            // Working from the highest position down keeps lower recorded positions valid.
            // Example: Fills at 5 and 9; inserting at 10 and 8 first leaves the pair at 4 and 5 in
            // place.
            indexes.Sort ((a, b) => b.CompareTo (a));
            foreach (int index in indexes) {
                // RENRILIO goes in after the Fill before BDC is placed in front of the Re. Doing BDC
                // first would push the Fill one slot later, and RENRILIO would then need index + 2.
                page.Contents.Insert (index + 1, new DraneZo.Operators.RENRILIO ( ));
                // index - 1 is the Re's position, so BDC lands right before it.
                page.Contents.Insert (index - 1, new DraneZo.Operators.BDC ("Artifact"));
            }
        }
        // The conversion log goes to a MemoryStream that is not kept.
        document.Convert (new MemoryStream ( ), DraneZo.PdfFormat.PDF_UA_1, DraneZo.ConvertErrorAction.Delete);
    }
}

internal sealed class NoteConverter : NoteSaveHelper, IStreamWriter {
    /// <summary>
    /// Loads with the payload and no name, trims pages, and saves with the payload and param's
    /// name.
    /// </summary>
    public System.IO.Stream AddPassword(Stream source, NamedHub param) {
        var options = new NoteLoadOptions2(param.GetPayload(), null);
        using (var word = new NoteDocumentWrapper(source, options, true)) {
            TrimPages (word.resource);
            return SaveToStreamWithOptions (word.resource, param.GetPayload ( ), param.GetName ( ));
        }
    }

    /// <summary>
    /// Loads with payload and name, then saves with the label in place of the name.
    /// </summary>
    public System.IO.Stream UpdatePassword(Stream source, LabeledHub param) {
        var options = new NoteLoadOptions2(param.GetPayload(), param.GetName());
        using (var word = new NoteDocumentWrapper(source, options, true)) {
            TrimPages (word.resource);
            return SaveToStreamWithOptions (word.resource, param.GetPayload ( ), param.GetLabel ( ));
        }
    }

    /// <summary>
    /// Loads with payload and name, then saves with null, so no name is passed to the save.
    /// </summary>
    public System.IO.Stream RemovePassword(Stream source, DecryptRequest param) {
        var options = new NoteLoadOptions2(param.GetPayload(), param.GetName());
        using (var word = new NoteDocumentWrapper(source, options, true)) {
            TrimPages (word.resource);
            return SaveToStreamWithOptions (word.resource, param.GetPayload ( ), null);
        }
    }

    /// <summary>
    /// Returns true only when loading throws PasswordRequiredException; any other exception reaches
    /// the caller.
    /// </summary>
    public bool IsPasswordSet(Stream source, DocumentFormat param) {
        var options = new NoteLoadOptions2(param, null);
        try {
            _ = new NoteDocumentWrapper(source, options, true).resource;
        } catch (GalnoRas.Merger.Exceptions.PasswordRequiredException) {
            return true;
        }
        return false;
    }
}

internal sealed class SegmentParser : IBlockReader {
    /// <summary>
    /// Always true, so the reader never reports running out of blocks.
    /// </summary>
    public bool HasMore() {
        return true;
    }

    /// <summary>
    /// Always false, matching HasMore.
    /// </summary>
    public bool IsEnd() {
        return false;
    }

    /// <summary>
    /// Loads the index from param, then copies its settings and its stop words, as entries, into a
    /// new context.
    /// </summary>
    public SearchIndexContext ReadBlock(String param) {
        SearchIndex3 index = SearchIndex3.Load(param);
        var context = new SearchIndexContext();
        context.SetIndexSettings(index.GetSettings());
        context.SetEntries(index.GetStopWords());
        return context;
    }
}

/// <summary>
/// Tree node with parent, child and sibling links plus left and right neighbors, and grid position
/// and span fields.
/// </summary>
internal sealed class LayoutNode {
    private LongPoint bounds;
    internal double weight;
    internal StyleSet styleSet;
    internal AnchorInfo anchor;
    internal int rowIndex;
    internal int columnIndex;
    internal int rowSpan;
    internal int colSpan;
    internal LayoutNode parent;
    internal LayoutNode firstChild;
    internal LayoutNode lastChild;
    internal LayoutNode previousSibling;
    internal LayoutNode nextSibling;
    internal LayoutNode leftNeighbor;
    internal LayoutNode rightNeighbor;
    /// <summary>
    /// minimumSize, offset and padding start at (0, 0); bounds has no initializer and changes only
    /// through SetBounds.
    /// </summary>
    internal LongPoint minimumSize = new LongPoint(0L, 0L);
    internal LongPoint offset = new LongPoint(0L, 0L);
    internal LongPoint padding = new LongPoint(0L, 0L);

    public LayoutNode()
    {
    }

    internal LongPoint GetBounds ()
 =>bounds;

    internal void SetBounds (LongPoint value) {
        bounds = value;
    }
}

/// <summary>
/// Reads Payload as a big-endian signed 64-bit value.
/// </summary>
internal sealed class Int64Handler : ValueHolder3<long> {
    public override ElementDataType Kind() {
        return ElementDataType.SignedInteger;
    }

    public override long Compute() {
        return BigEndianConverter.ToInt64BigEndian (Payload ( ));
    }

    /// <summary>
    /// Label calls Compute again on each use and formats the result with ToString.
    /// </summary>
    public override string Label()
 =>Compute ( ).ToString ( );
}
