using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Loading;
using ZenbeMex.Rendering;
using ZenbeMex.Saving;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

/// <summary>
/// Represents a loader of words documents.
/// </summary>
internal sealed class WordsDocumentViewer : DocumentLoader7<Document>
{
	/// <summary>
	/// File type map to load options
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static readonly Dictionary<FileType, LoadFormat> fileTypeMap = new Dictionary<FileType, LoadFormat>()
	{
		{ GalnoRas.Viewer.FileType.CHM, LoadFormat.Chm },
		{ GalnoRas.Viewer.FileType.HTML, LoadFormat.Html },
		{ GalnoRas.Viewer.FileType.HTM, LoadFormat.Html },
		{ GalnoRas.Viewer.FileType.MHT, LoadFormat.Mhtml },
		{ GalnoRas.Viewer.FileType.MHTML, LoadFormat.Mhtml }
	};

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Document originalDocument;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CancellationToken operationCancellationToken;
	/// <summary>
	/// The loading options
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GalnoRas.Viewer.Options.LoadOptions loadOptions;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isOnePageWeb;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WebDocumentOptions webDocumentOptions;
	/// <summary>
	/// Value that indicates whether this instance is first time.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool isFirstTime = true;

	/// <summary>
	/// Initializes a new instance of the <see cref="WordsDocumentViewer" /> class.
	/// </summary>
	/// <param name="logger">A logger.</param>
	public WordsDocumentViewer(ILogger logger)
		: base(logger)
	{
	}

    /// <summary>
    /// Gets or sets the cancellation token.
    /// </summary>
    private CancellationToken OperationCancellationToken2 { get => operationCancellationToken; set => operationCancellationToken = value; }

