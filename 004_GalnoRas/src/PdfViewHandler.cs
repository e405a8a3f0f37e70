/*
 * Adapts a loaded document for viewing. It converts the input stream through ConvertStream, and
 * when the document holds a collection it swaps in an embedded-files report, which GetDocument8
 * then serves for page counts, sizes and permissions. Comment visibility is switched by copying
 * each page's annotations into _originalPageAnnotations before deleting them and adding them back
 * later; _commentsRendered and _firstView decide when that runs. Static helpers build PDFs from
 * images or blank pages and cache font lookups across all instances.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DraneZo;
using DraneZo.Forms;
using DraneZo.Text;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using Annotation = DraneZo.Annotations.Annotation;
using Image = DraneZo.Image;
using LoadOptions = GalnoRas.Viewer.Options.LoadOptions;
using Page = DraneZo.Page;

internal sealed partial class PdfViewHandler : DocumentLoader7<Document>
{
    private bool _isStandalone;
    /// <summary>
    /// When true, GetPagesCount reports a single page; the value is taken from a flag on HTML or
    /// view-info options.
    /// </summary>
    private bool _singlePage;
    /// <summary>
    /// Holds the document produced by ConvertStream, or the embedded-files report set in
    /// LoadDocument when a collection is present; DisposeResources disposes it.
    /// </summary>
    private Document _pdf;
    /// <summary>
    /// Last RenderComments value applied, compared on later views to decide whether annotations
    /// must be toggled again.
    /// </summary>
    private bool _commentsRendered;
    private bool _disposed;
    /// <summary>
    /// True until the first ViewDocument call has applied comment settings and reset the form type.
    /// </summary>
    private bool _firstView = true;

    // Store original page annotations
    private readonly Dictionary<Page, Annotation[]> _originalPageAnnotations = new Dictionary<Page, Annotation[]>();

    public PdfViewHandler(ILogger logger)
        : base(logger)
    {
    }

    /// <summary>
    /// Shared by all instances and keyed by font name; every access goes through fontCacheLock.
    /// </summary>
    private static readonly Dictionary<string, bool> FontCache = new Dictionary<string, bool>();
    private static readonly object fontCacheLock = new object();

    internal Document GetPdfDocument()
    {
        return _pdf;
    }

    /// <summary>
    /// After the base load, a document carrying a collection has _pdf replaced by a report built
    /// from it.
    /// </summary>
    public override void LoadDocument(
        string filePath,
        Stream stream,
        LoadOptions loadOptions,
        BaseViewOptions options,
        CancellationToken cancellationToken)
    {
        base.LoadDocument(filePath, stream, loadOptions, options, cancellationToken);

        if (HasCollection())
        {
            _pdf = EmbeddedFilesReport.BuildReport(GetDocument());
        }
    }

    protected override int GetPagesCount()
    {
        if (_singlePage)
        {
            return 1;
        }

        // With a collection the count comes from the report in _pdf, otherwise from the loaded
        // document.
        return HasCollection() ? _pdf.Pages.Count : GetDocument().Pages.Count;
    }

    internal bool HasCollection()
    {
        return GetDocument().Collection != null;
    }

    /// <summary>
    /// Checks that the print bit is set in the permission mask of whichever document GetDocument8
    /// returns.
    /// </summary>
    internal bool CanPrint()
    {
        return (GetDocument8().Permissions & (int)DraneZo.Permissions.PrintDocument) == (int)DraneZo.Permissions.PrintDocument;
    }

    internal bool CanCopyContent()
    {
        return (GetDocument8().Permissions & (int)DraneZo.Permissions.ExtractContent) == (int)DraneZo.Permissions.ExtractContent;
    }

    /// <summary>
    /// The conversion runs inside two wrappers: the error wrapper here encloses the exception
    /// wrapper in HandleConvertExceptionsCore, and both receive the token and logger.
    /// </summary>
    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions options, CancellationToken cancellationToken)
    {
        GalnoRasErrorWrapper.TryCatchWithError(
            actionToRun: () => { HandleConvertExceptionsCore(loadOptions, options, cancellationToken); },
            cancellationToken: cancellationToken,
            logger: GetLogger());
    }

    /// <summary>
    /// The first call always applies the comment setting, records it and resets form types. Later
    /// calls touch annotations only when RenderComments differs from the recorded value, so
    /// repeated views with the same setting do no work.
    /// </summary>
    public override void ViewDocument(BaseViewOptions options)
    {
        if (_firstView)
        {
            UpdateRenderCommentOption(options);
            HandleRenderCommentsPropertyCore(options);
            ResetFormType();
            _firstView = false;
            return;
        }

        if (IsCommentCountUpdateRequired(options))
        {
            UpdateRenderCommentOption(options);
            HandleRenderCommentsPropertyCore(options);
        }
    }

    private void HandleRenderCommentsPropertyCore(BaseViewOptions options)
    {
        if (options.RenderComments)
        {
            // Restore original page annotation if comments are rendered
            RestoreComments();
        }
        else
        {
            // Remove original page annotations if comments are hidden
            StoreComments();
            // StoreComments runs first so the deleted annotations can be added back by
            // RestoreComments.
            RemoveComments();
        }

        // Only these two option types update _singlePage; any other type leaves the previous
        // value.
        if (options is HtmlViewOptions)
        {
            _singlePage = (options as HtmlViewOptions).GetCustomFlagFour();
            return;
        }

        if (options is ViewInfoOptions)
        {
            _singlePage = (options as ViewInfoOptions).GetCustomFlagFour();
        }
    }

    /// <summary>
    /// Each pass deletes the current set from GetAnnotationsToDelete and then asks again, moving on
    /// to the next page only once the query comes back empty.
    /// </summary>
    private void RemoveComments()
    {
        foreach (Page page in GetDocument().Pages)
        {
            IEnumerable<Annotation> annotations = GetAnnotationsToDelete(page);

            while (annotations.Count() > 0)
            {
                foreach (var annotation in annotations)
                {
                    page.Annotations.Delete(annotation);
                }

                annotations = GetAnnotationsToDelete(page);
            }
        }
    }

    /// <summary>
    /// Returns early when a snapshot already exists, so hiding twice without a restore keeps the
    /// first full copy rather than a stripped one. A page whose annotations cannot be copied is
    /// skipped and gets nothing back on restore.
    /// </summary>
    private void StoreComments()
    {
        if (_originalPageAnnotations.Count > 0)
        {
            return;
        }

        // Store page annotations in storage
        foreach (Page page in GetDocument().Pages)
        {
            try
            {
                Annotation[] annotationCollection = new Annotation[page.Annotations.Count];
                page.Annotations.CopyTo(annotationCollection, 0);
                _originalPageAnnotations.Add(page, annotationCollection);
            }
            catch
            {
                // Can't copy annotations
            }
        }
    }

    /// <summary>
    /// Adds every stored annotation back to its page, then clears the store so the next hide takes
    /// a fresh snapshot; with nothing stored this does nothing.
    /// </summary>
    private void RestoreComments()
    {
        foreach (var pageAnnotations in _originalPageAnnotations)
        {
            Page page = pageAnnotations.Key;
            Annotation[] annotations = pageAnnotations.Value;

            for (var i = 0; i < annotations.Length; i++)
            {
                page.Annotations.Add(annotations[i]);
            }
        }

        _originalPageAnnotations.Clear();
    }

    private void UpdateRenderCommentOption(BaseViewOptions options)
    {
        _commentsRendered = options.RenderComments;
    }

    private bool IsCommentCountUpdateRequired(BaseViewOptions options)
    {
        return _commentsRendered != options.RenderComments;
    }

    /// <summary>
    /// Dynamic and static forms are switched to the standard type; documents with no form, or a
    /// form already standard, are left unchanged.
    /// </summary>
    private void ResetFormType()
    {
        if (GetDocument().Form != null
            && (GetDocument().Form.Type == FormType.Dynamic || GetDocument().Form.Type == FormType.Static))
        {
            GetDocument().Form.Type = FormType.Standard;
        }
    }

    private void HandleConvertExceptionsCore(
        LoadOptions loadOptions,
        BaseViewOptions options,
        CancellationToken cancellationToken)
    {
        GalnoRasExceptionWrapper.TryCatchWithError(
            actionToRun: () => { _pdf = ConvertStream(Stream, loadOptions.Password, options); },
            cancellationToken: cancellationToken,
            logger: GetLogger());
    }

    /// <summary>
    /// Picks the embedded-files report when the document has a collection, otherwise the loaded
    /// document.
    /// </summary>
    public Document GetDocument8()
    {
        return HasCollection() ? GetPdfDocument() : GetDocument();
    }

    /// <summary>
    /// Cancellation is checked before any page is built, and the printing flag comes from CanPrint
    /// on the same document used for the pages.
    /// </summary>
    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        CancellationHelper.ThrowIfCancelled(cancellationToken, GetLogger());

        List<GalnoRas.Viewer.Results.Page> pages = GetPages(cancellationToken);

        var printingAllowed = CanPrint();

        return new PdfViewInfo(FileType(), pages, printingAllowed);
    }

    /// <summary>
    /// Page numbers run from 1 to PageCount(), matching the one-based Pages indexer. Each page's
    /// memory is freed after its size is read, with failures ignored, and the loaded document's
    /// memory is freed on every iteration.
    /// </summary>
    private List<GalnoRas.Viewer.Results.Page> GetPages(CancellationToken token)
    {
        Document loadedPdf = GetDocument8();

        List<GalnoRas.Viewer.Results.Page> pages = new List<GalnoRas.Viewer.Results.Page>();

        for (var index = 1; index <= PageCount(); index++)
        {
            CancellationHelper.ThrowIfCancelled(token, GetLogger());

            Page pdfPage = loadedPdf.Pages[index];

            Pair7<int> size = this.GetPageSize(index);

            pages.Add(new GalnoRas.Viewer.Results.Page(index, true, size.First(), size.Second()));

            try
            {
                pdfPage.FreeMemory();
            }
            catch
            {
            }

            GetDocument().FreeMemory();
        }

        return pages;
    }

    /// <summary>
    /// Returns an empty list when the document has no embedded-file collection. Each attachment
    /// uses the file name for all three name arguments and the content length as its size.
    /// </summary>
    public override List<Attachment> GetAttachments(CancellationToken cancellationToken)
    {
        GetLogger().Trace("Reading embedded files from PDF.");
        var attachmentList = new List<Attachment>();
        if (GetDocument().EmbeddedFiles == null)
        {
            return attachmentList;
        }

        for (var i = 1; i <= GetDocument().EmbeddedFiles.Count; i++)
        {
            CancellationHelper.ThrowIfCancelled(cancellationToken, GetLogger());

            GetLogger().Trace($"Reading file with index: {i}");
            var att = GetDocument().EmbeddedFiles[i];
            attachmentList.Add(new Attachment(att.Name, att.Name, att.Name, att.Contents.Length));
        }

        return attachmentList;
    }

    /// <summary>
    /// Attachments are matched by exact, case-sensitive name, and the first match is copied into
    /// the caller's stream. An empty result means success; otherwise the result carries an
    /// attachment-not-found message. Each file specification is disposed after it is checked.
    /// </summary>
    public override OptionalString LoadStream(string attachmentId, Stream stream, CancellationToken cancellationToken)
    {
        GetLogger().Trace("Saving file " + attachmentId);

        CancellationHelper.ThrowIfCancelled(cancellationToken, GetLogger());
        if (GetDocument().EmbeddedFiles != null)
        {
            for (var i = 1; i <= GetDocument().EmbeddedFiles.Count; i++)
            {
                using (var fileSpecification = GetDocument().EmbeddedFiles[i])
                {
                    if (fileSpecification.Name.Equals(attachmentId))
                    {
                        StreamHelpers2.CopyStream(fileSpecification.Contents, stream);
                        return OptionalString.Empty();
                    }
                }
            }
        }
        return OptionalString.Of(ErrorMessages.AttachmentNotFound(attachmentId));
    }

    /// <summary>
    /// Sizes come from the page rectangle and are converted from points to pixels only when
    /// FileType() is PS or Attachments() is AI. If reading the page fails for any reason, the size
    /// falls back to the document's default PageInfo width and height.
    /// </summary>
    public Pair7<int> GetPageSize(int pageNumber)
    {
        try
        {
            var dimension = GetDocument8().Pages[pageNumber].GetPageRect(true);

            if (FileType() != GalnoRas.Viewer.FileType.PS && Attachments() != GalnoRas.Viewer.FileType.AI)
            {
                return Pair7<int>.FromDoubles(dimension.Width, dimension.Height);
            }

            return Pair7<int>.FromPointsToPixels(dimension.Width, dimension.Height);
        }
        catch
        {
            Document pdf = GetDocument8();

            if (FileType() != GalnoRas.Viewer.FileType.PS && Attachments() != GalnoRas.Viewer.FileType.AI)
            {
                return Pair7<int>.FromDoubles(pdf.PageInfo.Width, pdf.PageInfo.Height);
            }

            return Pair7<int>.FromPointsToPixels(pdf.PageInfo.Width, pdf.PageInfo.Height);
        }
    }

    /// <summary>
    /// Builds on CreateDocument and always zeroes the margins, unlike CreateImagePdfWithMargin,
    /// which starts from the licensed blank document and lets the caller keep margins.
    /// </summary>
    internal static void CreateImagePdf(Stream output, Stream image, int width, int height)
    {
        using (var doc = CreateDocument())
        {
            var page = doc.Pages.Add();
            AddImagePage(page, image, width, height, false);
            doc.Save(output);
        }
    }

    internal static void CreateImagePdfWithMargin(Stream output, Stream image, int width, int height, bool applyPageMargin)
    {
        using (var doc = CreateBlankDocument())
        {
            var page = doc.Pages.Add();
            AddImagePage(page, image, width, height, applyPageMargin);
            doc.Save(output);
        }
    }

    internal static Document CreateBlankDocument()
    {
        return PdfDocumentLoader2.CreateDocument2(LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
    }

    internal static void CreateEmptyPdf(Stream output)
    {
        using (var doc = CreateBlankDocument())
        {
            doc.Pages.Add();
            doc.Save(output);
        }
    }

    internal static Document LoadPdf(Stream stream)
    {
        return PdfDocumentLoader2.OpenDocument(stream, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
    }

    internal static Document LoadHtml(Stream stream)
    {
        var htmlLoadOptions = new HtmlLoadOptions();
        htmlLoadOptions.IsEmbedFonts = true;
        return PdfDocumentLoader2.OpenDocumentWithOptions(stream, htmlLoadOptions, LicenseLoader2.HasBaseLicense(), ProductInfo5.GetInstance4().GetEvaluationNotice());
    }

    /// <summary>
    /// Passes true for the license flag instead of querying LicenseLoader2.
    /// </summary>
    internal static Document LoadDocumentNoPassword(Stream stream)
    {
        return PdfDocumentLoader2.OpenDocument(stream, true, string.Empty);
    }

    internal static Document CreateDocument()
    {
        return PdfDocumentLoader2.CreateDefaultDocument();
    }

    /// <summary>
    /// The stream parameter named output is the image source attached to the new Image. The width
    /// and height set the page size, and margins are zeroed unless applyPageMargin is true.
    /// </summary>
    internal static void AddImagePage(Page page, Stream output, int width, int height, bool applyPageMargin)
    {
        if (!applyPageMargin)
        {
            page.PageInfo.Margin.Top = 0;
            page.PageInfo.Margin.Left = 0;
            page.PageInfo.Margin.Bottom = 0;
            page.PageInfo.Margin.Right = 0;
        }

        page.PageInfo.Width = width;
        page.PageInfo.Height = height;
        var i = new Image();
        i.ImageStream = output;
        page.Paragraphs.Add(i);
    }

    /// <summary>
    /// The only place _isStandalone is set to true.
    /// </summary>
    public static PdfViewHandler Create(ILogger logger)
    {
        var instance = new PdfViewHandler(logger);
        instance._isStandalone = true;
        return instance;
    }

    /// <summary>
    /// The _disposed guard makes _pdf be disposed at most once, while base.DisposeResources still
    /// runs on every call.
    /// </summary>
    protected override void DisposeResources(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing && GetPdfDocument() != null)
            {
                GetPdfDocument().Dispose();
            }

            _disposed = true;
        }

        base.DisposeResources(disposing);
    }

    /// <summary>
    /// The lock spans both the lookup and the insert, so two threads asking for the same new name
    /// cannot both call Add, which would throw on the duplicate key. Both found and missing fonts
    /// are cached; any exception returns false without caching.
    /// </summary>
    public static bool IsFontAvailable(string name)
    {
        try
        {
            lock (fontCacheLock)
            {
                if (FontCache.ContainsKey(name))
                {
                    return FontCache[name];
                }

                bool hasFont = FontRepository.FindFont(name) != null;
                FontCache.Add(name, hasFont);

                return FontCache[name];
            }
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// True only when the array lists every page exactly once in ascending order. For 3 pages,
    /// [1,2,3] passes, while [1,3,2] and [1,2] fail.
    /// </summary>
    public bool IsPageOrderValid(int[] pageNumbers)
    {
        int totalPageCount = GetPagesCount();

        if (totalPageCount != pageNumbers.Length)
        {
            return false;
        }

        for (int i = 0; i < totalPageCount; i++)
        {
            if (pageNumbers[i] != i + 1)
            {
                return false;
            }
        }

        return true;
    }
}
