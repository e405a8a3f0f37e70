/*
 * Puts a page cache in front of another IViewerTaskRunner. For each requested page, a cached
 * stream is copied into the caller's output factory when one exists; otherwise only that page is
 * sent to the wrapped runner, with options whose factories involve the cache. ConvertDocument
 * first gets the page count, either from the cache or by converting once, and then runs the page
 * pass. ConvertPages dispatches on the concrete options type: PNG and JPG pages become memory
 * streams stored in the cache, HTML is handled per page with or without separate resources, and
 * PDF is cached as one whole file.
 */
using GalnoRas.Viewer;
using GalnoRas.Viewer.Caching;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Logging;
using GalnoRas.Viewer.Options;
using System;
using System.IO;
using System.Threading;

internal sealed class CachedPageConverter : IViewerTaskRunner
{
    /// <summary>
    /// The runner that does the real conversion. It receives every cache miss, one page at a time
    /// for the image and HTML paths.
    /// </summary>
    private readonly IViewerTaskRunner _signatureProcessor;
    /// <summary>
    /// Holds page, resource and whole-file streams under keys from CacheKeys. A NullCache instance
    /// only suppresses the miss trace messages here.
    /// </summary>
    private readonly ICache _cache;
    private readonly ILogger _logger;

    public CachedPageConverter(IViewerTaskRunner signatureProcessor, ICache cache, ILogger logger)
    {
        _signatureProcessor = signatureProcessor;
        _cache = cache;
        _logger = logger;
    }

    /// <summary>
    /// When the cache knows the page count, pages 1 through pageCount are processed without calling
    /// convertPages up front, though the page pass can still call it for pages missing from the
    /// cache.
    /// </summary>
    public void ConvertDocument(Func<ViewOptions, CancellationToken, IDocumentViewer> convertPages, ViewOptions viewOptions, CancellationToken cancellationToken)
    {
        if (CacheHelper.GetPageCount(_cache, out var pageCount))
        {
            ConvertPages(convertPages, viewOptions, cancellationToken, ArrayHelpers2.CreateRange(1, pageCount));
            return;
        }

        // On a miss the document is converted once just to learn its page count. The lambda then
        // returns this same viewer, ignoring its options and token, so later misses in the pass do
        // not convert the document again.
        var result = convertPages.Invoke(viewOptions, cancellationToken);
        pageCount = result.PageCount();
        ConvertPages((options, token) => result, viewOptions, cancellationToken, ArrayHelpers2.CreateRange(1, pageCount));
    }

    /// <summary>
    /// Options of any type other than the four tested here fall through, and nothing is processed.
    /// An empty pageNumbers array also processes nothing.
    /// </summary>
    public void ConvertPages(Func<ViewOptions, CancellationToken,
             IDocumentViewer> convertPages, ViewOptions viewOptions, CancellationToken cancellationToken, int[] pageNumbers)
    {
        var pngViewOptions = viewOptions as PngViewOptions;
        if (pngViewOptions != null)
        {
            ProcessPages(convertPages, pageNumbers, pngViewOptions, cancellationToken);
            return;
        }

        var jpgViewOptions = viewOptions as JpgViewOptions;
        if (jpgViewOptions != null)
        {
            ProcessPages(convertPages, pageNumbers, jpgViewOptions, cancellationToken);
            return;
        }

        var htmlViewOptions = viewOptions as HtmlViewOptions;
        if (htmlViewOptions != null)
        {
            // Embedded HTML takes the path that caches only the page stream and copies no separate
            // resource entries.
            if (htmlViewOptions.IsEmbedded())
            {
                ProcessSplittedPages(convertPages, pageNumbers, htmlViewOptions, cancellationToken);
                return;
            }

            ProcessPages(convertPages, pageNumbers, htmlViewOptions, cancellationToken);
            return;
        }

        var pdfViewOptions = viewOptions as PdfViewOptions;
        if (pdfViewOptions != null)
        {
            ProcessDocument(convertPages, pageNumbers, pdfViewOptions, cancellationToken);
        }
    }

