/*
 * Viewer for text files whose Payload is a PreprocessedDocument. Load records folder-tree
 * visibility and text options, and CreateQuavaLioptions bundles them with a plain-text flag for
 * rendering and page counting. Page sizes come from rendering the payload to PNG once and reading
 * the image size. That single size is then given to every page.
 */
using System.Collections.Generic;
using System.Threading;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;

/// <summary>
/// Implements methods of DocumentViewerBase class to work with text files.
/// </summary>
internal sealed class TextPageLoader : DocumentViewerBase<PreprocessedDocument>
{
    private bool hideFolderTree;
    private TextOptions textOptions;

    public TextPageLoader(ILogger logger) : base(logger)
    {
    }

    private bool HideFolderTree
    {
        get { return this.hideFolderTree; }
        set { this.hideFolderTree = value; }
    }

    private TextOptions TextOptions
    {
        get { return this.textOptions; }
        set { this.textOptions = value; }
    }

    #region Load TXT file

    /// <summary>
    /// Loads the text file.
    /// </summary>
    /// <param name="loadOptions">The load options.</param>
    /// <param name="viewOptions">The view options.</param>
    /// <param name="cancellationToken">Cancellation token to interrupt lengthy operations.</param>
    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
    {
        // Hands the viewer, both option sets and the token together, as one argument array, to the
        // host's Invoke call.
        object[] arguments = new object[] { this, loadOptions, viewOptions, cancellationToken };
        ResourceHost.GetHost().Invoke(ResourceHost.GetResourceStream(), "", arguments);
    }

    #endregion

    public override void Load(BaseViewOptions options)
    {
        // Only HtmlViewOptions and ViewInfoOptions carry the flag. For any other options type, the
        // earlier value is kept.
        if (options is HtmlViewOptions)
            this.HideFolderTree = (options as HtmlViewOptions).HideFolderTree;
        else if (options is ViewInfoOptions)
            this.HideFolderTree = (options as ViewInfoOptions).HideFolderTree;
        this.Payload.ApplyOptions(CreateQuavaLioptions());
        this.TextOptions = options.TextOptions;
        base.Load(options);
    }

    #region GetViewInfo

    /// <summary>
    /// Renders into a memory stream that is disposed in finally, whether reading the size succeeds
    /// or throws.
    /// </summary>
    private Dimensions2 GetPageSize()
    {
        var ms = new System.IO.MemoryStream();
        try
        {
            this.Payload.RenderAsPng(ms, CreateQuavaLioptions());
            return ImageSizeReader.ReadSize(ms);
        }
        finally
        {
            ms.Dispose();
        }
    }

    protected override int CountPages()
    {
        var options = CreateQuavaLioptions();
        return this.Payload.CountPages(options);
    }

    /// <summary>
    /// Gets the view information.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token to interrupt lengthy operations.</param>
    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        var pages = GetPages(cancellationToken);
        var viewInfo = new ViewInfo(PageCount, pages);
        return viewInfo;
    }

    private List<Page> GetPages(CancellationToken cancellationToken)
    {
        cancellationToken.TraceAndThrowIfCancelled(this.Logger);
        // The size is measured once before the loop, so every page gets the same width and height,
        // each cast to int.
        var size = GetPageSize();
        var pages = new List<Page>();
        for (var pageNumber = 1; pageNumber <= PageCount; pageNumber++)
        {
            cancellationToken.TraceAndThrowIfCancelled(this.Logger);
            pages.Add(new Page(pageNumber, true, (int)size.Width, (int)size.Height));
        }
        return pages;
    }

    #endregion

    public QuavaLioptions CreateQuavaLioptions()
    {
        var options = new QuavaLioptions();
        options.SetHideFolderTree(this.HideFolderTree);
        options.SetTextOptions(this.TextOptions);
        // Plain text is chosen when the registry has no syntax definition for the file type, so
        // highlighting is requested only for known types.
        options.SetPlainText(!SyntaxHighlighterRegistry.HasDefinition(this.FileType));
        return options;
    }
}
