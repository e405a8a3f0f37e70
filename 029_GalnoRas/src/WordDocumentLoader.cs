/*
 * Viewer for Word documents and for the HTML, MHTML and CHM file types listed in loadFormats. The
 * first Load clones the payload as a backup, then applies margins and page size from the web
 * options. Later loads rebuild from that backup only when the layout options differ, so new page
 * settings are applied to the backed-up document rather than on top of earlier changes. Each Load
 * also sets the field file name and font settings, and records whether the folder tree is hidden;
 * that flag limits the page count and page list to one page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Fonts;
using ZenbeMex.Loading;
using ZenbeMex.Rendering;
using GalnoRas.Viewer;
using GalnoRas.Viewer.Exceptions;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using ZenbeMex.Saving;
using System.Threading;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;

/// <summary>
/// Implements methods of DocumentViewerBase class to work with Word documents.
/// </summary>
internal sealed class WordDocumentLoader : DocumentViewerBase<Document>
{
    /// <summary>
    /// Backup clone taken on the first Load. ResetDocument copies from it, so it must be set before
    /// any refresh.
    /// </summary>
    private Document document;
    /// <summary>
    /// Stays true until the first Load has taken its backup. It decides between taking a backup and
    /// checking whether a refresh is needed.
    /// </summary>
    private bool isFirstOptions = true;
    private CancellationToken cancellationToken;
    private LoadOptions loadOptions;
    private bool hideFolderTree;
    private WebDocumentOptions webDocumentOptions;

    public WordDocumentLoader(ILogger logger) : base(logger)
    {
    }

    /// <summary>
    /// Maps five file types to four load formats: HTML and HTM share one, and so do MHT and MHTML.
    /// GetLoadOptions rejects any type that is missing here.
    /// </summary>
    private static readonly Dictionary<FileType, LoadFormat> loadFormats = new Dictionary<FileType, LoadFormat>()
    {
        { FileType.CHM, LoadFormat.Chm },
        { FileType.HTML, LoadFormat.Html },
        { FileType.HTM, LoadFormat.Html },
        { FileType.MHT, LoadFormat.Mhtml },
        { FileType.MHTML, LoadFormat.Mhtml },
    };

    private CancellationToken CancellationToken
    {
        get { return this.cancellationToken; }
        set { this.cancellationToken = value; }
    }

    private LoadOptions LoadOptions
    {
        get { return this.loadOptions; }
        set { this.loadOptions = value; }
    }

    private bool HideFolderTree
    {
        get { return this.hideFolderTree; }
        set { this.hideFolderTree = value; }
    }

    private WebDocumentOptions WebDocumentOptions
    {
        get { return this.webDocumentOptions; }
        set { this.webDocumentOptions = value; }
    }

    #region LoadCallback

    public IDocumentSavingCallback CreateSavingCallback()
    {
        return new CancellationSavingCallback(this.CancellationToken, this.Logger);
    }

    #endregion

    #region GetPageCount

    protected override int CountPages()
    {
        // Example: a document with a hidden folder tree reports 1 page. Without a tree, or with
        // the tree shown, it reports the payload's full page count.
        return !this.HasFolderTree || !this.HideFolderTree ? this.Payload.PageCount : 1;
    }

    #endregion

    #region Load DOCX file

    /// <summary>
    /// Loads the document.
    /// </summary>
    /// <param name="loadOptions">The load options.</param>
    /// <param name="viewOptions">The view options.</param>
    /// <param name="cancellationToken">Cancellation token to interrupt lengthy operations.</param>
    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
    {
        object[] arguments = new object[] { this, loadOptions, viewOptions, cancellationToken };
        ResourceHost.GetHost().Invoke(ResourceHost.GetResourceStream(), "", arguments);
    }

    #endregion

    private void BackupDocument()
    {
        this.document = this.Payload.Clone();
    }

    private void ResetDocument()
    {
        // Clones again instead of assigning the backup, so the backup object is never handed to
        // Payload and can serve every later reset.
        this.Payload = this.document.Clone();
    }

    private void SetWebDocumentOptions(BaseViewOptions options)
    {
        // Stores the result of CreateCopy rather than the caller's object. IsRefreshNeeded
        // compares later options against it.
        this.WebDocumentOptions = options.WebDocumentOptions.CreateCopy();
    }

    private bool IsRefreshNeeded(BaseViewOptions options)
    {
        // Returns true exactly when HasDifferentLayout reports a difference.
        if (!this.WebDocumentOptions.HasDifferentLayout(options.WebDocumentOptions))
        {
            return false;
        }

        return true;
    }

    public override void Load(BaseViewOptions options)
    {
        if (this.isFirstOptions)
        {
            // The backup comes first, so it holds the payload as it was before SetWebOptions
            // changes margins and page size.
            BackupDocument();
            SetWebDocumentOptions(options);
            SetWebOptions(options);
            isFirstOptions = false;
        }
        else if (IsRefreshNeeded(options))
        {
            // Restoring comes before applying the new options, so margins and page size apply to
            // the backed-up document and not on top of the previous layout.
            ResetDocument();
            SetWebDocumentOptions(options);
            SetWebOptions(options);
        }

        // Runs on every call, even when no refresh was needed.
        SetWordOptions(options);
        if (options is HtmlViewOptions)
            this.HideFolderTree = (options as HtmlViewOptions).HideFolderTree;
        else if (options is ViewInfoOptions)
            this.HideFolderTree = (options as ViewInfoOptions).HideFolderTree;
    }

    private void SetWordOptions(BaseViewOptions options)
    {
        // Set before the early return, so the field file name is updated even when no default font
        // is given.
        Payload.FieldOptions.FileName = GetFileName();
        if (string.IsNullOrEmpty(options.DefaultFontName))
        {
            return;
        }

        // Only default-font substitution stays enabled, with the given name. Font-config,
        // font-info and table substitution are switched off.
        FontSettings fs = new FontSettings();
        fs.SubstitutionSettings.DefaultFontSubstitution.Enabled = true;
        fs.SubstitutionSettings.DefaultFontSubstitution.DefaultFontName = options.DefaultFontName;
        fs.SubstitutionSettings.FontConfigSubstitution.Enabled = false;
        fs.SubstitutionSettings.FontInfoSubstitution.Enabled = false;
        fs.SubstitutionSettings.TableSubstitution.Enabled = false;
        this.Payload.FontSettings = fs;
    }

    private string GetFileName()
    {
        // The first FieldFileName field with a non-empty result wins. Otherwise the document name
        // without its extension is used; for example, report.docx gives report.
        foreach (Field field in this.Payload.Range.Fields)
        {
            if (field.Type == FieldType.FieldFileName && !string.IsNullOrEmpty(field.Result))
            {
                return field.Result;
            }
        }

        return Path.GetFileNameWithoutExtension(this.DocumentName);
    }

    #region WebOptions

    private void SetWebOptions(BaseViewOptions options)
    {
        var webOptions = options.WebDocumentOptions;
        // Margins are set before the page size because the autofit width adds each section's left
        // and right margins.
        SetMargins(webOptions);
        if (webOptions.PageSize == PageSize.None)
        {
            SetAutofitPageSize();
        }
        else
        {
            SetFixedPageSize(webOptions);
        }
    }

    private ZenbeMex.Loading.LoadOptions GetLoadOptions(LoadOptions loadOptions)
    {
        // A file type missing from loadFormats throws before any options object is built.
        if (!loadFormats.ContainsKey(this.FileType))
        {
            throw new GalnoRasViewerException(ErrorMessages.GetWarning());
        }

        // CHM gets the ChmLoadOptions subtype so that the original file name can be set on it
        // below.
        ZenbeMex.Loading.LoadOptions lo = this.FileType.Equals(FileType.CHM) ? new ZenbeMex.Loading.ChmLoadOptions() : new ZenbeMex.Loading.LoadOptions();
        // The resource callback uses the stored LoadOptions property, while the encoding comes
        // from the loadOptions parameter.
        IResourceLoadingCallback resLoadCallback = ResourceCallbacks.Create(this.LoadOptions, this.Logger);
        lo.LoadFormat = loadFormats[this.FileType];
        lo.Encoding = loadOptions.Encoding;
        lo.ResourceLoadingCallback = resLoadCallback;
        if (lo is ZenbeMex.Loading.ChmLoadOptions)
        {
            (lo as ZenbeMex.Loading.ChmLoadOptions).OriginalFileName = this.DocumentName;
        }
        return lo;
    }

    private void SetMargins(WebDocumentOptions options)
    {
        // Every section gets the same four margins from the options.
        foreach (Section section in this.Payload.Sections.ToArray())
        {
            section.PageSetup.LeftMargin = options.LeftMargin;
            section.PageSetup.TopMargin = options.TopMargin;
            section.PageSetup.RightMargin = options.RightMargin;
            section.PageSetup.BottomMargin = options.BottomMargin;
        }
    }

    #endregion

    #region GetViewInfo

    /// <summary>
    /// Gets the view information.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token to interrupt lengthy operations.</param>
    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        List<Page> pages = GetPages(cancellationToken);
        return new ViewInfo(this.PageCount, pages);
    }

    #region Static Methods

    public static Document LoadDocument(Stream stream, ZenbeMex.Loading.LoadOptions lo)
    {
        // Passes a flag from ResourceLoader and a notice from ContentTypeInfo to the loader, along
        // with the stream and options.
        return DocumentLoader5.LoadDocument(stream, lo, ResourceLoader.ReadFlagOne(), ContentTypeInfo.GetInstance().GetCopyrightNotice());
    }

    public static Document LoadDocumentDefault(Stream stream)
    {
        return LoadDocument(stream, new ZenbeMex.Loading.LoadOptions());
    }

    public static Document LoadDocumentWithoutResources(Stream stream, ZenbeMex.Loading.LoadOptions lo)
    {
        // Same loader call, with the flag fixed to true and string.Empty passed instead of the
        // notice.
        return DocumentLoader5.LoadDocument(stream, lo, true, string.Empty);
    }
    #endregion

    private void SetPaperSize(PageSetup pageSetup, PageSize paperSize)
    {
        // None throws here. SetWebOptions sends None to autofit, so the call through
        // SetFixedPageSize never reaches this throw.
        if (paperSize == PageSize.None)
        {
            throw new GalnoRasViewerException(StringTable.Lookup(678675320));
        }

        switch (paperSize)
        {
            case PageSize.A4:
                pageSetup.PaperSize = PaperSize.A4;
                break;
            case PageSize.Ledger:
                pageSetup.PaperSize = PaperSize.Ledger;
                break;
            case PageSize.Letter:
                pageSetup.PaperSize = PaperSize.Letter;
                break;
            // A0, A1 and A2 use Custom paper with a fixed width and height. PageSize values
            // missing from the switch leave the paper size unchanged.
            case PageSize.A2:
                pageSetup.PaperSize = PaperSize.Custom;
                pageSetup.PageWidth = 1191;
                pageSetup.PageHeight = 1684;
                break;
            case PageSize.A3:
                pageSetup.PaperSize = PaperSize.A3;
                break;
            case PageSize.A0:
                pageSetup.PaperSize = PaperSize.Custom;
                pageSetup.PageWidth = 2384;
                pageSetup.PageHeight = 3370;
                break;
            case PageSize.A1:
                pageSetup.PaperSize = PaperSize.Custom;
                pageSetup.PageWidth = 1684;
                pageSetup.PageHeight = 2384;
                break;
        }
    }

    private List<Page> GetPages(CancellationToken cancellationToken)
    {
        // Mirrors CountPages: one page when the folder tree exists and is hidden.
        int pageCount = this.HasFolderTree && this.HideFolderTree ? 1 : this.PageCount;
        var pages = new List<Page>();
        for (var i = 1; i <= pageCount; i++)
        {
            cancellationToken.TraceAndThrowIfCancelled(this.Logger);
            // GetPageInfo is zero-based, while page numbers start at 1. The int cast truncates
            // sizes, so 595.3 becomes 595.
            PageInfo pageInfo = this.Payload.GetPageInfo(i - 1);
            pages.Add(new Page(i, true, (int)pageInfo.SizeInPoints.Width, (int)pageInfo.SizeInPoints.Height));
        }

        return pages;
    }

    #endregion

    #region Fix page size

    private void SetAutofitPageSize()
    {
        List<Section> sections;
        List<Shape> shapes = GetShapes();
        sections = GetSections();
        // Needs at least one shape and one section, because GetMaxWidth reads index 0 of each
        // list.
        if (shapes.Count > 0 && sections.Count > 0)
        {
            var imagesMaxWidth = GetMaxWidth(shapes);
            var pagesMaxWidth = GetMaxWidth(sections);
            // Example: with a widest shape of 700 and a widest page of 612, a section with left
            // and right margins of 72 gets width 700 + 72 + 72 = 844. If no shape is wider than
            // the widest page, nothing changes.
            if (imagesMaxWidth > pagesMaxWidth)
            {
                foreach (var section in sections)
                {
                    // Every section is widened using its own margins, so sections with different
                    // margins end up with different widths.
                    section.PageSetup.PaperSize = PaperSize.Custom;
                    section.PageSetup.PageWidth = imagesMaxWidth + section.PageSetup.LeftMargin + section.PageSetup.RightMargin;
                }
            }
        }
    }

    private void SetFixedPageSize(WebDocumentOptions options)
    {
        // Nodes that are not Sections are skipped by the as-cast.
        foreach (Node node in this.Payload.Sections)
        {
            var section = node as Section;
            if (section != null)
            {
                SetPaperSize(section.PageSetup, options.PageSize);
            }
        }
    }

    /// <summary>
    /// Linear scan for the largest width. The list must not be empty.
    /// </summary>
    private double GetMaxWidth(List<Shape> shapes)
    {
        var maxWidth = shapes[0].Width;
        for (var i = 1; i < shapes.Count; i++)
        {
            if (shapes[i].Width > maxWidth)
            {
                maxWidth = shapes[i].Width;
            }
        }

        return maxWidth;
    }

    private double GetMaxWidth(List<Section> sections)
    {
        var maxWidth = sections[0].PageSetup.PageWidth;
        for (var i = 1; i < sections.Count; i++)
        {
            if (sections[i].PageSetup.PageWidth > maxWidth)
            {
                maxWidth = sections[i].PageSetup.PageWidth;
            }
        }

        return maxWidth;
    }

    private List<Section> GetSections()
    {
        var sections = new List<Section>();
        foreach (var shape in this.Payload.GetChildNodes(NodeType.Section, true))
        {
            var section = shape as Section;
            if (section != null)
            {
                sections.Add(section);
            }
        }

        return sections;
    }

    private List<Shape> GetShapes()
    {
        var shapes = new List<Shape>();
        // Shapes are gathered the same way as sections, with the same true flag to GetChildNodes,
        // and nodes that are not Shapes are dropped.
        foreach (var shape in this.Payload.GetChildNodes(NodeType.Shape, true))
        {
            var ashape = shape as Shape;
            if (ashape != null)
            {
                shapes.Add(ashape);
            }
        }

        return shapes;
    }
    #endregion
}
