/*
 * Defines an abstract document base that holds a source stream, load and format options, an OCR
 * connector and a resource handler, and gives default behaviour that format-specific subclasses
 * override, with most virtual members returning null, empty or false. Shared helpers build on
 * those virtuals: Describe caches page text read through GetPageReader, GetHighlight cuts a
 * highlight out of that cached text through HighlightBuilder, and the OCR helpers render pages
 * with GetPageStream, pass them to the connector and scale the results back to page units.
 * ReleaseResources, reached through Dispose, disposes the source and the cached structure root.
 * The file also holds an operand that converts other operand kinds to a pointer-sized integer, and
 * a read-only holder for recognition settings.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using System.Text;
using GalnoRas.Parser.Templates;

internal abstract class DocumentBase : IDisposable, IValidator, IDescriptor
{
    /// <summary>
    /// Cache of extracted text keyed by page index, with -1 standing for the whole document; filled
    /// lazily by Describe.
    /// </summary>
    readonly Dictionary<int, string> pageTexts;

    /// <summary>
    /// Built on first call to GetStructure and kept until ReleaseResources disposes it.
    /// </summary>
    private ArchiveEntryBase structureRoot;

    private SourceInfo source;

    private LoadOptions loadOptions;

    private ByteCounter root;

    private OcrConnectorBase ocrConnector;

    private ExternalResourceHandler resourceHandler;

    protected DocumentBase(SourceInfo documentStream, ConversionContext parserOptions)
    {
        // A null source is replaced by an empty in-memory stream of unknown type, so GetSource is
        // non-null until ReleaseResources clears it.
        SetSource(documentStream ?? new SourceInfo(new MemoryStream(), FileType.Unknown));
        SetLoadOptions(parserOptions?.GetLoadOptions());
        SetRoot(parserOptions?.GetFormatOptions());
        // Falls back to a shared default connector when the options are null or supply none.
        SetOcrConnector(parserOptions?.GetOcrConnector() ?? AsposeOcrConnector.Instance);
        SetResourceHandler(parserOptions?.GetExternalHandler());

        pageTexts = new Dictionary<int, string>();
    }

    public SourceInfo GetSource()
    {
        return source;
    }
    protected void SetSource(SourceInfo value)
    {
        source = value;
    }

    public LoadOptions GetLoadOptions()
    {
        return loadOptions;
    }
    private void SetLoadOptions(LoadOptions value)
    {
        loadOptions = value;
    }

    public ByteCounter GetRoot()
    {
        return root;
    }
    private void SetRoot(ByteCounter value)
    {
        root = value;
    }

    public OcrConnectorBase GetOcrConnector()
    {
        return ocrConnector;
    }
    private void SetOcrConnector(OcrConnectorBase value)
    {
        ocrConnector = value;
    }

    public ExternalResourceHandler GetResourceHandler()
    {
        return resourceHandler;
    }
    private void SetResourceHandler(ExternalResourceHandler value)
    {
        resourceHandler = value;
    }

    public bool HasNoSource()
    {
        return GetSource() == null;
    }

    /// <summary>
    /// Finalization is suppressed before releasing, and ReleaseResources nulls each field it
    /// disposes, so a second Dispose call finds nothing left to release.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        ReleaseResources(disposing: true);
    }

    public virtual Encoding GetEncoding()
    {
        return null;
    }

    public virtual bool IsValid(string feature)
    {
        return false;
    }

    public virtual PageRenderer CreateContext(PreviewSettings settings)
    {
        return null;
    }

    public virtual Stream GetPageStream(int pageIndex, PagePreviewSettings settings)
    {
        return null;
    }

    public virtual DocumentInfo GetDocumentInfo()
    {
        return new DocumentInfo(this);
    }

    public virtual IList<PageInfo> GetPages()
    {
        return new PageInfo[0];
    }

    public virtual int GetId()
    {
        return 0;
    }

    /// <summary>
    /// The base page count is whatever GetId returns, which is 0 unless a subclass overrides it.
    /// </summary>
    public virtual int GetPageCount()
    {
        return GetId();
    }

    public virtual TextReader GetPageReader(int? pageIndex, FlagsState options)
    {
        return null;
    }

    public virtual TextReader GetPageTextReader(int? pageIndex, FormattedTextOptions2 options)
    {
        return null;
    }

    public virtual IEnumerable<SearchResult> SearchText(string keyword, ExtractionOptions2 options)
    {
        // Returns an enumerable wrapper over this document, keyword and options rather than a list
        // of finished results.
        return new SearchResultEnumerator.SearchResultEnumerable(this, keyword, options);
    }

    public virtual HighlightItem GetHighlight(int index, bool backward, NullableRange options)
    {
        int? someNumber = null;
        // Passing null to Describe selects the whole-document text, so the highlight is cut from
        // all pages joined together.
        return HighlightBuilder.CreateHighlight(Describe(someNumber), index, backward, options);
    }

    public virtual TextReader GetStructure()
    {
        if (structureRoot == null)
        {
            // The wrapped root is cached, so CreateStructureRoot runs only while the cache is
            // empty, and each call still returns a new reader over the same root.
            structureRoot = LimitingReader.Wrap(CreateStructureRoot());
        }
        if (structureRoot != null)
        {
            return new NodeXmlReader(structureRoot);
        }
        return null;
    }

    public virtual IEnumerable<TocItem> GetToc()
    {
        return null;
    }

    public virtual IEnumerable<ContainerItem> GetContainerItems()
    {
        return null;
    }

    public virtual IEnumerable<MetadataItem> GetMetadata()
    {
        return null;
    }

    public virtual IEnumerable<PageTextArea> GetTextAreas(int? pageIndex, RegionSearchOptions options)
    {
        return null;
    }

    public virtual IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PlacedBounds options)
    {
        return null;
    }

    public virtual IEnumerable<PageTableArea> GetTableAreas(int? pageIndex, LayoutCell options)
    {
        List<PageTableArea> list = new List<PageTableArea>();
        // With a page index the range holds only that page; with null it runs from 0 to GetId() -
        // 1, so a document reporting 3 covers pages 0, 1 and 2.
        var pages = new IntRangeEnumerator(pageIndex ?? 0, (pageIndex ?? (GetId() - 1)));
        while (pages.MoveNext())
        {
            int? item = pages.Current;
            var tableAreas = GetPageTableAreas(item.Value, options);
            // Pages that return null are skipped, so the result can be empty but is never null.
            if (tableAreas != null)
            {
                list.AddRange(tableAreas);
            }
        }
        return list;
    }

    public virtual IEnumerable<PageTableArea> GetPageTableAreas(int pageIndex, LayoutCell options)
    {
        var tableAreaList = new List<PageTableArea>();
        TemplateTableLayout templateTableLayout = options?.GetLayout();

        // With no template layout, the page becomes a single cell: a 600 by 800 page gets rows {0,
        // 800} and columns {0, 600}.
        if (templateTableLayout == null)
        {
            var page = GetPages()[pageIndex];
            var rows = new double[] { 0, page.Height };
            var columns = new double[] { 0, page.Width };
            templateTableLayout = new TemplateTableLayout(rows, columns);
        }

        // Text areas for the page are read with null options and placed into the layout's cells.
        PageTableArea tableArea = TableAreaBuilder.BuildTableArea(GetTextAreas(pageIndex, null), templateTableLayout);
        tableAreaList.Add(tableArea);
        return tableAreaList;
    }

    public virtual IEnumerable<PageTableArea> GetTableAreasInRectangle(int pageIndex, GalnoRas.Parser.Data.Rectangle rect)
    {
        return null;
    }

    public virtual WorksheetInfo GetWorksheetInfo(int worksheetIndex)
    {
        return null;
    }

    public virtual IEnumerable<WorksheetCell> GetWorksheetCells(int worksheetIndex, WorksheetOptions options)
    {
        return null;
    }

    public virtual IEnumerable<PageHyperlinkArea> GetHyperlinkAreas(int? pageIndex, PlacedBounds options)
    {
        return null;
    }

    public virtual IEnumerable<TemplateItem> GetTemplateItems(RecognitionOptions options)
    {
        return null;
    }

    public virtual DocumentData ExtractData(GalnoRas.Parser.Templates.Template template, ExtractionOptions options)
    {
        return null;
    }

    public virtual DocumentData ExtractCollectionData(TemplateCollection templates, ExtractionOptions options)
    {
        return null;
    }

    public virtual IEnumerable<DocumentPageData> ExtractPageData(GalnoRas.Parser.Templates.Template template, ExtractionOptions options)
    {
        return null;
    }

    public virtual DocumentData ParseForm()
    {
        return null;
    }

    public virtual IEnumerable<PageBarcodeArea> GetBarcodeAreas(int? pageIndex, RecognitionSettings2 options)
    {
        return new PageBarcodeEnumerator.PageBarcodeEnumerable(this, pageIndex, options);
    }

    public string Describe(int? pageIndex)
    {
        // A null index is stored under key -1 and turned back into null when the reader is
        // requested, so whole-document text and per-page text are cached separately.
        var index = pageIndex ?? -1;
        if (!pageTexts.ContainsKey(index))
        {
            // The reader is wrapped to limit what is read, then read to the end once and disposed;
            // later calls for the same index return the cached string without reading again.
            using (var reader = LimitedLineReader.Wrap(GetPageReader((index == - 1) ? null : (int?)index, null)))
            {
                pageTexts[index] = reader.ReadToEnd();
            }
        }
        return pageTexts[index];
    }

    public int GetPreviewDpi()
    {
        // Image sources preview at 72 DPI and all other formats at 144 DPI.
        var dpi = GetSource().Format().Format == FileFormat.Image ? 1 : 2;
        return 72 * dpi;
    }

    public PagePreviewSettings CreatePreviewOptions()
    {
        var dpi = GetPreviewDpi();
        return new PagePreviewOptions(PagePreviewFormat.Auto, dpi).ToRenderOptions();
    }

    public OcrOptionsBuilder CreateOcrPreviewOptions()
    {
        var dpi = GetPreviewDpi();
        // The OCR preview request reuses the same DPI for both the preview options and the page
        // request, so rendered pages and OCR coordinates share one scale.
        return new OcrOptions(new PagePreviewOptions(PagePreviewFormat.Auto, dpi)).ToPageRequest(dpi);
    }

    protected virtual void ReleaseResources(bool disposing)
    {
        // Each disposed field is set to null so later calls see it as released; HasNoSource
        // becomes true after this runs.
        if (GetSource() != null)
        {
            GetSource().Dispose();
           SetSource(null);
        }
        if (structureRoot != null)
        {
            structureRoot.Dispose();
            structureRoot = null;
        }
    }

    protected TextReader RecognizeText2(int? pageIndex, OcrOptionsBuilder parserOptions)
    {
        // Throws before any rendering if OCR is unavailable.
        EnsureOcrReady();

        var ocrOptions = CreateOcrOptions(parserOptions);
        // With a page index only that page is rendered and recognised; otherwise every page from 0
        // to PageCount - 1 is processed in order and each result is added as its own line.
        if (pageIndex != null)
        {
            using (var stream = GetPageStream(pageIndex.Value, parserOptions.Source()))
            {
                return new StringReader(GetOcrConnector().RecognizeText(StreamHelpers.NormalizeStream(stream), ocrOptions));
            }
        }

        var sb = new StringBuilder();
        var documentInfo = GetDocumentInfo();
        for (var i = 0; i < documentInfo.PageCount; i++)
        {
            using (var stream = GetPageStream(i, parserOptions.Source()))
            {
                sb.AppendLine(GetOcrConnector().RecognizeText(StreamHelpers.NormalizeStream(stream), ocrOptions));
            }
        }
        return new StringReader(sb.ToString());
    }

    protected IEnumerable<PageTextArea> RecognizeTextAreas2(int? pageIndex, OcrOptionsBuilder parserOptions)
    {
        EnsureOcrReady();

        // Returns null rather than an empty list when the connector cannot report text areas.
        if (!GetOcrConnector().IsTextAreasSupported)
        {
            return null;
        }

        // Page sizes are multiplied by the preview zoom so they match the rendered image the
        // connector sees; ConvertTextAreas later divides by the same factor.
        var scale = parserOptions.Source().GetZoomFactor();
        var documentInfo = GetDocumentInfo();
        var ocrOptions = CreateOcrOptions(parserOptions);

        if (pageIndex != null)
        {
            // For example, a 600 by 800 page at zoom 2 is described to the connector as 1200 by
            // 1600.
            var pageSize = new GalnoRas.Parser.Data.Size(documentInfo.Pages[pageIndex.Value].Width * scale, documentInfo.Pages[pageIndex.Value].Height * scale);
            using (var stream = GetPageStream(pageIndex.Value, parserOptions.Source()))
            {
                var textAreas = GetOcrConnector().RecognizeTextAreas(StreamHelpers.NormalizeStream(stream), new GalnoRas.Parser.Data.Page(pageIndex.Value, pageSize), ocrOptions);
                return ConvertTextAreas(textAreas, parserOptions.Source());
            }
        }

        var list = new List<PageTextArea>();
        for (int index = 0; index < documentInfo.PageCount; index++)
        {
            var pageSize = new GalnoRas.Parser.Data.Size(documentInfo.Pages[index].Width * scale, documentInfo.Pages[index].Height * scale);
            using (var stream = GetPageStream(index, parserOptions.Source()))
            {
                var textAreas = GetOcrConnector().RecognizeTextAreas(StreamHelpers.NormalizeStream(stream), new GalnoRas.Parser.Data.Page(index, pageSize), ocrOptions);
                var convertedTextAreas = ConvertTextAreas(textAreas, parserOptions.Source());
                list.AddRange(convertedTextAreas);
            }
        }
        return list;
    }

    protected IEnumerable<PageTextArea> ConvertTextAreas(IEnumerable<PageTextArea> textAreas, PagePreviewSettings previewSettings)
    {
        // Maps coordinates from rendered-image pixels back to page units by dividing by the zoom:
        // at zoom 2 a rectangle left edge of 100 becomes 50.
        var scale = previewSettings.GetZoomFactor();
        var pages = new Dictionary<int, GalnoRas.Parser.Data.Page>();
        var list = new List<PageTextArea>();
        // A null input yields an empty list, not null.
        if (textAreas != null)
            foreach (var area in textAreas)
            {
                // One Page object is created per page index and shared by every area on that page,
                // so the page size is converted once.
                if (!pages.ContainsKey(area.Page.Index))
                {
                    pages[area.Page.Index] =
                        new GalnoRas.Parser.Data.Page(area.Page.Index, new GalnoRas.Parser.Data.Size(area.Page.Size.Width / scale, area.Page.Size.Height / scale));
                }
                list.Add(
                    new PageTextArea(
                        area.Text,
                        pages[area.Page.Index],
                        new GalnoRas.Parser.Data.Rectangle(area.Rectangle.Left / scale, area.Rectangle.Top / scale, area.Rectangle.Right / scale, area.Rectangle.Bottom / scale)));
            }
        return list;
    }

    protected OcrOptions CreateOcrOptions(OcrOptionsBuilder parserOptions)
    {
        var poScale = parserOptions.Source().GetZoomFactor();
        // The requested area is given in page units and is multiplied by the zoom so it matches
        // the rendered image handed to the OCR connector.
        var area = parserOptions == null || parserOptions.Area() == null ? null : new GalnoRas.Parser.Data.Rectangle(parserOptions.Area().Left * poScale, parserOptions.Area().Top * poScale, parserOptions.Area().Right * poScale, parserOptions.Area().Bottom * poScale);
        if (parserOptions != null)
            return new OcrOptions(area, parserOptions.OcrHandler());
        return null;
    }

    protected void EnsureOcrReady()
    {
        // Both feature checks go through IsValid, which returns false in the base class, so a
        // subclass must override IsValid for OCR to work.
        if (!IsValid(ResourceStrings.GetString(844077848)) || !IsValid(ResourceStrings.GetString(844077826)))
        {
            throw new InvalidOperationException(ResourceStrings.GetString(844077884));
        }

        // Checked second, so a missing feature is reported ahead of a missing connector.
        if (GetOcrConnector() == null)
        {
            throw new InvalidOperationException(ResourceStrings.GetString(844078019));
        }
    }

    protected virtual ReadOnlyHandler CreateFormatter(FormattedTextMode formattedTextMode)
    {
        // Only the three listed modes produce a formatter; any other value throws
        // NotSupportedException.
        switch (formattedTextMode)
        {
            default:
                throw new NotSupportedException();
            case FormattedTextMode.Html:
                return new ProviderFactory();
            case FormattedTextMode.Markdown:
                return new DefaultFactories();
            case FormattedTextMode.PlainText:
                return new ScopeFactory(new BorderGlyphResolver(BorderCharSet2.BoxDrawingBorder, BorderStyle.Unicode, BorderCharSet.BoxDrawing, new FileLoadFlags(true, true, true, false)));
        }
    }

    /// <summary>
    /// Returning null here makes GetStructure return null; subclasses override it to expose a
    /// structure tree.
    /// </summary>
    protected virtual ArchiveEntryBase CreateStructureRoot()
    {
        return null;
    }
}

/// <summary>
/// Cuts a highlight around a character position in a text, limited by a maximum length, by the end
/// of the current line and optionally by a word count.
/// </summary>
internal static class HighlightBuilder
{
    public static HighlightItem CreateHighlight(string text, int index, bool backward, NullableRange options)
    {
        if (string.IsNullOrEmpty(text))
        {
            throw new ArgumentException(ResourceStrings.GetString(844075282));
        }

        // index may equal text.Length, which is the position just past the last character.
        if ((index < 0) || (index > text.Length))
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844074810));
        }

        // Rejects requests that would have no text to cover: index 0 when backward is false, or
        // the end of the text when backward is true.
        if (((index == 0) && (backward == false)) || ((index == text.Length) && (backward == true)))
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844074799));
        }

        if (options == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(844074960));
        }

        return backward ? HighlightForward(text, index, options) : HighlightBackward(text, index, options);
    }

    private static HighlightItem HighlightForward(string text, int index, NullableRange options)
    {
        // Start() caps the length in characters; when null the cap is the rest of the text from
        // index.
        var maxLength = options.Start() ?? (text.Length - index);
        var newLineIndex = text.IndexOf(Environment.NewLine, index);
        // The highlight never crosses a line break: a newline found 5 characters after index
        // limits the length to 5.
        if (newLineIndex >= 0)
        {
            maxLength = Math.Min(maxLength, newLineIndex - index);
        }

        var length = Math.Min(text.Length - index, maxLength);

        if (options.End() == null)
        {
            return new HighlightItem(index, text.Substring(index, length));
        }

        // End() is a word limit: null means no word limit, and 0 yields an empty highlight at
        // index.
        if (options.End() == 0)
        {
            return new HighlightItem(index, string.Empty);
        }

        var wordStarts = WordSpan.SplitWords(text, index, length);
        // Keeps at most End() words: with 3 words found and End() of 2, wordIndex is 1 and the
        // highlight ends where the second word ends.
        var wordIndex = Math.Min(wordStarts.Count, options.End().Value) - 1;

        return new HighlightItem(index, text.Substring(index, wordStarts[wordIndex].End() - index));
    }

    private static HighlightItem HighlightBackward(string text, int index, NullableRange options)
    {
        // Start() caps the length before index; when null the whole text before index may be
        // taken.
        var maxLength = options.Start() ?? index;
        var newLineIndex = text.LastIndexOf(Environment.NewLine, index);
        if (newLineIndex >= 0)
        {
            // Limits the length to the text between the end of the preceding line break and index,
            // so the highlight stays on one line.
            maxLength = Math.Min(maxLength, index - newLineIndex - Environment.NewLine.Length);
        }
        var length = Math.Min(index, maxLength);
        // The start is clamped at 0 so the substring never begins before the text.
        var start = Math.Max(0, index - length);

        if (options.End() == null)
        {
            return new HighlightItem(start, text.Substring(start, length));
        }

        if (options.End() == 0)
        {
            return new HighlightItem(index, string.Empty);
        }

        var wordStarts = WordSpan.SplitWords(text, start, length);
        // Counts words back from the end: with 3 words and End() of 2, wordIndex is 1, so the
        // highlight starts at the second word and runs to index, covering the last two words.
        var wordIndex = wordStarts.Count - Math.Min(wordStarts.Count, options.End().Value);
        var wordStart = wordStarts[wordIndex].Start();

        return new HighlightItem(wordStart, text.Substring(wordStart, index - wordStart));
    }
}

internal abstract partial class OperandBase
{
    /// <summary>
    /// Type code supplied by each subclass through the constructor and fixed afterwards.
    /// </summary>
    private readonly int typeCode;

    private Type valueType;

    protected OperandBase(int typeCode)
    {
        this.typeCode = typeCode;
    }

    public abstract object GetValue();

    public abstract void SetValue(object value);

    public abstract OperandBase Assign(OperandBase source);

    public abstract OperandBase Clone();
}

internal sealed partial class IntPtrOperand : OperandBase
{
    private IntPtr pointer;

    public IntPtr GetPointer()
    {
        return pointer;
    }

    public void SetPointer(IntPtr value)
    {
        pointer = value;
    }

    /// <summary>
    /// The copy gets the same pointer value and source type as this operand.
    /// </summary>
    public override OperandBase Clone()
    {
        var value = new IntPtrOperand();
        (value).SetPointer(pointer);
        (value).SetSourceType(GetSourceType());
        return value;
    }

    public override object GetValue()
    {
        return GetPointer();
    }

    public override void SetValue(object value)
    {
        // Needs a boxed IntPtr; any other boxed type makes the cast throw InvalidCastException.
        SetPointer((IntPtr)value);
    }

    public override OperandBase Assign(OperandBase source)
    {
        // The source type is copied before the value, and it stays changed even when the kind is
        // unsupported and the switch throws.
        SetSourceType(source.GetSourceType());
        switch (source.GetKind())
        {
            case OperandKind.IntPtr:
                SetPointer(((IntPtrOperand)source).GetPointer());
                break;
            case OperandKind.Byte:
                SetPointer((IntPtr)((ByteValue)source).ByteValue2());
                break;
            case OperandKind.Int16:
                SetPointer((IntPtr)((Int16Value)source).GetValue6());
                break;
            case OperandKind.Int32:
                SetPointer((IntPtr)((CountedItem)source).GetCount());
                break;
            case OperandKind.SByte:
                SetPointer((IntPtr)((SByteValue)source).GetSByte());
                break;
            case OperandKind.UInt16:
                SetPointer((IntPtr)((UInt16Value)source).Value2());
                break;
            case OperandKind.UInt32:
                // Unsigned and floating values are first converted to long and then to IntPtr;
                // float and double lose any fraction by truncating toward zero, so 3.9 becomes 3.
                SetPointer((IntPtr)(long)((UnsignedIntValue)source).GetValue4());
                break;
            case OperandKind.Int64:
                SetPointer((IntPtr)((Int64Value)source).Value());
                break;
            case OperandKind.UInt64:
                SetPointer((IntPtr)(long)((UnsignedLongValue)source).GetValue5());
                break;
            case OperandKind.Object:
                SetPointer((IntPtr)((ValueCell)source).GetValue3());
                break;
            case OperandKind.Single:
                SetPointer((IntPtr)(long)((FloatValue)source).GetFloatValue());
                break;
            case OperandKind.Enum:
                // Enum values are first turned into a 64-bit integer through Convert.ToInt64,
                // whatever the enum's underlying type.
                SetPointer(new IntPtr(Convert.ToInt64(((EnumHolder)source).GetEnumValue())));
                break;
            case OperandKind.Double:
                SetPointer((IntPtr)(long)((FloatCell)source).GetDoubleValue());
                break;
            case OperandKind.FunctionPointer:
                var d = (MethodHolder) source;
                SetPointer(d.GetFunctionPointer());
                break;
            default:
                // Any kind not listed here throws ArgumentOutOfRangeException.
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}

/// <summary>
/// Holds OCR options, an optional tolerance, a label and a limit; the setters are private, so the
/// values are fixed once the constructor has run.
/// </summary>
internal sealed class RecognitionOptions
{
    private OcrOptionsBuilder options;

    private double? tolerance;
    private string label;
    private int limit;

    public RecognitionOptions(OcrOptionsBuilder options, double? tolerance, string label, int limit)
    {
        SetOptions(options);
        SetTolerance(tolerance);
        SetLabel(label);
        SetLimit(limit);
    }
    

    public OcrOptionsBuilder GetOptions()
    {
        return options;
    }

    private void SetOptions(OcrOptionsBuilder value)
    {
        options = value;
    }


    public double? GetTolerance()
    {
        return tolerance;
    }

    private void SetTolerance(double? value)
    {
        tolerance = value;
    }

    public string GetLabel()
    {
        return label;
    }

    private void SetLabel(string value)
    {
        label = value;
    }

    public int GetLimit()
    {
        return limit;
    }

    private void SetLimit(int value)
    {
        limit = value;
    }
}
