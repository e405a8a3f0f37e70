/*
 * Wraps another IViewExecutor so that each rendered output is served from an ICache when it is
 * there and stored in the cache when it is not. Execute settles the page list, either from a
 * cached page count or by building the document once, then dispatches on the options type to a
 * renderer for that format. PNG and JPG pages are rendered into memory, cached and then copied to
 * the caller. HTML pages and the whole PDF are produced by the inner executor through stream
 * factories built over the cache. Every per-page loop checks cancellation before each page.
 */
using GalnoRas.Viewer;
using GalnoRas.Viewer.Caching;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using GalnoRas.Viewer.Results;
using System.IO;
using System.Threading;
using Func = System.Func<GalnoRas.Viewer.Options.ViewOptions, System.Threading.CancellationToken, IViewerDocument>;

internal sealed class CachedPageRenderer : IViewExecutor
{
    /// <summary>
    /// The executor that does the actual rendering. It is only called for outputs missing from the
    /// cache, and always with options whose stream factories have been replaced.
    /// </summary>
    private readonly IViewExecutor innerExecutor;
    private readonly ICache cache;
    private readonly ILogger logger;

    public CachedPageRenderer(IViewExecutor executor, ICache cache, ILogger logger)
    {
        innerExecutor = executor;
        this.cache = cache;
        this.logger = logger;
    }

    public void Execute(
        Func createView, 
        ViewOptions options, 
        CancellationToken cancellationToken)
    {
        // When the cache holds a page count, the document is not opened here. The page sequence is
        // built from 1 and that count.
        if (CacheExtensions.TryGetPageCount(cache, out int pages))
        {
            Execute(createView, options, cancellationToken, ArrayUtilities.CreateSequence(1, pages));
        }
        else
        {
            // Without a cached count, the document is created once to read its page count. The
            // lambda below hands back this same instance, so the inner executor does not build it
            // again.
            IViewerDocument document = createView(options, cancellationToken);

            pages = document.GetPageCount();
            Execute(
                (viewOptions, token) => document,
                options,
                cancellationToken,
                ArrayUtilities.CreateSequence(1, pages));
        }
    }

    public void Execute(
        Func createView,
        ViewOptions options,
        CancellationToken cancellationToken,
        int[] pages)
    {
        // Dispatches on the concrete options type. Options of any other type match no case, and
        // nothing is rendered.
        switch (options)
        {
            case PngViewOptions pngViewOptions:
                RenderPages(createView, pages, pngViewOptions, cancellationToken);
                break;

            case JpgViewOptions jpgViewOptions:
                RenderPages(createView, pages, jpgViewOptions, cancellationToken);
                break;

            case HtmlViewOptions htmlViewOptions:
                // IsEmbedded picks a path that deals only with page streams and never with
                // separate resources.
                if (htmlViewOptions.IsEmbedded())
                {
                    RenderEmbeddedHtmlPages(createView, pages, htmlViewOptions, cancellationToken);
                }
                else
                {
                    RenderPages(createView, pages, htmlViewOptions, cancellationToken);
                }

                break;

            case PdfViewOptions pdfViewOptions:
                RenderPages(createView, pages, pdfViewOptions, cancellationToken);
                break;
        }
    }

    private void RenderPages(
        Func createView,
        int[] pages,
        PdfViewOptions pdfViewOptions,
        CancellationToken cancellationToken)
    {
        // The PDF key is built from the extension alone, with no page numbers. A hit is therefore
        // copied out whole, whatever pages were requested.
        string fileKey = CacheKeys.GetFileKey(FileType.PDF.Extension);
        if (cache.TryGetValue(fileKey, out Stream pdfStream))
        {
            StreamFactoryCopier.CopyFileStream(pdfViewOptions.GetFileStreamFactory(), pdfStream);
            return;
        }

        // The trace is skipped when the cache is a NullCache.
        if (!(cache is NullCache))
        {
            logger.Trace(StringTable.Lookup(678695237));
        }

        // On a miss, the caller's file factory is wrapped together with the cache and the PDF
        // extension. The inner executor writes through that wrapper instead of the caller's
        // factory.
        IFileStreamFactory pdfStreamFactory = new CachingFileStreamFactory(pdfViewOptions.GetFileStreamFactory(), cache, FileType.PDF.Extension);

        PdfViewOptions pdfOptions = ViewOptionsCopier.CreatePdfViewOptions(pdfViewOptions, pdfStreamFactory);
        innerExecutor.Execute(createView, pdfOptions, cancellationToken, pages);
    }