    /// <summary>
    /// The PDF is cached as a single file key, so pageNumbersToProcess matters only on a miss,
    /// where it is forwarded to the wrapped runner. On a hit the whole cached file is copied to the
    /// output, whatever pages were asked for.
    /// </summary>
    private void ProcessDocument(Func<ViewOptions, CancellationToken,
             IDocumentViewer> convertPages, int[] pageNumbersToProcess, PdfViewOptions viewOptions, CancellationToken cancellationToken)
    {
        string cacheKey = CacheKeys.GetFileKey(FileType.PDF.Extension);
        Stream cachedDocumentStream;

        if (_cache.TryGetValue(cacheKey, out cachedDocumentStream))
        {
            StreamFactoryExtensions.CopyFileStream(viewOptions.GetFileStreamFactory(), cachedDocumentStream);
        }
        else
        {
            if (_cache is NullCache == false)
            {
                _logger.Trace("Document not found in cache - converting.");
            }

            // The caching factory is built from the caller's factory, the cache and the PDF
            // extension, and the copied options carry it in place of the original factory for this
            // conversion.
            var fileStreamFactory = new CachingFileStreamFactory(viewOptions.GetFileStreamFactory(), _cache, FileType.PDF.Extension);
            var docViewOptions = OptionsCopier.Copy(viewOptions, fileStreamFactory);

            _signatureProcessor.ConvertPages(convertPages, docViewOptions, cancellationToken, pageNumbersToProcess);
        }
    }

    /// <summary>
    /// A hit for external-resource HTML restores both the page and its resources: after the page is
    /// copied, every cache key matching the page's resource filter is read and copied to the
    /// resource factory under the resource parsed from that key.
    /// </summary>
    private void ProcessPages(Func<ViewOptions, CancellationToken,
             IDocumentViewer> convertPages, int[] pageNumbersToProcess, HtmlViewOptions viewOptions, CancellationToken cancellationToken)
    {
        foreach (int pageNumber in pageNumbersToProcess)
        {
            // Cancellation is checked before each page, so pages already delivered stay delivered
            // when a later page throws.
            cancellationToken.ThrowIfCancellationRequested(_logger);

            string cacheKey = CacheKeys.GetPageKey(pageNumber, FileType.HTML.Extension);
            Stream cachedPageStream;

            if (_cache.TryGetValue(cacheKey, out cachedPageStream))
            {
                StreamFactoryExtensions.CopyPageStream(viewOptions.GetPageStreamFactory(), pageNumber, cachedPageStream);

                string resourceCacheFilter = CacheKeys.GetResourceFilter(pageNumber);

                foreach (string resourceCacheKey in _cache.GetKeys(resourceCacheFilter))
                {
                    Stream cachedResourceStream;

                    // A listed resource key whose lookup fails is skipped without error.
                    if (_cache.TryGetValue(resourceCacheKey, out cachedResourceStream))
                    {
                        var resource = CacheKeys.ParseResource(resourceCacheKey, resourceCacheFilter);
                        StreamFactoryExtensions.CopyResourceStream(viewOptions.GetResourceStreamFactory(), pageNumber, resource, cachedResourceStream);
                    }
                }
            }
            else
            {
                if (_cache is NullCache == false)
                {
                    _logger.Trace($"Page {pageNumber} not found in cache - converting.");
                }

                // On a miss, both the page factory and the resource factory are wrapped with the
                // cache, so one conversion of this single page serves both outputs.
                var pageStreamFactory = new CachingPageStreamFactory(viewOptions.GetPageStreamFactory(), _cache, FileType.HTML.Extension);
                var resourceStreamFactory = new CachingResourceStreamFactory(viewOptions.GetResourceStreamFactory(), _cache);

                var pageSpecificViewOptions = OptionsCopier.Copy(viewOptions, pageStreamFactory, resourceStreamFactory);

                _signatureProcessor.ConvertPages(convertPages, pageSpecificViewOptions, cancellationToken, new[] { pageNumber });
            }
        }
    }

