/*
 * Renders selected pages of a viewer document as PNG, JPG, HTML or PDF, chosen by the runtime type
 * of the view options. ConvertDocument loads the document once and passes a range of its pages
 * starting at 1 to ConvertPages. ConvertPages filters the page list and hands it to a renderer for
 * that format. Each renderer checks the stored cancellation token before every page and skips
 * numbers above the page count with a warning. Under a trial license, output stream factories are
 * wrapped so that written bytes add to usedBytes. ConvertPages passes that total to the usage
 * callback after rendering.
 */
using GalnoRas.Viewer;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed partial class PageConverter : IViewerTaskRunner
{
    private readonly ILogger logger;

    private readonly ConverterBase6 preconverter;

    private readonly Action<long> usageCallback;

    /// <summary>
    /// Accumulates across every conversion run on this instance; nothing resets it.
    /// </summary>
    private long usedBytes = 0L;

    /// <summary>
    /// Both public entry points set this field, and the renderers read it between pages.
    /// </summary>
    private CancellationToken cancellationToken;
    public PageConverter(ILogger logger, ConverterBase6 preconverter, Action<long> usageCallback)
    {
        this.logger = logger;
        this.preconverter = preconverter;
        this.usageCallback = usageCallback;
    }
    public void ConvertDocument(Func<ViewOptions, CancellationToken, IDocumentViewer> loadDocument, ViewOptions viewOptions, CancellationToken token)
    {
        cancellationToken = token;
        IDocumentViewer document = loadDocument(viewOptions, cancellationToken);
        int[] pageNumbers = ArrayHelpers2.CreateRange(1, document.PageCount());
        // The lambda returns the document that is already loaded, so ConvertPages does not load it
        // again. ConvertPages stores the same token again.
        ConvertPages((options, ct) => document, viewOptions, token, pageNumbers);
    }
    public void ConvertPages(Func<ViewOptions, CancellationToken, IDocumentViewer> loadDocument, ViewOptions viewOptions, CancellationToken token, int[] pageNumbers)
    {
        cancellationToken = token;
        IDocumentViewer document = loadDocument(viewOptions, token);
        pageNumbers = FilterPages(pageNumbers, document.PageCount());
        // Only these four option types render anything. With any other type, no page is rendered
        // but usage is still reported.
        if (viewOptions is PngViewOptions pngViewOptions)
        {
            IPageStreamFactory pngStreamFactory = GetPageStreamFactory(pngViewOptions);
            // With text extraction, PNG and JPG go through a preconverted document instead of
            // rendering the source directly.
            if (pngViewOptions.ExtractText)
            {
                RenderWithTextExtraction(viewOptions, pageNumbers, document, pngStreamFactory);
            }
            else
            {
                RenderPng(pageNumbers, document, pngViewOptions, pngStreamFactory);
            }
        }
        else if (viewOptions is JpgViewOptions jpgViewOptions)
        {
            IPageStreamFactory jpgStreamFactory = GetPageStreamFactory(jpgViewOptions);
            if (jpgViewOptions.ExtractText)
            {
                RenderWithTextExtraction(viewOptions, pageNumbers, document, jpgStreamFactory);
            }
            else
            {
                RenderJpg(pageNumbers, document, jpgViewOptions, jpgStreamFactory);
            }
        }
        else if (viewOptions is HtmlViewOptions htmlViewOptions)
        {
            RenderHtml(pageNumbers, document, htmlViewOptions);
        }
        else if (viewOptions is PdfViewOptions pdfViewOptions)
        {
            RenderPdf(pageNumbers, pdfViewOptions, document);
        }
        // Reached only if no renderer throws, so a run stopped by cancellation or an error reports
        // no usage.
        ReportUsage();
    }

    private void ReportUsage()
    {
        usageCallback(usedBytes);
    }
    private void RenderHtml(int[] pageNumbers, IDocumentViewer document, HtmlViewOptions viewOptions)
    {
        IPageRenderJob renderJob = new ViewerPageFactory().Load(document, viewOptions);
        IPageStreamFactory pageStreamFactory = GetPageStreamFactory(viewOptions);
        // HTML resources are written through their own stream factory, which is wrapped only when
        // the render job exposes one.
        if (renderJob is IResourceStreamFactoryHolder holder)
        {
            holder.SetStreamFactory(WrapResourceStreamFactory(holder.StreamFactory()));
        }
        foreach (int pageNumber in pageNumbers)
        {
            CancellationHelper.ThrowIfCancelled(cancellationToken, logger);
            // A number beyond the page count is logged and skipped; it does not fail the whole
            // run.
            if (pageNumber > document.PageCount())
            {
                logger.Warning(string.Format("Page number {0} does not exist.", pageNumber));
                continue;
            }
            logger.Trace($"Converting page {pageNumber}.");
            renderJob.RenderPage(pageNumber, pageStreamFactory, logger);
            logger.Trace($"Page {pageNumber} conversion completed.");
        }
    }
    private void RenderJpg(int[] pageNumbers, IDocumentViewer document, JpgViewOptions viewOptions, IPageStreamFactory pageStreamFactory)
    {
        IPageRenderJob renderJob = new ViewerPageFactory().Load(document, viewOptions);
        foreach (int pageNumber in pageNumbers)
        {
            CancellationHelper.ThrowIfCancelled(cancellationToken, logger);
            if (pageNumber > document.PageCount())
            {
                logger.Warning(string.Format("Page number {0} does not exist.", pageNumber));
                continue;
            }
            logger.Trace($"Converting page {pageNumber}.");
            renderJob.RenderPage(pageNumber, pageStreamFactory, logger);
            logger.Trace($"Page {pageNumber} conversion completed.");
        }
    }
    private void RenderWithTextExtraction(ViewOptions viewOptions, int[] pageNumbers, IDocumentViewer document, IPageStreamFactory pageStreamFactory)
    {
        HandlerHub.FontSourceRegistry.EnsureRegistered(FileType.PDF);
        logger.Trace("Rendering into image with text extraction.");
        // The preconverted document is built from pageNumbers. This map turns each requested
        // number into the page number rendered from pdfDocument.
        Dictionary<int, int> pageIndexMap = ArrayHelpers2.BuildIndexMap(pageNumbers);
        IDocumentViewer pdfDocument = preconverter.Preconvert(document, viewOptions, pageNumbers, logger, cancellationToken);
        try
        {
            IPageRenderJob renderJob = new ViewerPageFactory().Load(pdfDocument, viewOptions);
            foreach (int pageNumber in pageNumbers)
            {
                CancellationHelper.ThrowIfCancelled(cancellationToken, logger);
                // The range check uses the source document's page count, not the preconverted
                // document's.
                if (pageNumber > document.PageCount())
                {
                    logger.Warning(string.Format("Page number {0} does not exist.", pageNumber));
                    continue;
                }
                int pdfPageNumber = pageIndexMap[pageNumber];
                logger.Trace($"Converting page {pageNumber}.");
                renderJob.RenderPage(pdfPageNumber, pageStreamFactory, logger);
                logger.Trace($"Page {pageNumber} conversion completed.");
            }
        }
        finally
        {
            // The preconverted document is disposed even when rendering throws. The source
            // document is left to the caller.
            if (pdfDocument != null)
            {
                pdfDocument.Dispose();
            }
        }
    }
    private void RenderPng(int[] pageNumbers, IDocumentViewer document, PngViewOptions viewOptions, IPageStreamFactory pageStreamFactory)
    {
        IPageRenderJob renderJob = new ViewerPageFactory().Load(document, viewOptions);
        foreach (int pageNumber in pageNumbers)
        {
            CancellationHelper.ThrowIfCancelled(cancellationToken, logger);
            if (pageNumber > document.PageCount())
            {
                logger.Warning(string.Format("Page number {0} does not exist.", pageNumber));
                continue;
            }
            logger.Trace($"Converting page {pageNumber}.");
            renderJob.RenderPage(pageNumber, pageStreamFactory, logger);
            logger.Trace($"Page {pageNumber} conversion completed.");
        }
    }
    private IResourceStreamFactory WrapResourceStreamFactory(IResourceStreamFactory streamFactory)
    {
        // Without a trial license, the factory is returned as is and no bytes are counted.
        if (!LicenseLoader2.HasTrialLicense())
        {
            return streamFactory;
        }
        // AddUsedBytes is the callback, so bytes passing through this wrapper add to usedBytes.
        IResourceStreamFactory resourceStreamFactory = new TrackedResourceStreamFactory(streamFactory, AddUsedBytes);
        return resourceStreamFactory;
    }
    private IFileStreamFactory GetFileStreamFactory(PdfViewOptions viewOptions)
    {
        // Same pattern for PDF file streams: the factory is wrapped only under a trial license.
        IFileStreamFactory fileStreamFactory = viewOptions.GetFileStreamFactory();
        if (!LicenseLoader2.HasTrialLicense())
        {
            return fileStreamFactory;
        }
        IFileStreamFactory countingStreamFactory = new CountingFileStreamFactory(fileStreamFactory, AddUsedBytes);
        return countingStreamFactory;
    }
    private IPageStreamFactory GetPageStreamFactory(HtmlViewOptions viewOptions)
    {
        IPageStreamFactory pageStreamFactory = viewOptions.GetPageStreamFactory();
        return WrapPageStreamFactory(pageStreamFactory);
    }
    private IPageStreamFactory GetPageStreamFactory(JpgViewOptions viewOptions)
    {
        IPageStreamFactory pageStreamFactory = viewOptions.GetPageStreamFactory();
        return WrapPageStreamFactory(pageStreamFactory);
    }
    private IPageStreamFactory GetPageStreamFactory(PngViewOptions viewOptions)
    {
        IPageStreamFactory pageStreamFactory = viewOptions.GetPageStreamFactory();
        return WrapPageStreamFactory(pageStreamFactory);
    }
    /// <summary>
    /// Shared by the HTML, JPG and PNG page factories, so all three formats count bytes in the same
    /// way.
    /// </summary>
    private IPageStreamFactory WrapPageStreamFactory(IPageStreamFactory streamFactory)
    {
        if (!LicenseLoader2.HasTrialLicense())
        {
            return streamFactory;
        }
        IPageStreamFactory pageStreamFactory = new ProgressPageStreamFactory(streamFactory, AddUsedBytes);
        return pageStreamFactory;
    }

    /// <summary>
    /// Callback shared by every wrapper; ReportUsage passes the running total on.
    /// </summary>
    private void AddUsedBytes(long bytes)
    {
        usedBytes += bytes;
    }
}