    private void RenderPages(
        Func createView,
        int[] pages,
        HtmlViewOptions htmlViewOptions,
        CancellationToken cancellationToken)
    {
        foreach (int page in pages)
        {
            // Cancellation is checked before each page. A cancel stops the loop between pages, and
            // pages already copied stay delivered.
            CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, logger);

            string htmlPageKey = CacheKeys.GetPageKey(page, FileType.HTML.Extension);

            // A cached page brings its resources with it. After the page stream is copied, every
            // key matching this page's resource filter is read back and turned into a Resource by
            // ParseResourceKey, so the filter and the key format must agree.
            if (cache.TryGetValue(htmlPageKey, out Stream htmlStream))
            {
                if (!(cache is NullCache))
                {
                    logger.Trace(string.Format(StringTable.Lookup(678695093), page));
                }

                StreamFactoryCopier.CopyPageStream(htmlViewOptions.GetPageStreamFactory(), page, htmlStream);

                string filter = CacheKeys.GetResourceFilter(page);
                foreach (string key in cache.GetKeys(filter))
                {
                    // A key listed by GetKeys but no longer readable is skipped rather than
                    // failing the page.
                    if (cache.TryGetValue(key, out Stream resourceStream))
                    {
                        Resource resource = CacheKeys.ParseResourceKey(key, filter);
                        StreamFactoryCopier.CopyResourceStream(htmlViewOptions.GetResourceStreamFactory(), page, resource, resourceStream);
                    }
                }
            }
            else
            {
                // On a miss, both the page factory and the resource factory are wrapped with the
                // cache. Only this one page is rendered, so each page and its resources are cached
                // separately.
                IPageStreamFactory fileStreamFactory =
                    new PageStreamFactory(htmlViewOptions.GetPageStreamFactory(), cache, FileType.HTML.Extension);

                IResourceStreamFactory resourceStreams = new CachingResourceStreamFactory(htmlViewOptions.GetResourceStreamFactory(), cache);

                HtmlViewOptions options =
                    ViewOptionsCopier.CreateHtmlViewOptionsWithResources(htmlViewOptions, fileStreamFactory, resourceStreams);

                innerExecutor.Execute(createView, options, cancellationToken, new int[] { page });
            }
        }
    }

    private void RenderEmbeddedHtmlPages(
        Func createView,
        int[] pages,
        HtmlViewOptions htmlViewOptions,
        CancellationToken cancellationToken)
    {
        foreach (int page in pages)
        {
            CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, logger);

            string htmlPageKey = CacheKeys.GetPageKey(page, FileType.HTML.Extension);

            // On a hit, only the page stream is copied; no resource keys are looked up, unlike the
            // non-embedded path.
            if (cache.TryGetValue(htmlPageKey, out Stream htmlStream))
            {
                if (!(cache is NullCache))
                {
                    logger.Trace(string.Format(StringTable.Lookup(678695093), page));
                }

                StreamFactoryCopier.CopyPageStream(htmlViewOptions.GetPageStreamFactory(), page, htmlStream);
            }
            else
            {
                // The miss path replaces only the page factory, and it renders a single page.
                IPageStreamFactory fileStreamFactory =
                    new PageStreamFactory(htmlViewOptions.GetPageStreamFactory(), cache, FileType.HTML.Extension);

                HtmlViewOptions options =
                    ViewOptionsCopier.CreateHtmlViewOptions(htmlViewOptions, fileStreamFactory);

                innerExecutor.Execute(createView, options, cancellationToken, new int[] { page });
            }
        }
    }

    private void RenderPages(
        Func createView,
        int[] pages,
        JpgViewOptions jpgViewOptions,
        CancellationToken cancellationToken)
    {
        foreach (int page in pages)
        {
            CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, logger);

            string key = CacheKeys.GetPageKey(page, FileType.JPG.Extension);
            // On a miss, the page is rendered into a MemoryStream, stored under the page key, and
            // then copied out by the shared call below. A hit and a miss therefore end the same
            // way.
            if (!cache.TryGetValue(key, out Stream stream))
            {
                if (!(cache is NullCache))
                {
                    logger.Trace(string.Format(StringTable.Lookup(678695093), page));
                }

                stream = new MemoryStream();
                IPageStreamFactory pageStreamFactory = new MemoryPageStreamFactory(stream);

                // With ExtractText, the ForPage variant also receives the page number; otherwise
                // the plain copy is used.
                JpgViewOptions options = jpgViewOptions.ExtractText
                    ? ViewOptionsCopier.CreateJpgViewOptionsForPage(jpgViewOptions, pageStreamFactory, page)
                    : ViewOptionsCopier.CreateJpgViewOptions(jpgViewOptions, pageStreamFactory);

                innerExecutor.Execute(createView, options, cancellationToken, new int[] { page });
                // Set runs only after Execute returns, so a render that throws leaves nothing
                // cached for the page.
                cache.Set(key, stream);
            }

            StreamFactoryCopier.CopyPageStream(jpgViewOptions.GetPageStreamFactory(), page, stream);
        }
    }

    private void RenderPages(
        Func createView,
        int[] pages,
        PngViewOptions pngViewOptions,
        CancellationToken cancellationToken)
    {
        foreach (int page in pages)
        {
            CancellationTokenExtensions.TraceAndThrowIfCancelled(cancellationToken, logger);

            string key = CacheKeys.GetPageKey(page, FileType.PNG.Extension);
            // Follows the same flow as the JPG renderer but keys by the PNG extension. JPG and PNG
            // output for one page therefore sit under different keys.
            if (!cache.TryGetValue(key, out Stream stream))
            {
                if (!(cache is NullCache))
                {
                    logger.Trace(string.Format(StringTable.Lookup(678695093), page));
                }

                stream = new MemoryStream();

                IPageStreamFactory pageStreamFactory = new MemoryPageStreamFactory(stream);

                PngViewOptions options = pngViewOptions.ExtractText
                    ? ViewOptionsCopier.CreatePngViewOptionsForPage(pngViewOptions, pageStreamFactory, page)
                    : ViewOptionsCopier.CreatePngViewOptions(pngViewOptions, pageStreamFactory);

                innerExecutor.Execute(createView, options, cancellationToken, new int[] { page });
                cache.Set(key, stream);
            }

            StreamFactoryCopier.CopyPageStream(pngViewOptions.GetPageStreamFactory(), page, stream);
        }
    }
}