    private void ProcessSplittedPages(Func<ViewOptions, CancellationToken,
             IDocumentViewer> convertPages, int[] pageNumbersToProcess, HtmlViewOptions viewOptions, CancellationToken cancellationToken)
    {
        foreach (int pageNumber in pageNumbersToProcess)
        {
            cancellationToken.ThrowIfCancellationRequested(_logger);

            string cacheKey = CacheKeys.GetPageKey(pageNumber, FileType.HTML.Extension);
            Stream cachedPageStream;

            if (_cache.TryGetValue(cacheKey, out cachedPageStream))
            {
                StreamFactoryExtensions.CopyPageStream(viewOptions.GetPageStreamFactory(), pageNumber, cachedPageStream);
            }
            else
            {
                if (_cache is NullCache == false)
                {
                    _logger.Trace($"Page {pageNumber} not found in cache - converting.");
                }

                // Only the page factory is wrapped on this path; the caller's resource factory is
                // not passed through the cache.
                var pageStreamFactory = new CachingPageStreamFactory(viewOptions.GetPageStreamFactory(), _cache, FileType.HTML.Extension);
                var pageSpecificViewOptions = OptionsCopier.Copy(viewOptions, pageStreamFactory);

                _signatureProcessor.ConvertPages(convertPages, pageSpecificViewOptions, cancellationToken, new[] { pageNumber });
            }
        }
    }

    /// <summary>
    /// Unlike HTML, the image is rendered into a MemoryStream held by a SinglePageStreamFactory,
    /// stored in the cache, and only then copied to the caller. Hits and misses therefore share the
    /// final copy step.
    /// </summary>
    private void ProcessPages(Func<ViewOptions, CancellationToken,
             IDocumentViewer> convertPages, int[] pageNumbersToProcess, JpgViewOptions viewOptions, CancellationToken cancellationToken)
    {
        Stream pageStream;

        for (int i = 0; i < pageNumbersToProcess.Length; i++)
        {
            int pageNumber = pageNumbersToProcess[i];
            cancellationToken.ThrowIfCancellationRequested(_logger);

            string cacheKey = CacheKeys.GetPageKey(pageNumber, FileType.JPG.Extension);

            if (_cache.TryGetValue(cacheKey, out pageStream) == false)
            {
                if (_cache is NullCache == false)
                {
                    _logger.Trace($"Page {pageNumber} not found in cache - converting.");
                }

                pageStream = new MemoryStream();
                var pageStreamFactory = new SinglePageStreamFactory(pageStream);
                // With ExtractText on, the options copy also receives the page number; otherwise
                // the two-argument overload is used.
                var pageSpecificViewOptions = viewOptions.ExtractText
                    ? OptionsCopier.Copy(viewOptions, pageStreamFactory, pageNumber)
                    : OptionsCopier.Copy(viewOptions, pageStreamFactory);

                _signatureProcessor.ConvertPages(convertPages, pageSpecificViewOptions, cancellationToken, new[] { pageNumber });

                _cache.Set(cacheKey, pageStream);
            }

            // Runs for both hits and misses, so the caller's page factory always receives the page
            // from pageStream.
            StreamFactoryExtensions.CopyPageStream(viewOptions.GetPageStreamFactory(), pageNumber, pageStream);
        }
    }

    /// <summary>
    /// Same flow as the JPG overload, but keyed by the PNG extension.
    /// </summary>
    private void ProcessPages(Func<ViewOptions, CancellationToken,
             IDocumentViewer> convertPages, int[] pageNumbersToProcess, PngViewOptions viewOptions, CancellationToken cancellationToken)
    {
        Stream pageStream;

        for (int i = 0; i < pageNumbersToProcess.Length; i++)
        {
            int pageNumber = pageNumbersToProcess[i];
            cancellationToken.ThrowIfCancellationRequested(_logger);

            string cacheKey = CacheKeys.GetPageKey(pageNumber, FileType.PNG.Extension);

            if (_cache.TryGetValue(cacheKey, out pageStream) == false)
            {
                if (_cache is NullCache == false)
                {
                    _logger.Trace($"Page {pageNumber} not found in cache - converting.");
                }

                pageStream = new MemoryStream();
                var pageStreamFactory = new SinglePageStreamFactory(pageStream);
                var pageSpecificViewOptions = viewOptions.ExtractText
                    ? OptionsCopier.Copy(viewOptions, pageStreamFactory,   pageNumber)
                    : OptionsCopier.Copy(viewOptions, pageStreamFactory);

                _signatureProcessor.ConvertPages(convertPages, pageSpecificViewOptions, cancellationToken, new[] { pageNumber });

                _cache.Set(cacheKey, pageStream);
            }

            StreamFactoryExtensions.CopyPageStream(viewOptions.GetPageStreamFactory(), pageNumber, pageStream);
        }
    }
}
