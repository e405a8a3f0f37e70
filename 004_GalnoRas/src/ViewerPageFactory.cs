/*
 * Builds a page render job by picking a handler registry from the view options type, checking PNG,
 * then JPEG, then HTML. When the registry returns a real handler, post-processing driven by the
 * options is added by wrapping the job. Image jobs get a chain of node transformers for sizing,
 * rotation and watermark. HTML jobs get a chain of string formatters for rotation, watermark and
 * minification. If nothing applies, the job is returned unwrapped.
 */
using System.Collections.Generic;
using GalnoRas.Viewer.Fonts;
using GalnoRas.Viewer.Options;

internal sealed class ViewerPageFactory : IViewerLoader
{
    public IPageRenderJob Load(IDocumentViewer document, ViewOptions options)
    {
        PngViewOptions pngViewOptions = options as PngViewOptions;
        if (pngViewOptions != null)
        {
            return CreateJob(document, pngViewOptions);
        }
        JpgViewOptions jpgViewOptions = options as JpgViewOptions;
        if (jpgViewOptions != null)
        {
            return CreateJob(document, jpgViewOptions);
        }
        HtmlViewOptions htmlViewOptions = options as HtmlViewOptions;
        if (htmlViewOptions != null)
        {
            return CreateJob(document, htmlViewOptions);
        }
        // Any other options type, or null options, yields the shared empty job.
        return DefaultHandlers.Empty;
    }

    private IPageRenderJob CreateJob(IDocumentViewer document, HtmlViewOptions options)
    {
        IPageRenderJob job = HtmlHandlerRegistry.CreateHandler(document, options);
        // The reference comparison with the empty job skips wrapping when the registry found no
        // handler.
        if (job != DefaultHandlers.Empty)
        {
            List<IStringFormatter> formatters = CreateHtmlFormatters(options);
            if (formatters.Count > 0)
            {
                var item = new ChainedStringFormatter(formatters);
                job = new HtmlTransformer(job, item);
            }
        }
        return job;
    }

    private IPageRenderJob CreateJob(IDocumentViewer document, PngViewOptions options)
    {
        IPageRenderJob job = FileHandlerRegistry.CreateHandler(document, options);
        if (job != DefaultHandlers.Empty)
        {
            List<INodeTransformer> transformers = CreateImageTransformers(options, options.Width, options.Height);
            if (transformers.Count > 0)
            {
                var item = new ChainedFilter(transformers);
                job = new StreamTransformer(job, item);
            }
        }
        return job;
    }

    private IPageRenderJob CreateJob(IDocumentViewer document, JpgViewOptions options)
    {
        IPageRenderJob job = DocumentHandlerRegistry.GetHandler(document, options);
        if (job != DefaultHandlers.Empty)
        {
            List<INodeTransformer> transformers = CreateImageTransformers(options, options.Width, options.Height);
            if (transformers.Count > 0)
            {
                var item = new ChainedFilter(transformers);
                // JPEG output passes its quality setting to the wrapper; PNG uses a plain
                // StreamTransformer.
                job = new JpegStreamTransformer(job, item, options.Quality);
            }
        }
        return job;
    }

    private List<INodeTransformer> CreateImageTransformers(ViewOptions options, int width, int height)
    {
        var list = new List<INodeTransformer>();
        // Options must implement IMaxSizeOptions, since its MaxWidth and MaxHeight are read with
        // no null check.
        var imaxSizeOptions = options as IMaxSizeOptions;
        // Resizing is added when any of the four limits is positive. For example, width 800 with
        // the other three at 0 still adds a MarginAdjuster.
        if (width > 0 || height > 0 || imaxSizeOptions.MaxWidth > 0 || imaxSizeOptions.MaxHeight > 0)
        {
            list.Add(new MarginAdjuster(width, height, imaxSizeOptions.MaxWidth, imaxSizeOptions.MaxHeight));
        }
        // Transformers are added as size, then rotation, then watermark, and the chain receives
        // them in that order.
        if (options.PageRotations.Count > 0)
        {
            list.Add(new RotationMapper(options.PageRotations));
        }
        if (options.Watermark != null)
        {
            var fontSourceList = HandlerHub.FontSourceRegistry.FontSources;
            list.Add(new WatermarkContext(options.Watermark, fontSourceList));
        }
        return list;
    }

    private List<IStringFormatter> CreateHtmlFormatters(HtmlViewOptions options)
    {
        var list = new List<IStringFormatter>();
        if (options.PageRotations.Count > 0)
        {
            list.Add(new RotationInjector(options.PageRotations));
        }
        if (options.Watermark != null)
        {
            // The HTML watermark renderer also receives the page rotations.
            list.Add(new WatermarkHtmlRenderer(options.Watermark, options.PageRotations));
        }
        // Minification is added last, after the rotation and watermark formatters.
        if (options.Minify)
        {
            list.Add(new HtmlMinifier());
        }
        return list;
    }
}
