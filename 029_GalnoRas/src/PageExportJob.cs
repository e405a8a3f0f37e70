/*
 * Renders the requested pages of a viewer document to the output kind picked by the runtime type
 * of the options: PNG, HTML, PDF or JPG. For the two image kinds it can instead extract text when
 * ExtractText is set. Execute creates the document once, normalizes the page list and dispatches
 * to a Render method, and each render loop checks the stored cancellation token per page and skips
 * pages beyond the document's count. When ResourceLoader.ReadFlagThree() is true, the stream
 * factories are wrapped so they report amounts to AddSize, and the total collected in size goes to
 * sizeIncrementor when Execute finishes.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using GalnoRas.Viewer;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;

internal sealed partial class PageExportJob : IViewExecutor
{
    readonly ILogger logger;
    readonly IViewProcessor converter;
    /// <summary>
    /// Receives the accumulated size once per Execute call, through ReportSize.
    /// </summary>
    readonly Action<long> sizeIncrementor;
    /// <summary>
    /// Running total fed by AddSize through the tracking factory wrappers; nothing here resets it
    /// between calls.
    /// </summary>
    long size;
    /// <summary>
    /// Set at the start of each Execute so that the render loops, which take no token parameter,
    /// can check it.
    /// </summary>
    CancellationToken token;

    public PageExportJob(ILogger logger, IViewProcessor converter, Action<long> sizeIncrementor)
    {
        this.logger = logger;
        this.converter = converter;
        this.sizeIncrementor = sizeIncrementor;
    }

    public void Execute(Func<ViewOptions, CancellationToken, IViewerDocument> viewFactory, ViewOptions options, CancellationToken token)
    {
        this.token = token;
        var view = viewFactory(options, this.token);
        var count = view.PageCount;

        // Passes a factory that returns the document already built, so the overload below does not
        // create it a second time; the page list runs from 1 up to the page count.
        Execute((viewOptions, cancellationToken) => view, options, token, ArrayUtilities.CreateSequence(1, count));
    }

    public void Execute(Func<ViewOptions, CancellationToken, IViewerDocument> viewFactory, ViewOptions options, CancellationToken token, int[] pageNumbers)
    {
        this.token = token;
        var view = viewFactory(options, token);

        // Normalized against the document's page count; an empty result only logs a warning, and
        // ReportSize still runs afterwards.
        pageNumbers = NormalizePageNumbers(pageNumbers, view.PageCount);
        if (pageNumbers.Length == 0)
        {
            logger.Warning(StringTable.Lookup(678695141));
        }
        else if (options is PngViewOptions options3)
        {
            // PNG and JPG take the text-extraction path when ExtractText is set, which renders
            // through a processed document instead of the original.
            var resourceFactory = GetPageFactory(options3);

            if (options3.ExtractText)
            {
                RenderText(options, pageNumbers, view, resourceFactory);
            }
            else
            {
                RenderPng(pageNumbers, view, options3, resourceFactory);
            }
        }
        else if (options is HtmlViewOptions options2)
        {
            RenderHtml(pageNumbers, view, options2);
        }
        else if (options is PdfViewOptions pdfViewOptions)
        {
            RenderPdf(pageNumbers, pdfViewOptions, view);
        }
        else if (options is JpgViewOptions options4)
        {
            var resourceFactory2 = GetPageFactory(options4);

            if (options4.ExtractText)
            {
                RenderText(options, pageNumbers, view, resourceFactory2);
            }
            else
            {
                RenderJpg(pageNumbers, view, options4, resourceFactory2);
            }
        }

        // Runs even when no options type matched or no pages were rendered, and reports whatever
        // size has accumulated.
        ReportSize();
    }

    void ReportSize()
    {
        sizeIncrementor(size);
    }

    void RenderHtml(int[] pageNumbers, IViewerDocument document, HtmlViewOptions options)
    {
        var view = new ViewOptionsPipelineFactory().CreateRenderer(document, options);
        var resourceFactory = GetPageFactory(options);
        // Only renderers that expose IResourceStreamHolder get their resource stream factory
        // wrapped; page streams are wrapped separately through GetPageFactory.
        var holder = view as IResourceStreamHolder;
        if (holder != null)
        {
            holder.ResourceStreamFactory = WrapResourceFactory(holder.ResourceStreamFactory);
        }

        foreach (var pageNumber in pageNumbers)
        {
            // Checked before each page through the extension, which traces and throws when
            // cancellation has been requested.
            CancellationTokenExtensions.TraceAndThrowIfCancelled(token, logger);

            // Pages above the document's count are logged and skipped instead of failing the whole
            // job.
            if (pageNumber > document.PageCount)
            {
                logger.Warning(string.Format(StringTable.Lookup(678694971), pageNumber));
                continue;
            }

            logger.Trace(string.Format(StringTable.Lookup(678694941), pageNumber));
            view.RenderPage(pageNumber, resourceFactory, logger);
            logger.Trace(string.Format(StringTable.Lookup(678695034), pageNumber));
        }
    }

    void RenderJpg(int[] pageNumbers, IViewerDocument document, JpgViewOptions options, IPageStreamFactory resourceFactory)
    {
        var view = new ViewOptionsPipelineFactory().CreateRenderer(document, options);

        foreach (var pageNumber in pageNumbers)
        {
            CancellationTokenExtensions.TraceAndThrowIfCancelled(token, logger);

            if (pageNumber > document.PageCount)
            {
                logger.Warning(string.Format(StringTable.Lookup(678694971), pageNumber));
                continue;
            }

            logger.Trace(string.Format(StringTable.Lookup(678694941), pageNumber));
            view.RenderPage(pageNumber, resourceFactory, logger);
            logger.Trace(string.Format(StringTable.Lookup(678695034), pageNumber));
        }
    }

    void RenderText(ViewOptions options, int[] pageNumbers, IViewerDocument document, IPageStreamFactory resourceFactory)
    {
        FontConfigurator.Instance.ApplyFontsFor(FileType.PDF);
        logger.Trace(StringTable.Lookup(678695005));

        // Maps each requested page number to the number used to render it from the processed
        // document.
        Dictionary<int, int> dictionary = ArrayUtilities.BuildIndexMap(pageNumbers);
        // The converter builds a separate document for the selected pages, and the finally block
        // disposes it even when rendering or cancellation throws.
        IViewerDocument processed = converter.Process(document, options, pageNumbers, logger, token);
        try
        {
            var view = new ViewOptionsPipelineFactory().CreateRenderer(processed, options);
            foreach (var pageNumber in pageNumbers)
            {
                CancellationTokenExtensions.TraceAndThrowIfCancelled(token, logger);

                // The bound check uses the original document's count, while rendering below uses
                // the mapped number in the processed document.
                if (pageNumber > document.PageCount)
                {
                    logger.Warning(string.Format(StringTable.Lookup(678694971), pageNumber));
                    continue;
                }

                var startPageNumber = dictionary[pageNumber];
                logger.Trace(string.Format(StringTable.Lookup(678694941), pageNumber));

                view.RenderPage(startPageNumber, resourceFactory, logger);
                logger.Trace(string.Format(StringTable.Lookup(678695034), pageNumber));
            }
        }
        finally
        {
            if (processed != null)
            {
                processed.Dispose();
            }
        }
    }

    void RenderPng(int[] pageNumbers, IViewerDocument document, PngViewOptions options, IPageStreamFactory resourceFactory)
    {
        var view = new ViewOptionsPipelineFactory().CreateRenderer(document, options);

        foreach (var pageNumber in pageNumbers)
        {
            CancellationTokenExtensions.TraceAndThrowIfCancelled(token, logger);

            if (pageNumber > document.PageCount)
            {
                logger.Warning(string.Format(StringTable.Lookup(678694971), pageNumber));
                continue;
            }

            logger.Trace(string.Format(StringTable.Lookup(678694941), pageNumber));
            view.RenderPage(pageNumber, resourceFactory, logger);
            logger.Trace(string.Format(StringTable.Lookup(678695034), pageNumber));
        }
    }

    IResourceStreamFactory WrapResourceFactory(IResourceStreamFactory factory)
    {
        if (!ResourceLoader.ReadFlagThree())
        {
            return factory;
        }

        // Without the flag the factory is returned unchanged, and no size is collected from it.
        IResourceStreamFactory x = new TrackedResourceStreamFactory(factory, AddSize);
        return x;
    }

    IFileStreamFactory GetFileFactory(PdfViewOptions options)
    {
        IFileStreamFactory x = options.GetFileStreamFactory();

        if (!ResourceLoader.ReadFlagThree())
        {
            return x;
        }

        IFileStreamFactory y = new TrackingFileStreamFactory(x, AddSize);
        return y;
    }

    IPageStreamFactory GetPageFactory(HtmlViewOptions options)
    {
        IPageStreamFactory pageFactory = options.GetPageStreamFactory();
        return WrapPageFactory(pageFactory);
    }

    IPageStreamFactory GetPageFactory(JpgViewOptions options)
    {
        IPageStreamFactory pageFactory = options.GetPageStreamFactory();
        return WrapPageFactory(pageFactory);
    }

    IPageStreamFactory GetPageFactory(PngViewOptions options)
    {
        IPageStreamFactory pageFactory = options.GetPageStreamFactory();
        return WrapPageFactory(pageFactory);
    }

    IPageStreamFactory WrapPageFactory(IPageStreamFactory factory)
    {
        if (!ResourceLoader.ReadFlagThree())
        {
            return factory;
        }

        IPageStreamFactory y = new TrackingPageStreamFactory(factory, AddSize);
        return y;
    }

    void AddSize(long amount)
    {
        size += amount;
    }
}