    /// <summary>
    /// Gets or sets the loading options
    /// </summary>
    private GalnoRas.Viewer.Options.LoadOptions LoadOptions2 { get => loadOptions; set => loadOptions = value; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is on page web.
    /// </summary>
    private bool IsOnePageWeb2 { get => isOnePageWeb; set => isOnePageWeb = value; }

	/// <summary>
	/// Gets or sets the web document options.
	/// </summary>
	/// <value>The web document options.</value>
	private WebDocumentOptions WebDocumentOptions2 { get => webDocumentOptions; set => webDocumentOptions = value; }

    /// <summary>
    /// Gets the document saving callback used to save resources (such as images)
    /// </summary>
    public IDocumentSavingCallback CreateSavingCallback()
    {
        // The callback takes the token stored at the time of the call. A token set later does not
        // reach it.
        return new CancellableSavingCallback(this.OperationCancellationToken2, GetLogger());
    }

    /// <summary>
    /// Gets the page count for the given document
    /// </summary>
    protected override int GetPageCount()
    {
        // The single-page rule applies only once a document is loaded. Before that, the count
        // falls through to the layout page count.
        if (IsLoaded() && IsOnePageWeb2)
            return 1;

        Document document = GetDocument();
        return document.PageCount;
    }

    /// <summary>
    /// Initialize data source instance
    /// </summary>
    /// <param name="loadOptions">A load options</param>
    protected override void LoadDocument(GalnoRas.Viewer.Options.LoadOptions loadOptions, BaseViewOptions options, CancellationToken token)
    {
        var args = new object[]
	   {
		   this,
		   loadOptions,
		   options,
		   token
	   };
        Invoker invoker = ResourceLoader5.GetInvoker();
        Stream resource = ResourceLoader5.GetResourceStream();
        // The load runs through the invoker, with this instance, the load options, the view
        // options and the token as arguments.
        invoker.Invoke(resource, "I[Hb!R@'J#", args);
    }

    /// <summary>
    /// Keeps a copy of the loaded document
    /// </summary>
    private void CloneAsposeObject()
    {
        // This is taken from the document as loaded, before any view option changes it.
        originalDocument = GetDocument().Clone();
    }

    /// <summary>
    /// Restores the document from the kept copy
    /// </summary>
    private void ResetAsposeObject()
    {
        // The copy is cloned again so the kept document stays untouched for any further reset.
        SetDocument(originalDocument.Clone());
    }

    /// <summary>
    /// Determines whether the document must be restored for the given view options
    /// </summary>
    private bool ShouldReloadForViewOptions(BaseViewOptions options)
    {
        return WebDocumentOptions2.IsDifferentFrom(options.WebDocumentOptions);
    }

    /// <summary>
    /// Handles Aspose object for current view options
    /// </summary>
    /// <param name="options">Options object</param>
    public override void ViewDocument(BaseViewOptions options)
    {
        // Custom options overwrite page size and width in place. The first view therefore keeps an
        // untouched copy, so later views with different web options start from it and not from an
        // already resized document.
        if (isFirstTime)
        {
            CloneAsposeObject();
            // A copy is stored so that later changes to the caller's options object cannot make
            // the comparison see no difference.
            WebDocumentOptions2 = options.WebDocumentOptions.Clone();
            HandleCustomOptions(options);
            isFirstTime = false;
        }
        else if (ShouldReloadForViewOptions(options))
        {
            // Going from a fixed page size back to DoNotSet needs the original section widths,
            // which only the kept copy still has.
            ResetAsposeObject();
            WebDocumentOptions2 = options.WebDocumentOptions.Clone();
            HandleCustomOptions(options);
        }

        // Title and default font are not part of the reload comparison, so they are applied on
        // every view, including after a reset.
        HandleCommonOptions(options);

        if (options is HtmlViewOptions htmlOptions)
        {
            // Other option types keep the previous flag value.
            IsOnePageWeb2 = htmlOptions.GetCustomFlagFour();
        }
        else if (options is ViewInfoOptions viewInfoOptions)
        {
            IsOnePageWeb2 = viewInfoOptions.GetCustomFlagFour();
        }
    }

    /// <summary>
    /// Handles common view options
    /// </summary>
    private void HandleCommonOptions(BaseViewOptions options)
    {
        // This supplies the file name used by FILENAME fields when the document is rendered.
        GetDocument().FieldOptions.FileName = GetDocumentTitle();

        if (!string.IsNullOrEmpty(options.DefaultFontName))
        {
            // When no default font name is given, any font settings already on the document stay
            // as they are.
            var fontSettings = new FontSettings();
            // Only default substitution is enabled, so any missing font resolves to the given
            // name. Config, font-info and table rules cannot pick a different one.
            fontSettings.SubstitutionSettings.DefaultFontSubstitution.Enabled = true;
            fontSettings.SubstitutionSettings.DefaultFontSubstitution.DefaultFontName = options.DefaultFontName;
            fontSettings.SubstitutionSettings.FontConfigSubstitution.Enabled = false;
            fontSettings.SubstitutionSettings.FontInfoSubstitution.Enabled = false;
            fontSettings.SubstitutionSettings.TableSubstitution.Enabled = false;
            GetDocument().FontSettings = fontSettings;
        }
    }

	/// <summary>
	/// Retrieves document title from properties or uses filename if none was found
	/// </summary>
	private string GetDocumentTitle()
	{
		// The first TITLE field with a non-empty result wins. If there is none, the file name
		// without extension is used, e.g. "report.html" gives "report".
		foreach (var field in this.GetDocument().Range.Fields.ToArray())
        {
			if (field.Type != FieldType.FieldTitle)
				continue;

			if (!string.IsNullOrEmpty(field.Result))
				return field.Result;
        }

		return Path.GetFileNameWithoutExtension(this.GetFileName());
	}

    /// <summary>
    /// Handles custom options
    /// </summary>
    private void HandleCustomOptions(BaseViewOptions options)
    {
        var webDocumentOptions = options.WebDocumentOptions;
        // Margins are set first because the one-page width below adds each section's margins to
        // the widest shape.
        HandlePaging(webDocumentOptions);
        // BuildPageSetup throws for DoNotSet, so this branch must keep that value away from it.
        if (webDocumentOptions.PageSize == PageSize.DoNotSet)
        {
            HandleOnePageWeb();
        }
        else
        {
            HandleSizePages(webDocumentOptions);
        }
    }

    /// <summary>
    /// Creates options for loading document
    /// </summary>
    /// <param name="options">Custom load options.</param>
    /// <returns>Returns options for loading document</returns>
    private ZenbeMex.Loading.LoadOptions BuildOptions(GalnoRas.Viewer.Options.LoadOptions options)
    {
        // Unmapped file types are rejected before any load options are built.
        if (!fileTypeMap.ContainsKey(FileType()))
            throw new GalnoRasViewerException(ErrorMessages.FileTypeUnsupported());

        // CHM needs ChmLoadOptions so that the original file name can be set below.
        var wordsLoadOptions = FileType().Equals(GalnoRas.Viewer.FileType.CHM) ? new ChmLoadOptions() : new ZenbeMex.Loading.LoadOptions();

        IResourceLoadingCallback callback = ResourceLoaderFactory2.Create(LoadOptions2, GetLogger());
        wordsLoadOptions.LoadFormat = fileTypeMap[FileType()];
        wordsLoadOptions.Encoding = options.Encoding;
        wordsLoadOptions.ResourceLoadingCallback = callback;
        // Only CHM loads receive the original file name.
        if (wordsLoadOptions is ChmLoadOptions)
            (wordsLoadOptions as ChmLoadOptions).OriginalFileName = GetFileName();

        return wordsLoadOptions;
    }

    /// <summary>
    /// Handles paging options.
    /// </summary>
    /// <param name="webDocumentOptions">Web document options</param>
    private void HandlePaging(WebDocumentOptions webDocumentOptions)
    {
        foreach (Section section in GetDocument().Sections.ToArray())
        {
            section.PageSetup.LeftMargin = webDocumentOptions.LeftMargin;
            section.PageSetup.TopMargin = webDocumentOptions.TopMargin;
            section.PageSetup.RightMargin = webDocumentOptions.RightMargin;
            section.PageSetup.BottomMargin = webDocumentOptions.BottomMargin;
        }
    }

    protected override ViewInfo CreateViewInfo(CancellationToken token)
    {
        List<Page> pages = this.GetPages(token);

        return new ViewInfo(FileType(), pages);
    }

    /// <summary>
    /// Loads a document.
    /// </summary>
    /// <param name="stream">The stream of document</param>
    public static ZenbeMex.Document LoadDocumentFromStream(Stream stream, ZenbeMex.Loading.LoadOptions options)
    {
        return DocumentFactory5.OpenDocument(stream, options, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
    }

    /// <summary>
    /// Loads a word document
    /// </summary>
    /// <param name="stream">The stream of document</param>
    public static Document LoadDocumentFromStreamDefault(Stream stream)
    {
        return LoadDocumentFromStream(stream, new ZenbeMex.Loading.LoadOptions());
    }

    public static Document LoadDocumentSimple(Stream stream, ZenbeMex.Loading.LoadOptions options)
    {
        return DocumentFactory5.OpenDocument(stream, options, true, string.Empty);
    }

    /// <summary>
	/// Builds a PageSetup object based on given PageSize
	/// </summary>
	/// <param name="pageSetup">Page setup to build</param>
	/// <param name="pageSize">Page size option</param>
	private void BuildPageSetup(PageSetup pageSetup, PageSize pageSize)
    {
        switch (pageSize)
        {
            case PageSize.DoNotSet:
                // Unlisted values have no case and leave the page setup unchanged.
                throw new GalnoRasViewerException("Unable to convert Unknown page size intoAspose.Words.PageSetup, please set any other value for the page size.");
            case PageSize.A4:
                pageSetup.PaperSize = ZenbeMex.PaperSize.A4;
                break;
            case PageSize.Ledger:
                pageSetup.PaperSize = ZenbeMex.PaperSize.Ledger;
                break;
            case PageSize.Letter:
                pageSetup.PaperSize = ZenbeMex.PaperSize.Letter;
                break;
            case PageSize.A2:
                pageSetup.PaperSize = ZenbeMex.PaperSize.Custom;
                // Width and height are in points, portrait. Each size's height equals the next
                // larger size's width, e.g. A2 height 1684 = A1 width.
                pageSetup.PageWidth = 1191d;
                pageSetup.PageHeight = 1684d;
                break;
            case PageSize.A3:
                pageSetup.PaperSize = ZenbeMex.PaperSize.A3;
                break;
            case PageSize.A0:
                pageSetup.PaperSize = ZenbeMex.PaperSize.Custom;
                pageSetup.PageWidth = 2384d;
                pageSetup.PageHeight = 3370d;
                break;
            case PageSize.A1:
                pageSetup.PaperSize = ZenbeMex.PaperSize.Custom;
                pageSetup.PageWidth = 1684d;
                pageSetup.PageHeight = 2384d;
                break;
        }
    }

    /// <summary>
    /// Gets pages of document
    /// </summary>
    private List<Page> GetPages(CancellationToken token)
    {
        // This uses the same single-page rule as GetPageCount, so the view info and the page count
        // agree.
        int pages = IsLoaded() && IsOnePageWeb2 ? 1 : PageCount();

        var result = new List<Page>();
        for (int pageNumber = 1; pageNumber <= pages; pageNumber++)
        {
            // Cancellation is checked before each page's layout info is read, so a long document
            // can be stopped between pages.
            CancellationHelper.ThrowIfCancellationRequested(token, GetLogger());
            // Page numbers are 1-based, while GetPageInfo takes a 0-based index.
            PageInfo pageInfo = GetDocument().GetPageInfo(pageNumber - 1);
            // Sizes are truncated to whole points, e.g. 595.3 becomes 595.
            result.Add(new Page(pageNumber, true, (int)pageInfo.SizeInPoints.Width, (int)pageInfo.SizeInPoints.Height));
        }

        return result;
    }

    /// <summary>
    /// Handle one web page.
    /// </summary>
    /// <see cref="https://blog.aspose.com/2018/10/30/set-page-width-and-height-for-each-page-of-word-document/"/>
    private void HandleOnePageWeb()
    {
        List<Shape> shapes = GetAllShapes();
        List<Section> sections = GetAllSections();
        // Both lists must be non-empty, because the max helpers read element 0 without checking.
        if (shapes.Count > 0 && sections.Count > 0)
        {
            double pageWidth = GetMaxPageWidth(shapes);
            double sectionWidth = GetMaxSectionWidth(sections);
            // The width only ever grows. Example: widest shape 800, widest section 612, margins 72
            // and 72 give a page width of 800 + 72 + 72 = 944.
            if (pageWidth > sectionWidth)
            {
                foreach (Section section in sections)
                {
                    section.PageSetup.PaperSize = PaperSize.Custom;
                    // Each section keeps its own margins, so every section gets at least the
                    // widest shape's width as its content area.
                    section.PageSetup.PageWidth = (pageWidth + section.PageSetup.LeftMargin) + section.PageSetup.RightMargin;
                }
            }
        }
    }

    /// <summary>
    /// Gets the size pages.
    /// </summary>
    private void HandleSizePages(WebDocumentOptions webDocumentOptions)
    {
        foreach (Section section in GetDocument().Sections.ToList())
        {
            // Null sections are skipped, so one null entry does not stop page sizes being applied
            // to the rest.
            if (section == null) continue;
            BuildPageSetup(section.PageSetup, webDocumentOptions.PageSize);
        }
    }

    /// <summary>
    /// Gets the max page width.
    /// </summary>
    /// <param name="shapes">A shapes</param>
    /// <returns>Return the  max page width.</returns>
    private double GetMaxPageWidth(List<Shape> shapes)
    {
        // Precondition: shapes is non-empty.
        double maxPageWidth = shapes[0].Width;
        for (int i = 1; i < shapes.Count; i++)
        {
            if (shapes[i].Width > maxPageWidth)
                maxPageWidth = shapes[i].Width;
        }

        return maxPageWidth;
    }

    /// <summary>
    /// Gets the max section width.
    /// </summary>
    /// <param name="sections">A sections</param>
    /// <returns>Return the  max section width</returns>
    private double GetMaxSectionWidth(List<Section> sections)
    {
        // Precondition: sections is non-empty.
        double sectionWidth = sections[0].PageSetup.PageWidth;
        for (int i = 1; i < sections.Count; i++)
        {
            if (sections[i].PageSetup.PageWidth > sectionWidth)
                sectionWidth = sections[i].PageSetup.PageWidth;
        }

        return sectionWidth;
    }

    /// <summary>
    /// Gets all sections.
    /// </summary>
    /// <returns>List &lt;Section&gt;.</returns>
    private List<Section> GetAllSections()
    {
        List<Section> result = new List<Section>();
        // The deep search (true) also collects sections below the top level.
        foreach (Node node in GetDocument().GetChildNodes(NodeType.Section, true))
        {
            Section childNode = node as Section;
            if (childNode == null) continue;
            result.Add(childNode);
        }

        return result;
    }

    /// <summary>
    /// Gets all shapes.
    /// </summary>
    /// <returns>A list of <see cref="Shape"/></returns>
    private List<Shape> GetAllShapes()
    {
        List<Shape> result = new List<Shape>();
        // The deep search also finds shapes nested inside tables and other containers, not only
        // direct children.
        foreach (Node node in GetDocument().GetChildNodes(NodeType.Shape, true))
        {
            Shape childNode = node as Shape;
            if (childNode == null) continue;
            result.Add(childNode);
        }

        return result;
    }
}
