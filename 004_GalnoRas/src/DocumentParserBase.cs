/*
 * Provides a base document parser whose virtual members return null, empty or zero by default, so
 * a derived parser overrides only what its format supports, while some members are built on top of
 * those overrides. The constructor stores the input and the optional services taken from the
 * context. Search and highlighting read text through GetCachedText, which keeps the result of
 * GetText for each page. The OCR helpers render pages through a PreviewPageCache created on first
 * use, scale option rectangles up by GetScale before recognition and scale the found areas back
 * down. Disposal releases the input, the structure session and the page cache.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Options;
using GalnoRas.Parser.Templates;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

#nullable disable
internal abstract class DocumentParserBase : IDisposable, IDocumentParser, ITextExtractor
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly Dictionary<int, string> textCache;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private PreviewPageCache previewPageCache;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private IChangeSession changeSession;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ParserInput document;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private LoadOptions loadOptions;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ContainerContext containerContext;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private OcrConnectorBase ocrConnector;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ExternalResourceHandler externalResourceHandler;

  protected DocumentParserBase(ParserInput input, ParserContext context)
  {
    ParserInput documentInput = input;
    // A null input is replaced by an empty in-memory stream of unknown type, so GetDocument is
    // non-null right after construction and GetScale can read its file type.
    if (input == null)
    {
      MemoryStream stream = new MemoryStream();
      documentInput = new ParserInput((Stream) stream, FileType.Unknown);
    }
    this.SetDocument(documentInput);
    // With a null context, the load options, container context, OCR connector and resource handler
    // all stay null.
    this.SetLoadOptions(context == null ? (LoadOptions) null : context.LoadOptions());
    this.SetContainerContext(context == null ? (ContainerContext) null : context.ResourceSource());
    this.SetOcrConnector(context != null && context.OcrConnector() != null ? context.OcrConnector() : (OcrConnectorBase) null);
    this.SetExternalResourceHandler(context == null ? (ExternalResourceHandler) null : context.ResourceHandler());
    this.textCache = new Dictionary<int, string>();
  }

  public ParserInput GetDocument() => this.document;

  protected void SetDocument(ParserInput value) => this.document = value;

  public LoadOptions GetLoadOptions() => this.loadOptions;

  private void SetLoadOptions(LoadOptions value) => this.loadOptions = value;

  public ContainerContext GetContainerContext() => this.containerContext;

  private void SetContainerContext(ContainerContext value) => this.containerContext = value;

  public OcrConnectorBase GetOcrConnector() => this.ocrConnector;

  private void SetOcrConnector(OcrConnectorBase value) => this.ocrConnector = value;

  public ExternalResourceHandler GetExternalResources() => this.externalResourceHandler;

  private void SetExternalResourceHandler(ExternalResourceHandler value) => this.externalResourceHandler = value;

  public bool HasDocument() => this.GetDocument() != null;

  public void Dispose()
  {
    GC.SuppressFinalize((object) this);
    // Always passes true here; DisposeResources does not look at the flag.
    this.DisposeResources(true);
  }

  public virtual Encoding GetEncoding() => (Encoding) null;

  public virtual bool SupportsFeature(string feature)
  {
    return false;
  }

  public virtual PagePreviewer CreatePreview(PreviewOptions options)
  {
    return (PagePreviewer) null;
  }

  public virtual Stream CreatePagePreview(int pageIndex, PagePreviewOptions options)
  {
    return (Stream) null;
  }

  public virtual DocumentInfo GetDocumentInfo() => new DocumentInfo(this);

  public virtual IList<PageInfo> GetPages()
  {
    return (IList<PageInfo>) new PageInfo[0];
  }

  public virtual int GetPageCount() => 0;

  public virtual int CountPages() => this.GetPageCount();

  public virtual TextReader GetText(int? pageIndex, TextOptions options)
  {
    return (TextReader) null;
  }

  public virtual TextReader GetFormattedText(int? pageIndex, FormattedTextOptions options)
  {
    return (TextReader) null;
  }

  /// <summary>
  /// Returns a lazy enumerable bound to this parser and keyword, so the search work happens only
  /// when it is enumerated.
  /// </summary>
  public virtual IEnumerable<SearchResult> Search(string keyword, SearchOptions options)
  {
    return (IEnumerable<SearchResult>) new SearchResultEnumerator.SearchResultEnumerable(this, keyword, options);
  }

  public virtual HighlightItem GetHighlight(int position, bool isDirect, HighlightOptions options)
  {
    // Uses the whole-document text (cache key -1), so position is an offset into the full text,
    // not into a single page.
    return HighlightFinder.GetHighlight(this.GetCachedText((int?) null), position, isDirect, options);
  }

  public virtual TextReader GetStructureReader()
  {
    // The wrapped session is stored and reused; while it is still null, each call asks
    // GetChangeSession again.
    if (this.changeSession == null)
      this.changeSession = PageLimitReader.Wrap(this.GetChangeSession());
    // Each call returns a new reader over the same stored session.
    return this.changeSession != null ? (TextReader) new NodeHtmlReader(this.changeSession) : (TextReader) null;
  }

  public virtual IEnumerable<TocItem> GetTableOfContents() => (IEnumerable<TocItem>) null;

  public virtual IEnumerable<ContainerItem> GetContainers() => (IEnumerable<ContainerItem>) null;

  public virtual IEnumerable<MetadataItem> GetMetadata() => (IEnumerable<MetadataItem>) null;

  public virtual IEnumerable<PageTextArea> GetTextAreas(int? pageIndex, PageTextAreaOptions options)
  {
    return (IEnumerable<PageTextArea>) null;
  }

  public virtual IEnumerable<PageImageArea> GetImageAreas(int? pageIndex, PageAreaOptions options)
  {
    return (IEnumerable<PageImageArea>) null;
  }

  public virtual IEnumerable<PageTableArea> GetTableAreas(int? pageIndex, PageTableAreaOptions options)
  {
    int? currentPage = new int?();
    List<PageTableArea> pageTableAreaList = new List<PageTableArea>();
    // With a page index, the range is that one page; without one it runs from 0 to GetPageCount()
    // - 1, so three pages give 0, 1 and 2.
    IntRangeEnumerator pages = new IntRangeEnumerator(pageIndex.HasValue ? pageIndex.Value : 0, pageIndex.HasValue ? pageIndex.Value : this.GetPageCount() - 1);
    while (pages.MoveNext())
    {
      currentPage = pages.Current;
      // Each table area is derived from that page's text areas with default options, so the result
      // depends on how GetTextAreas is overridden.
      pageTableAreaList.Add(PageTableBuilder.BuildTableArea(this.GetTextAreas(new int?(currentPage.Value), (PageTextAreaOptions) null), options.TableLayout));
    }
    return (IEnumerable<PageTableArea>) pageTableAreaList;
  }

  public virtual WorksheetInfo GetWorksheetInfo(int worksheetIndex)
  {
    return (WorksheetInfo) null;
  }

  public virtual IEnumerable<WorksheetCell> GetWorksheetCells(int worksheetIndex, WorksheetOptions options)
  {
    return (IEnumerable<WorksheetCell>) null;
  }

  public virtual IEnumerable<PageHyperlinkArea> GetHyperlinks(int? pageIndex, PageAreaOptions options)
  {
    return (IEnumerable<PageHyperlinkArea>) null;
  }

  public virtual DocumentData GetTemplateData(Template template)
  {
    return (DocumentData) null;
  }

  public virtual IEnumerable<DocumentPageData> GetTemplatePageData(Template template)
  {
    return (IEnumerable<DocumentPageData>) null;
  }

  public virtual DocumentData GetFormData() => (DocumentData) null;

  public virtual IEnumerable<PageBarcodeArea> GetBarcodeAreas(int? pageIndex, BarcodeOptions options)
  {
    // Creates or reuses the shared page renderer, so barcode reading works from rendered page
    // images.
    return (IEnumerable<PageBarcodeArea>) new BarcodeEnumerator.BarcodeEnumerable(this.CreatePageRenderer(), pageIndex, options);
  }

  public string GetCachedText(int? pageIndex)
  {
    // A null page index maps to -1; for example, GetCachedText(null) and GetCachedText(-1) both
    // use the whole-document entry.
    int key = pageIndex.HasValue ? pageIndex.Value : -1;
    if (!this.textCache.ContainsKey(key))
    {
      DocumentParserBase parser = this;
      int? nullable;
      // Turns the -1 key back into null so GetText is asked for the whole document.
      if (key != -1)
        nullable = new int?(key);
      else
        nullable = new int?();
      // The text is read to the end through LimitedLineReader, and the reader is disposed once its
      // content is stored.
      using (TextReader textReader = LimitedLineReader.Wrap(parser.GetText(nullable, (TextOptions) null)))
        this.textCache[key] = textReader.ReadToEnd();
    }
    return this.textCache[key];
  }

  /// <summary>
  /// Each resource is disposed and its field set to null, so calling this again skips the resources
  /// already released.
  /// </summary>
  protected virtual void DisposeResources(bool disposing)
  {
    if (this.GetDocument() != null)
    {
      this.GetDocument().Dispose();
      this.SetDocument((ParserInput) null);
    }
    if (this.changeSession != null)
    {
      this.changeSession.Dispose();
      this.changeSession = null;
    }
    if (this.previewPageCache != null)
    {
      this.previewPageCache.Dispose();
      this.previewPageCache = null;
    }
  }

  protected TextReader ExtractOcrText(int? pageNumber, OcrOptions ocrOptions)
  {
    // Throws before any page is rendered when OCR or preview support or the connector is missing.
    this.EnsureOcrAvailable();
    PreviewPageCache document = this.CreatePageRenderer();
    // The option rectangle is scaled into the coordinates of the rendered page images.
    OcrOptions ocrOptions1 = this.ScaleOcrOptions(ocrOptions);
    // With a page number only that page is recognized; otherwise every page is recognized in order
    // and each result ends with a line break.
    if (pageNumber.HasValue)
    {
      using (Stream stream = document.GetPageStream(pageNumber.Value))
        return (TextReader) new StringReader(this.GetOcrConnector().RecognizeText(PassThroughStreams.ReturnStream(stream), ocrOptions1));
    }
    else
    {
      StringBuilder stringBuilder = new StringBuilder();
      for (int page = 0; page < document.GetPageCount(); ++page)
      {
        using (Stream stream = document.GetPageStream(page))
          stringBuilder.AppendLine(this.GetOcrConnector().RecognizeText(PassThroughStreams.ReturnStream(stream), ocrOptions1));
      }
      return (TextReader) new StringReader(stringBuilder.ToString());
    }
  }

  protected IEnumerable<PageTextArea> RecognizeTextAreas2(int? pageIndex, OcrOptions options)
  {
    this.EnsureOcrAvailable();
    // Returns null, after the availability checks, when the connector cannot report text areas.
    if (!this.GetOcrConnector().IsTextAreasSupported)
      return (IEnumerable<PageTextArea>) null;
    PreviewPageCache document = this.CreatePageRenderer();
    IDocumentInfo documentInfo = this.GetDocumentInfo();
    double preparationScale = this.GetScale();
    OcrOptions ocrOptions = this.ScaleOcrOptions(options);
    if (pageIndex.HasValue)
    {
      // The page size is multiplied by the render scale to match the image; for example, a 600 by
      // 800 page at scale 2 becomes 1200 by 1600.
      Size pageSize = new Size((double) documentInfo.Pages[pageIndex.Value].Width * preparationScale, (double) documentInfo.Pages[pageIndex.Value].Height * preparationScale);
      using (Stream pageStream = document.GetPageStream(pageIndex.Value))
        return this.ScaleTextAreas((IEnumerable<PageTextArea>) this.GetOcrConnector().RecognizeTextAreas(PassThroughStreams.ReturnStream(pageStream), pageIndex.Value, pageSize, ocrOptions));
    }
    else
    {
      List<PageTextArea> textAreas = new List<PageTextArea>();
      for (int index = 0; index < document.GetPageCount(); ++index)
      {
        Size pageSize = new Size((double) documentInfo.Pages[index].Width * preparationScale, (double) documentInfo.Pages[index].Height * preparationScale);
        using (Stream pageStream = document.GetPageStream(index))
          textAreas.AddRange((IEnumerable<PageTextArea>) this.ScaleTextAreas((IEnumerable<PageTextArea>) this.GetOcrConnector().RecognizeTextAreas(PassThroughStreams.ReturnStream(pageStream), index, pageSize, ocrOptions)));
      }
      return (IEnumerable<PageTextArea>) textAreas;
    }
  }

  protected IEnumerable<PageTextArea> ScaleTextAreas(IEnumerable<PageTextArea> areas)
  {
    // Divides coordinates by the render scale; at scale 2, a rectangle whose left edge is 200
    // becomes 100. Areas with the same page index share one scaled Page object.
    int num = this.GetScale();
    List<PageTextArea> result = new List<PageTextArea>();
    Dictionary<int, Page> dictionary = new Dictionary<int, Page>();
    foreach (PageTextArea pageTextArea in areas)
    {
      if (!dictionary.ContainsKey(pageTextArea.Page.Index))
        dictionary[pageTextArea.Page.Index] = new Page(pageTextArea.Page.Index, new Size(pageTextArea.Page.Size.Width / (double) num, pageTextArea.Page.Size.Height / (double) num));
      result.Add(new PageTextArea(pageTextArea.Text, dictionary[pageTextArea.Page.Index], new Rectangle(pageTextArea.Rectangle.Left / (double) num, pageTextArea.Rectangle.Top / (double) num, pageTextArea.Rectangle.Right / (double) num, pageTextArea.Rectangle.Bottom / (double) num)));
    }
    return (IEnumerable<PageTextArea>) result;
  }

  protected OcrOptions ScaleOcrOptions(OcrOptions options)
  {
    double scale = (double) this.GetScale();
    // Null options give null; a null rectangle stays null, and the handler is carried over
    // unchanged.
    Rectangle rectangle = options == null || options.Rectangle == null ? (Rectangle) null : new Rectangle(options.Rectangle.Left * scale, options.Rectangle.Top * scale, options.Rectangle.Right * scale, options.Rectangle.Bottom * scale);
    return options != null ? new OcrOptions(rectangle, options.Handler) : (OcrOptions) null;
  }

  /// <summary>
  /// Image files are rendered at scale 1 and every other format at 2; the document must be
  /// non-null, which no longer holds after DisposeResources.
  /// </summary>
  protected int GetScale() => this.GetDocument().GetFileType().Format == FileFormat.Image ? 1 : 2;

  protected void EnsureOcrAvailable()
  {
    // The base SupportsFeature returns false, so both features must be reported by an override or
    // this always throws.
    if (!this.SupportsFeature("Ocr") || !this.SupportsFeature("Preview"))
      throw new InvalidOperationException("The OCR functionality isn't supported.");
    if (this.GetOcrConnector() == null)
      throw new InvalidOperationException("The OCR connector isn't set.");
  }

  protected virtual PreviewPageCache CreatePageRenderer()
  {
    if (this.previewPageCache == null)
      this.previewPageCache = new PreviewPageCache(new PreviewHandler(this.GetDocument), 72, this.GetScale());
    return this.previewPageCache;
  }

  protected virtual SignatureProviderBase2 CreateFormatter(FormattedTextMode mode)
  {
    // Html and Markdown get their own formatters, PlainText gets a formatter with a single-line
    // box-drawing border renderer, and any other mode throws NotSupportedException.
    switch (mode)
    {
      case FormattedTextMode.Html:
        return (SignatureProviderBase2) new HtmlFormatter2();
      case FormattedTextMode.Markdown:
        return (SignatureProviderBase2) new ConverterFactory3();
      case FormattedTextMode.PlainText:
        return (SignatureProviderBase2) new PlainTextFormatter(new CellBorderRenderer(BoxStyle2.BoxDrawing, LineDrawingStyle.Single, BorderSymbols.BoxSymbols, new FlagSet2(true, true, true, false)));
      default:
        throw new NotSupportedException();
    }
  }

  protected virtual IChangeSession GetChangeSession() => (IChangeSession) null;

  private PagePreviewer CreatePreviewInternal(PreviewOptions options) => this.CreatePreview(options);
}
