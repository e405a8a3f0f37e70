/*
 * Shows a converted HTML document as pages: LoadDocument converts the source stream into the
 * payload, and GetRenderedDocument lazily turns that payload into a paged document shared by page
 * counting, view info and the image, PDF and HTML exports. Load sets the single-page flag before
 * calling base.Load; with the flag on, all pages are reported as one tall page. The cached
 * document and its backing memory stream stay until ReleaseManaged clears them.
 */
using GalnoRas.Viewer.Logging;
using ZenbeMex;
using ZenbeMex.Rendering;
using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex.Saving;
using GalnoRas.Viewer.Results;
using GalnoRas.Viewer.Options;
using System.Threading;

internal sealed class WordsPageRenderer : DocumentViewerBase<HtmlExportDocument>
{
    /// <summary>
    /// Laid-out document built once by GetRenderedDocument and then reused; null until first needed
    /// and again after release.
    /// </summary>
    private Document htmlDocument;
    private bool renderAsSinglePage;
    /// <summary>
    /// Backing stream for the cached document's HTML text, held in a field so ReleaseManaged can
    /// dispose it.
    /// </summary>
    private MemoryStream stream;

    public WordsPageRenderer(ILogger logger) : base(logger) { }

    protected override void LoadDocument(LoadOptions loadOptions, BaseViewOptions viewOptions, CancellationToken cancellationToken)
    {
        var settings = new WriterSettings();
        settings.SetEncoding(loadOptions.Encoding);
        settings.SetWriteBom(true);
        settings.SetEmitComments(true);
        settings.SetUseIndentation(true);
        settings.GetContext().SetQuoteStyle(QuoteStyle.DoubleQuote);
        settings.GetContext().SetCaseMode(CaseMode.Default);
        var errors = new RuleCollection();
        var document = HtmlTextEncoder.Convert(SourceStream, settings, ResourceLoader.ReadFlagOne(), ResourceLoader.ReadTextSetting(), errors, cancellationToken);
        // Conversion problems do not stop loading; each is logged as a warning and the payload is
        // still set.
        foreach (INamed2 error in errors)
            Logger.Warning(error.GetDisplayName());
        Payload = document;
    }
    protected override int CountPages()
    {
        return renderAsSinglePage ? 1 : GetRenderedDocument().PageCount;
    }
    protected override ViewInfo CreateViewInfo(CancellationToken cancellationToken)
    {
        var document = GetRenderedDocument();
        ViewInfo result;
        if (renderAsSinglePage)
        {
            var pageInfo = document.GetPageInfo(0);
            // The single page takes page one's width and multiplies its pixel height by the page
            // count, so all pages count as equally tall; the height is truncated to int first, so
            // three pages of 1056.8 px give 3168. Orientation comes from the first section.
            var pageInfo2 = new Page(1, !document.FirstSection.PageSetup.Landscape, (int)ConvertUtil.PointToPixel(pageInfo.WidthInPoints), (int)ConvertUtil.PointToPixel(pageInfo.HeightInPoints) * document.PageCount);
            result = new ViewInfo(PageCount, new List<Page>(1)
            {
                pageInfo2
            });
        }
        else
        {
            var list = new List<Page>(document.PageCount);
            for (var i = 0; i < document.PageCount; i++)
            {
                var pageInfo = document.GetPageInfo(i);
                // Page numbers in the view start at 1 while GetPageInfo takes indexes from 0.
                var page = new Page(i + 1, !document.FirstSection.PageSetup.Landscape, (int)ConvertUtil.PointToPixel(pageInfo.WidthInPoints), (int)ConvertUtil.PointToPixel(pageInfo.HeightInPoints));
                list.Add(page);
            }
            result = new ViewInfo(PageCount, list);
        }
        return result;
    }
    public override void Load(BaseViewOptions options)
    {
        // Other option types leave the flag at its previous value, which is false for a new
        // instance.
        if (options is HtmlViewOptions)
        {
            renderAsSinglePage = ((HtmlViewOptions)options).RenderToSinglePage;
        }
        else if (options is ViewInfoOptions)
        {
            renderAsSinglePage = ((ViewInfoOptions)options).RenderToSinglePage;
        }
        base.Load(options);
    }
    private Document GetRenderedDocument()
    {
        if (htmlDocument == null)
        {
            var text = Payload.Format(RenderOptions.CreateDefault());
            stream = new MemoryStream();
            // leaveOpen is true so disposing the writer does not close the memory stream, which is
            // rewound and read next.
            using (var streamWriter = new StreamWriter(stream, FormatSettings.Utf8Encoding, text.Length, true))
            {
                streamWriter.Write(text);
                streamWriter.Flush();
            }
            stream.Position = 0L;
            var loadOptions = new ZenbeMex.Loading.LoadOptions();
            loadOptions.LoadFormat = ZenbeMex.LoadFormat.Html;
            htmlDocument = WordDocumentViewer.LoadDocument(stream, loadOptions);
            // Margins are set on the first section only and before UpdatePageLayout, so the page
            // count and sizes reflect them.
            SetPageMargins(htmlDocument);
            htmlDocument.UpdatePageLayout();
        }
        return htmlDocument;
    }
    private static void SetPageMargins(Document document)
    {
        document.FirstSection.PageSetup.LeftMargin = document.FirstSection.PageSetup.BottomMargin = document.FirstSection.PageSetup.TopMargin = 56.6929;
        document.FirstSection.PageSetup.RightMargin = 28.3464;
    }
    internal void SaveAsImage(int pageNumber, Stream stream)
    {
        StreamUtilities.ValidateWritable(stream);
        var renderedDocument = GetRenderedDocument();
        // Renders one page as PNG through the cached layout; pageNumber goes to PageSet as given.
        renderedDocument.Save(stream, new ImageSaveOptions(SaveFormat.Png)
        {
            PageSet = new PageSet(pageNumber)
        });
    }
    internal void SaveAsJpeg(int pageNumber, Stream stream, byte quality)
    {
        StreamUtilities.ValidateWritable(stream);
        var renderedDocument = GetRenderedDocument();
        renderedDocument.Save(stream, new ImageSaveOptions(SaveFormat.Jpeg)
        {
            JpegQuality = quality,
            PageSet = new PageSet(pageNumber)
        });
    }
    internal void SaveAsPdf(int[] pageNumbers, Stream stream)
    {
        StreamUtilities.ValidateWritable(stream);
        // Page numbers become indexes by subtracting one: {1, 3} becomes {0, 2}.
        var array = new int[pageNumbers.Length];
        for (var i = 0; i < pageNumbers.Length; i++)
        {
            array[i] = pageNumbers[i] - 1;
        }
        GetRenderedDocument().Save(stream, new PdfSaveOptions
        {
            PageSet = new PageSet(array)
        });
    }
    internal void WriteSourceText(Stream stream)
    {
        StreamUtilities.ValidateWritable(stream);
        // Writes the formatted payload text, not the laid-out pages, and leaves the caller's
        // stream open.
        var text = Payload.Format(RenderOptions.CreateDefault());
        using (var streamWriter = new StreamWriter(stream, FormatSettings.Utf8Encoding, 1024, true))
        {
            streamWriter.Write(text);
            streamWriter.Flush();
        }
    }
    internal void SaveAsHtmlPage(int pageNumber, Stream stream)
    {
        StreamUtilities.ValidateWritable(stream);
        var renderedDocument = GetRenderedDocument();
        // The page-specific class prefix keeps CSS class names from different exported pages
        // apart, such as page3 for page 3.
        renderedDocument.Save(stream, new HtmlFixedSaveOptions
        {
            PageSet = new PageSet(pageNumber - 1),
            ExportEmbeddedCss = true,
            ExportEmbeddedImages = true,
            ExportEmbeddedFonts = true,
            ExportEmbeddedSvg = true,
            ShowPageBorder = false,
            CssClassNamesPrefix = "page" + pageNumber.ToString()
        });
    }
    protected override void ReleaseManaged(bool disposing)
    {
        // Nothing is released unless disposing is true; base.ReleaseManaged runs before Payload is
        // cleared.
        if (disposing)
        {
            htmlDocument = null;
            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
            base.ReleaseManaged(disposing);
            Payload = null;
        }
    }
}
