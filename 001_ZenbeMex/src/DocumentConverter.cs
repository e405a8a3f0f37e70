/*
 * Turns an input document stream into fixed-page output: merged page documents, fixed HTML, SVG,
 * XPS or OpenXPS, PCL, PostScript, EMF and raster images. Most entry points follow one path:
 * create a ResultSet from the shared service provider, let Initialize settle the render options,
 * turn them into a page range with GetPageRange, load pages with LoadInput, and pass them to an
 * internal writer. That writer maps each page to a LayoutItem2 through a delegate cached in
 * DelegateCache. Writers, painters and settings all share the static layout context, and
 * exceptions outside IsUnexpected's four types are rewrapped as FileLoadException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Saving;

/// <summary> 
/// Implementation of plugin rendering document to PDF, images or fixed page formats.
/// </summary>
internal sealed partial class DocumentConverter : IDocumentMergerPlugin, IDocumentConverterPlugin
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly IFontMetricsSource s_fontMetricsSource;
    /// <summary>
    /// Layout context handed to every ShapeProperties, Painter, writer settings and option object
    /// built below; being static, the one instance is shared by all conversions.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly ILayoutContext s_layoutContext;
    /// <summary>
    /// Provider from which every ResultSet in this class is created, through GetServiceProvider.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly System.IServiceProvider s_serviceProvider;

    /// <summary>
    /// Returns the static context reference itself, so anything done to it through this result
    /// affects every later conversion.
    /// </summary>
    public static ILayoutContext GetSharedResources()
    {
        return s_layoutContext;
    }

    internal static System.IServiceProvider GetServiceProvider()
    {
        return s_serviceProvider;
    }

    /// <summary>
    /// Loads the requested page range and writes it as fixed HTML through WritePagesToStream. The
    /// ResultSet lives only for the using block, so all loading and writing must finish inside it.
    /// </summary>
    public Stream MergeToStream(Stream inputStream, RenderOptions options)
    {
        try
        {
            using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
            {
                // options is passed by ref, so Initialize may put a different instance there;
                // GetPageRange and the GetLoadImages call below read whatever it leaves.
                Initialize(services, ref options, null);
                // Item1 is the first page and Item2 the last, either of which may be null for an
                // open end; see GetPageRange.
                EndpointPair<int?, int?> range = GetPageRange(options);
                IReadOnlyCollection<EntryInput> pages = LoadInput(inputStream, services, range.Item1, range.Item2, options.GetLoadImages());

                var outputStream = new MemoryStream();
                // When no page loads, an empty zero-length stream comes back rather than null or
                // an HTML shell, so callers can test Length.
                if (pages.Count == 0)
                    return outputStream;

                WritePagesToStream(pages, outputStream);
                // The writer leaves the position at the end; rewinding lets the caller read from
                // the first byte.
                outputStream.Seek(0, SeekOrigin.Begin);
                return outputStream;
            }
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            // Only exceptions whose exact type is not one of the four in IsUnexpected land here;
            // those four pass through unchanged, everything else reaches the caller as
            // FileLoadException with a string-table message and the original as inner exception.
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Same load flow as MergeToStream, but the pages go through WritePagesAsPdf with the flag
    /// false, which builds an XpsPageWriter package with OpenXps off.
    /// </summary>
    public Stream MergeToStreamRaw(Stream inputStream, RenderOptions options)
    {
        try
        {
            using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
            {
                Initialize(services, ref options, null);
                EndpointPair<int?, int?> range = GetPageRange(options);
                IReadOnlyCollection<EntryInput> pages = LoadInput(inputStream, services, range.Item1, range.Item2, options.GetLoadImages());

                var outputStream = new MemoryStream();
                if (pages.Count == 0)
                    return outputStream;

                WritePagesAsPdf(pages, outputStream, false);
                outputStream.Seek(0, SeekOrigin.Begin);
                return outputStream;
            }
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Renders each loaded page to its own image stream; the format comes from
    /// options.GetImageFormat because null is passed as the explicit format. No pages gives the
    /// shared empty array.
    /// </summary>
    public IReadOnlyList<Stream> ConvertToStreams(Stream inputStream, RenderOptions options)
    {
        try
        {
            using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
            {
                Initialize(services, ref options, null);
                EndpointPair<int?, int?> range = GetPageRange(options);
                IReadOnlyCollection<EntryInput> pages = LoadInput(inputStream, services, range.Item1, range.Item2, options.GetLoadImages());

                if (pages.Count == 0)
                    return Array.Empty<Stream>();

                return RenderPagesToFormat(pages, options, null);
            }
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Writes the loaded pages through WriteImagePages, a PageDocumentWriter whose SetOpacity
    /// receives options.GetQuality.
    /// </summary>
    public Stream RenderToTiffStream(Stream inputStream, RenderOptions options)
    {
        try
        {
            using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
            {
                Initialize(services, ref options, null);
                EndpointPair<int?, int?> range = GetPageRange(options);
                IReadOnlyCollection<EntryInput> pages = LoadInput(inputStream, services, range.Item1, range.Item2, options.GetLoadImages());

                var outputStream = new MemoryStream();
                if (pages.Count == 0)
                    return outputStream;

                WriteImagePages(pages, outputStream, options);
                outputStream.Seek(0, SeekOrigin.Begin);
                return outputStream;
            }
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Wraps a single raster image as a one-page document. No page range is read; the whole input
    /// is treated as one picture whose pixel size sets the page size in points.
    /// </summary>
    public Stream RenderToBitmapStream(Stream inputStream, RenderOptions options)
    {
        try
        {
            using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
            {
                Initialize(services, ref options, null);
                var outputStream = new MemoryStream();
                var properties = new ShapeProperties(s_layoutContext);
                properties.SetOpacity(100);

                using (var imageData = new MemoryStream())
                {
                    // The bytes are copied so they can be decoded by Bitmap2 and still be embedded
                    // later through ToArray. Seeking inputStream needs a seekable stream and
                    // leaves it at position zero.
                    inputStream.CopyTo(imageData);
                    inputStream.Seek(0, SeekOrigin.Begin);
                    // Rewind the copy so Bitmap2 reads it from its first byte.
                    imageData.Seek(0, SeekOrigin.Begin);

                    var writer = new PageDocumentWriter(outputStream, properties);
                    LayoutItem2 page;
                    // The decoded bitmap is needed only for its dimensions and is disposed before
                    // the page content is built.
                    using (var bitmap = new Bitmap2(imageData))
                    {
                        // The resolution is derived from the pixel dimensions alone, then both
                        // sides are converted to points at that resolution so the page matches the
                        // image.
                        uint resolution = ImageMetrics.GetResolution(new Size(bitmap.GetWidth(), bitmap.GetHeight()));
                        page = new LayoutItem2(
                            System.Convert.ToInt32(UnitConverter4.PixelsToPoints(bitmap.GetWidth(), resolution)),
                            System.Convert.ToInt32(UnitConverter4.PixelsToPoints(bitmap.GetHeight(), resolution)));
                    }

                    var group = new GroupShape4(null);
                    page.AppendChild(group);
                    // The image node fills the page from the origin at the page's integer point
                    // size and carries the raw copied bytes, not the decoded bitmap.
                    var image = new ImageNode2(new PointF(0f, 0f), new SizeF(page.GetWidth(), page.GetHeight()), imageData.ToArray());
                    group.AppendChild(image);

                    // WritePage must come before Finish, and the stream is rewound only after
                    // Finish has written everything.
                    writer.WritePage(page);
                    writer.Finish();
                    outputStream.Seek(0, SeekOrigin.Begin);
                    // Returning inside the using is fine: ToArray already copied the bytes, so
                    // disposing imageData does not touch the output.
                    return outputStream;
                }
            }
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Builds a document from selected regions of pages, one output page per request. Unlike most
    /// entry points it returns null, not an empty stream, for bad input, and it creates no
    /// ResultSet here because LoadPageRegions makes its own.
    /// </summary>
    public Stream ExtractPagesToStream(Stream inputStream, IReadOnlyCollection<PageRegionRequest> regions)
    {
        try
        {
            // Reading Length throws on streams that do not support it; an empty source or request
            // list returns before any loading.
            if (inputStream == null || inputStream.Length == 0 || regions == null || regions.Count == 0)
                return null;

            var outputStream = new MemoryStream();
            var properties = new ShapeProperties(s_layoutContext);
            properties.SetOpacity(100);
            var writer = new PageDocumentWriter(outputStream, properties);

            // Pages arrive in the order LoadPageRegions sorts the requests into, not the order the
            // caller passed.
            IReadOnlyList<LayoutItem2> pages = LoadPageRegions(inputStream, regions);
            for (int pageIndex = 0; pageIndex < pages.Count; pageIndex++)
                writer.WritePage(pages[pageIndex]);

            writer.Finish();
            outputStream.Seek(0, SeekOrigin.Begin);
            return outputStream;
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Same load flow, with the pages written by WriteDocumentPages through a PclWriter.
    /// </summary>
    public Stream ConvertToDocumentStream(Stream inputStream, RenderOptions options)
    {
        try
        {
            using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
            {
                Initialize(services, ref options, null);
                EndpointPair<int?, int?> range = GetPageRange(options);
                IReadOnlyCollection<EntryInput> pages = LoadInput(inputStream, services, range.Item1, range.Item2, options.GetLoadImages());

                var outputStream = new MemoryStream();
                if (pages.Count == 0)
                    return outputStream;

                WriteDocumentPages(pages, outputStream);
                outputStream.Seek(0, SeekOrigin.Begin);
                return outputStream;
            }
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Returns one PostScript stream per loaded page through RenderPagesToMetafiles, each already
    /// rewound.
    /// </summary>
    public IReadOnlyList<Stream> RenderToStreamList(Stream inputStream, RenderOptions options)
    {
        try
        {
            using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
            {
                Initialize(services, ref options, null);
                EndpointPair<int?, int?> range = GetPageRange(options);
                IReadOnlyCollection<EntryInput> pages = LoadInput(inputStream, services, range.Item1, range.Item2, options.GetLoadImages());

                if (pages.Count == 0)
                    return Array.Empty<Stream>();

                return RenderPagesToMetafiles(pages, options);
            }
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Returns one stream per loaded page built by EmfPageWriter through RenderPagesToPdfStreams,
    /// each already rewound.
    /// </summary>
    public IReadOnlyList<Stream> RenderToBitmapList(Stream inputStream, RenderOptions options)
    {
        try
        {
            using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
            {
                Initialize(services, ref options, null);
                EndpointPair<int?, int?> range = GetPageRange(options);
                IReadOnlyCollection<EntryInput> pages = LoadInput(inputStream, services, range.Item1, range.Item2, options.GetLoadImages());

                if (pages.Count == 0)
                    return Array.Empty<Stream>();

                return RenderPagesToPdfStreams(pages, options);
            }
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Concatenates the pages of two documents, first then second, into one page document; each
    /// stream is loaded with its own options and its own ResultSet inside LoadLayouts.
    /// </summary>
    public Stream MergeTwoStreams(Stream firstStream, Stream secondStream, RenderOptions firstOptions, RenderOptions secondOptions)
    {
        try
        {
            // Options go by ref so that the quality read below comes from whatever Initialize left
            // for each document.
            ReadOnlyBuffer<LayoutItem2> firstPages = LoadLayouts(firstStream, ref firstOptions, null);
            ReadOnlyBuffer<LayoutItem2> secondPages = LoadLayouts(secondStream, ref secondOptions, null);
            // Both empty gives a fresh empty stream; if only one is empty the other's pages are
            // still written.
            if (firstPages.GetLength() == 0 && secondPages.GetLength() == 0)
                return new MemoryStream();

            var outputStream = new MemoryStream();
            var properties = new ShapeProperties(s_layoutContext);
            // The higher quality wins, e.g. 80 and 95 give 95, so neither document is written
            // below its own setting.
            properties.SetOpacity(Math.Max(firstOptions.GetQuality(), secondOptions.GetQuality()));
            var writer = new PageDocumentWriter(outputStream, properties);

            for (int pageIndex = 0; pageIndex < firstPages.GetLength(); pageIndex++)
                writer.WritePage(firstPages[pageIndex]);

            for (int pageIndex = 0; pageIndex < secondPages.GetLength(); pageIndex++)
                writer.WritePage(secondPages[pageIndex]);

            writer.Finish();
            outputStream.Seek(0, SeekOrigin.Begin);
            return outputStream;
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Merges any number of documents in list order, pairing each stream with the options at the
    /// same index, into one page document.
    /// </summary>
    public Stream MergeStreamList(IReadOnlyList<Stream> inputStreams, IReadOnlyList<RenderOptions> optionsList)
    {
        try
        {
            // A null or empty stream list returns null rather than an empty stream.
            if (inputStreams == null || inputStreams.Count == 0)
                return null;

            var specifiedOptions = new List<RenderOptions>(inputStreams.Count);
            int optionsCount = optionsList != null ? optionsList.Count : 0;

            // Options are copied by position and a shorter list is padded with nulls below, so
            // stream i always finds specifiedOptions[i]. A longer options list is copied in full;
            // its extra entries are never used for loading but still enter the quality maximum.
            for (int docIndex = 0; docIndex < optionsCount; docIndex++)
                specifiedOptions.Add(optionsList[docIndex]);

            for (int docIndex = optionsCount; docIndex < inputStreams.Count; docIndex++)
                specifiedOptions.Add(null);

            int quality;
            // With no options the quality is 100. Otherwise only entries the cached filter accepts
            // count, their byte qualities are reduced with Max, and DefaultIfEmpty makes 100 the
            // result when none pass instead of Max throwing on an empty sequence. Example:
            // accepted qualities 60 and 85 give 85. The delegates are created on first use, stored
            // in DelegateCache and reused afterwards.
            if (optionsCount <= 0)
                quality = 100;
            else
                quality = optionsList
                    .Where(DelegateCache.OptionsFilter ?? (DelegateCache.OptionsFilter = DelegateCache.Instance.IsSpecified))
                    .Select(DelegateCache.OptionsSelector ?? (DelegateCache.OptionsSelector = DelegateCache.Instance.SelectQuality))
                    .DefaultIfEmpty((byte)100)
                    .Max();

            var outputStream = new MemoryStream();
            var properties = new ShapeProperties(s_layoutContext);
            properties.SetOpacity(quality);
            var writer = new PageDocumentWriter(outputStream, properties);

            for (int docIndex = 0; docIndex < inputStreams.Count; docIndex++)
            {
                // A local copy goes in by ref, so whatever Initialize leaves in it is not written
                // back into specifiedOptions.
                RenderOptions pageOptions = specifiedOptions[docIndex];
                // Each document is loaded and written before the next is read, so this method
                // holds only one source's pages at a time.
                ReadOnlyBuffer<LayoutItem2> pages = LoadLayouts(inputStreams[docIndex], ref pageOptions, null);
                for (int pageIndex = 0; pageIndex < pages.GetLength(); pageIndex++)
                    writer.WritePage(pages[pageIndex]);
            }

            writer.Finish();
            outputStream.Seek(0, SeekOrigin.Begin);
            return outputStream;
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Writes the merged pages straight into the caller's stream at its current position instead of
    /// returning a new one. A null output, null inputs or an empty input array do nothing.
    /// </summary>
    public void Merge(Stream outputStream, Stream[] inputStreams, LoadOptions[] loadOptions)
    {
        try
        {
            if (outputStream == null || inputStreams == null || inputStreams.Length == 0)
                return;

            // A null options array is treated as empty, so every stream loads with null
            // LoadOptions.
            if (loadOptions == null)
                loadOptions = Array.Empty<LoadOptions>();

            // Remembered so the stream can be moved back to where writing began, not to zero,
            // letting the caller read exactly the merged part.
            var outPos = outputStream.Position;
            var properties = new ShapeProperties(s_layoutContext);
            properties.SetOpacity(100);
            var writer = new PageDocumentWriter(outputStream, properties);
            for (int streamIndex = 0; streamIndex < inputStreams.Length; streamIndex++)
            {
                var inputStream = inputStreams[streamIndex];
                // Streams past the end of loadOptions get null; render options always start as
                // null and go through Initialize by ref inside LoadLayouts.
                var loadOption = loadOptions.Length > streamIndex ? loadOptions[streamIndex] : null;
                RenderOptions pageOptions = null;
                ReadOnlyBuffer<LayoutItem2> source = LoadLayouts(inputStream, ref pageOptions, loadOption);

                for (int pageIndex = 0; pageIndex < source.GetLength(); pageIndex++)
                    writer.WritePage(source[pageIndex]);
            }

            writer.Finish();
            outputStream.Seek(outPos, SeekOrigin.Begin);
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Saves the document to the particular format according to the specified options.
    /// </summary>
    /// <param name="inputStream">Stream containing document data. Source document.</param>
    /// <param name="loadOptions">Options that specify additional options for loading (like loading encrypted documents).</param>
    /// <param name="outputStream">Output stream. Should be writable.</param>
    /// <param name="saveOptions">Save options describing the output format.</param>
    public void Convert(Stream inputStream, LoadOptions loadOptions, Stream outputStream, SaveOptions saveOptions)
    {
        // A missing saveOptions is thrown before the try and so is not rewrapped; missing streams
        // are ignored without any error.
        if (saveOptions == null)
            throw new ArgumentNullException(StringTable.GetString(1246908665));

        if ((outputStream == null) || (inputStream == null))
            return;

        // Mapped outside the try, so an unsupported SaveFormat reaches the caller as
        // ConvertFormat's ArgumentException, not as FileLoadException.
        BlockKind3 sf = ConvertFormat(saveOptions.SaveFormat);
        try
        {
            // Fixed render settings for this path: quality 100, high-quality drawing and the cache
            // off; the SaveOptions supply only the format and the page set.
            var ro = new RenderOptions();
            ro.SetQuality(100);
            ro.SetHighQuality(true);
            ro.SetCacheEnabled(false);

            using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
            {
                Initialize(services, ref ro, loadOptions);
                // A PageSet is taken only from FixedPageSaveOptions; for any other save options it
                // stays null.
                PageSet savePageSet = (saveOptions as FixedPageSaveOptions)?.PageSet;
                // Formats written as one file per page are narrowed to a single page: the first
                // page of the requested set, or 0 when no set was given or it is empty. Only the
                // first rendered stream is copied below, so one page is all these cases use.
                if (sf == BlockKind3.Jpeg || sf == BlockKind3.Png || sf == BlockKind3.Bmp || sf == BlockKind3.Gif || sf == BlockKind3.Eps || sf == BlockKind3.Emf || sf == BlockKind3.WebP)
                    savePageSet = new PageSet((savePageSet != null) ? savePageSet.FirstOrDefault() : 0);

                // Only PdfLoadOptions reach LoadInput here; other load option kinds were used by
                // Initialize alone.
                IReadOnlyList<EntryInput> source = LoadInput(inputStream, services, savePageSet, loadOptions as PdfLoadOptions);

                // Start position of the caller's stream, restored after writing so the output can
                // be read from where it begins.
                var outPos = outputStream.Position;

                switch (sf)
                {
                    case BlockKind3.Jpeg:
                    case BlockKind3.Png:
                    case BlockKind3.Bmp:
                    case BlockKind3.Gif:
                    case BlockKind3.WebP:
                        // One image per loaded page comes back; with the set narrowed to one page,
                        // the first stream is the whole result, and nothing is written when no
                        // page loaded.
                        var output = RenderPagesToFormat(source, ro, sf);
                        if (output.Count > 0)
                            output[0].CopyTo(outputStream);
                        break;

                    case BlockKind3.HtmlFixed:
                        WritePagesToStream(source, outputStream);
                        break;

                    // Pdf goes through WriteImagePages, the PageDocumentWriter path also used by
                    // RenderToTiffStream.
                    case BlockKind3.Pdf:
                        WriteImagePages(source, outputStream, ro);
                        break;

                    case BlockKind3.Svg:
                        WritePagesAsSvg(source, outputStream, ro);
                        break;

                    // WriteTiffPages writes every page in the set as frames of one TIFF file.
                    case BlockKind3.Tiff:
                        WriteTiffPages(source, outputStream, ro);
                        break;

                    // Xps and OpenXps share one writer; the flag switches OpenXps on in its
                    // settings.
                    case BlockKind3.Xps:
                        WritePagesAsPdf(source, outputStream, false);
                        break;

                    case BlockKind3.OpenXps:
                        WritePagesAsPdf(source, outputStream, true);
                        break;

                    case BlockKind3.Pcl:
                        WriteDocumentPages(source, outputStream);
                        break;

                    // Eps uses the per-page PostScript writer and Emf the per-page EmfPageWriter;
                    // only the first page's stream is copied.
                    case BlockKind3.Eps:
                        var ps = RenderPagesToMetafiles(source, ro);
                        if (ps.Count > 0)
                            ps[0].CopyTo(outputStream);
                        break;

                    case BlockKind3.Emf:
                        var emf = RenderPagesToPdfStreams(source, ro);
                        if (emf.Count > 0)
                            emf[0].CopyTo(outputStream);
                        break;

                    default:
                        throw new ArgumentException(StringTable.GetString(1246908662));
                }

                // Reached only when the switch finished; after an exception the position is left
                // wherever writing stopped.
                outputStream.Seek(outPos, SeekOrigin.Begin);
            }
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Converts document to series of images.
    /// </summary>
    /// <param name="inputStream">Original document stream.</param>
    /// <param name="loadOptions">Options that specify additional options for loading (like loading encrypted documents).</param>
    /// <param name="saveOptions">Save image options, where <see cref="FixedPageSaveOptions.PageSet" /> could be specified for pages to be converted.</param>
    /// <returns>Series of images.</returns>
    public Stream[] ConvertToImages(Stream inputStream, LoadOptions loadOptions, SaveOptions saveOptions)
    {
        // saveOptions is required, while a null input returns an empty array instead of throwing.
        if (saveOptions == null)
            throw new ArgumentNullException(StringTable.GetString(1246908608));

        if (inputStream == null)
            return Array.Empty<Stream>();

        BlockKind3 sf = ConvertFormat(saveOptions.SaveFormat);
        // Only per-page formats are accepted, so Pdf, Xps, OpenXps, HtmlFixed and Pcl are rejected
        // here; the check sits before the try, so the ArgumentException is not rewrapped.
        if (sf != BlockKind3.Jpeg
            && sf != BlockKind3.Png
            && sf != BlockKind3.Bmp
            && sf != BlockKind3.Gif
            && sf != BlockKind3.Tiff
            && sf != BlockKind3.Svg
            && sf != BlockKind3.Eps
            && sf != BlockKind3.Emf
            && sf != BlockKind3.WebP)
            throw new ArgumentException(StringTable.GetString(1246908662));

        try
        {
            var ro = new RenderOptions();
            ro.SetQuality(100);
            ro.SetHighQuality(true);
            ro.SetCacheEnabled(false);

            using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
            {
                Initialize(services, ref ro, loadOptions);
                // Without FixedPageSaveOptions, or with a null PageSet, every page is converted.
                PageSet savePageSet = (saveOptions as FixedPageSaveOptions)?.PageSet ?? PageSet.All;
                IReadOnlyList<EntryInput> source = LoadInput(inputStream, services, savePageSet, loadOptions as PdfLoadOptions);

                // Eps and Emf return at once with one stream per page.
                switch (sf)
                {
                    case BlockKind3.Eps:
                        return RenderPagesToMetafiles(source, ro).ToArray();

                    case BlockKind3.Emf:
                        return RenderPagesToPdfStreams(source, ro).ToArray();
                }

                // Svg writes each page as its own one-page document, so the array holds one stream
                // per page in load order.
                if (sf == BlockKind3.Svg)
                {
                    var result = new MemoryStream[source.Count];
                    int pageIndex = 0;
                    foreach (var page in source)
                    {
                        var outputStream = new MemoryStream();
                        WritePagesAsSvg(new[] { page }, outputStream, ro);

                        result[pageIndex++] = outputStream;
                        // The array slot and outputStream are the same object, so rewinding after
                        // storing it still rewinds the returned stream.
                        outputStream.Seek(0, SeekOrigin.Begin);
                    }

                    return result;
                }
                else
                {
                    // Raster formats, Tiff included, give one single-frame file per page through
                    // RenderPagesToFormat.
                    return RenderPagesToFormat(source, ro, sf).ToArray();
                }
            }
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Writes all loaded pages into one stream through WritePagesAsSvg, the writer used for the Svg
    /// format, with its resolution taken from options.
    /// </summary>
    public Stream ConvertWithOptions(Stream inputStream, RenderOptions options)
    {
        try
        {
            using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
            {
                Initialize(services, ref options, null);
                EndpointPair<int?, int?> range = GetPageRange(options);
                IReadOnlyCollection<EntryInput> pages = LoadInput(inputStream, services, range.Item1, range.Item2, options.GetLoadImages());

                var outputStream = new MemoryStream();
                if (pages.Count == 0)
                    return outputStream;

                WritePagesAsSvg(pages, outputStream, options);
                outputStream.Seek(0, SeekOrigin.Begin);
                return outputStream;
            }
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Returns zero-based positions within the loaded list of pages whose HasContent is true,
    /// loading pages with images turned off. Positions are not the page numbers from the range:
    /// with a start page of 5, the first loaded page is reported as 0.
    /// </summary>
    public IReadOnlyList<int> FindPagesWithContent(Stream inputStream, RenderOptions options)
    {
        try
        {
            using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
            {
                Initialize(services, ref options, null);
                EndpointPair<int?, int?> range = GetPageRange(options);
                List<EntryInput> pages = LoadInput(inputStream, services, range.Item1, range.Item2, false).ToList();

                var pageNumbers = new List<int>(pages.Count);
                for (int pageIndex = 0; pageIndex < pages.Count; pageIndex++)
                {
                    if (pages[pageIndex].HasContent())
                        pageNumbers.Add(pageIndex);
                }
                return pageNumbers;
            }
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Writes the pages as one fixed-HTML document. All layouts are built by the selector before
    /// BeginDocument; then BeginDocument, the pages in order and EndDocument must run in that
    /// sequence.
    /// </summary>
    internal void WritePagesToStream(IReadOnlyCollection<EntryInput> pages, Stream os)
    {
        try
        {
            HtmlFixedOptions options = CreateFixedHtmlOptions(s_layoutContext);
            var imageWriter = new HtmlFixedWriter(os, options);
            LayoutItem2[] pg = pages.Select(DelegateCache.WriteSourceSelector ?? (DelegateCache.WriteSourceSelector = DelegateCache.Instance.ToWriteSource)).ToArray();

            imageWriter.BeginDocument();
            foreach (LayoutItem2 info in pg)
                imageWriter.WritePage(info);

            imageWriter.EndDocument();
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Writes all pages as one UTF-8 text document through TextStreamSource; this is the writer the
    /// Svg format uses.
    /// </summary>
    internal void WritePagesAsSvg(IReadOnlyCollection<EntryInput> pages, Stream os, RenderOptions ro)
    {
        try
        {
            LayoutItem2[] pg = pages.Select(DelegateCache.ShapeSelector ?? (DelegateCache.ShapeSelector = DelegateCache.Instance.ToShape)).ToArray();
            var settings = new FixedPageSettings(s_layoutContext);
            settings.SetExportEmbeddedFonts(true);
            settings.SetExportEmbeddedCss(true);
            settings.SetExportMode(ExportMode2.Embedded);
            // The resolution setting takes the quality value, so Convert's quality of 100 becomes
            // the resolution here.
            settings.SetResolution(ro.GetQuality());
            // Fonts and CSS are embedded but images are not, and the output is written without
            // pretty formatting.
            settings.SetExportEmbeddedImages(false);
            settings.SetPrettyFormat(false);

            var imageWriter = new TextStreamSource(os, settings, null, Encoding.UTF8);
            imageWriter.BeginDocument();
            foreach (LayoutItem2 info in pg)
                imageWriter.WritePage(info);

            imageWriter.EndDocument();
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Builds a package through XpsPageWriter and saves it to os only at the end, so nothing
    /// reaches os until every page is written and Finish has run.
    /// </summary>
    internal void WritePagesAsPdf(IReadOnlyCollection<EntryInput> pages, Stream os, bool openXps)
    {
        try
        {
            LayoutItem2[] pg = pages.Select(DelegateCache.ShapeBoolSelector ?? (DelegateCache.ShapeBoolSelector = DelegateCache.Instance.ToShapeWithFlag)).ToArray();
            // A fresh LayoutContext3 for each call, separate from the shared static context given
            // to the settings.
            var context = new LayoutContext3();
            var settings = new XpsSaveSettings(s_layoutContext);
            settings.SetOpenXps(openXps);

            var imageWriter = new XpsPageWriter(context, settings);
            foreach (LayoutItem2 info in pg)
                imageWriter.WritePage(info);

            imageWriter.Finish();
            imageWriter.GetPackage().Save(os);
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Writes the pages through PclWriter, with a ReportSink over the shared context; Finish must
    /// follow the last page.
    /// </summary>
    internal void WriteDocumentPages(IReadOnlyCollection<EntryInput> pages, Stream os)
    {
        try
        {
            LayoutItem2[] pg = pages.Select(DelegateCache.ImageSelector ?? (DelegateCache.ImageSelector = DelegateCache.Instance.ToImage)).ToArray();
            var imageWriter = new PclWriter(os, new ReportSink(s_layoutContext));
            foreach (LayoutItem2 info in pg)
                imageWriter.WritePage(info);

            imageWriter.Finish();
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Writes the pages to a PageDocumentWriter, the writer also used for merging, with ro's
    /// quality passed to SetOpacity.
    /// </summary>
    internal void WriteImagePages(IReadOnlyCollection<EntryInput> pages, Stream os, RenderOptions ro)
    {
        try
        {
            LayoutItem2[] pg = pages.Select(DelegateCache.RenderSelector ?? (DelegateCache.RenderSelector = DelegateCache.Instance.ToRender)).ToArray();
            var properties = new ShapeProperties(s_layoutContext);
            properties.SetOpacity(ro.GetQuality());

            var imageWriter = new PageDocumentWriter(os, properties);
            foreach (LayoutItem2 info in pg)
                imageWriter.WritePage(info);

            imageWriter.Finish();
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Produces one PostScript stream per page, each sized to its page and given ro's quality; each
    /// writer is finished before its stream is rewound and added.
    /// </summary>
    internal IReadOnlyList<Stream> RenderPagesToMetafiles(IReadOnlyCollection<EntryInput> pages, RenderOptions ro)
    {
        try
        {
            LayoutItem2[] pg = pages.Select(DelegateCache.PageImageSelector ?? (DelegateCache.PageImageSelector = DelegateCache.Instance.ToPageImage)).ToArray();
            var result = new List<Stream>(pg.Length);
            foreach (LayoutItem2 page in pg)
            {
                var stream = new MemoryStream();
                SizeF size = page.GetSize();
                var psSettings = new PostScriptSettings(s_layoutContext);
                psSettings.SetQuality(ro.GetQuality());

                var psWriter = new PostScriptPageWriter(stream, size, psSettings);
                psWriter.WritePage(page);
                psWriter.Finish();

                stream.Seek(0, SeekOrigin.Begin);
                result.Add(stream);
            }

            return result;
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Produces one stream per page through EmfPageWriter, sized to the page, running Begin,
    /// WritePage and End in that order for each.
    /// </summary>
    internal IReadOnlyList<Stream> RenderPagesToPdfStreams(IReadOnlyCollection<EntryInput> pages, RenderOptions ro)
    {
        try
        {
            LayoutItem2[] pg = pages.Select(DelegateCache.PageStreamSelector ?? (DelegateCache.PageStreamSelector = DelegateCache.Instance.ToPageStream)).ToArray();
            var result = new List<Stream>(pg.Length);
            foreach (LayoutItem2 page in pg)
            {
                var stream = new MemoryStream();
                var emfWriter = new EmfPageWriter(stream, page.GetSize(), 96f);
                emfWriter.Begin();
                emfWriter.WritePage(page);
                emfWriter.End();

                stream.Seek(0, SeekOrigin.Begin);
                result.Add(stream);
            }

            return result;
        }
        catch (Exception ex) when (IsUnexpected(ex))
        {
            throw new FileLoadException(StringTable.GetString(1246908756), ex);
        }
    }

    /// <summary>
    /// Rasterizes each page to a Bitmap2 and encodes it, returning one rewound stream per page. An
    /// explicit imageFormat wins; when it is null the format comes from ro. There is no try block
    /// here, so exceptions reach callers as thrown unless they wrap them.
    /// </summary>
    internal IReadOnlyList<Stream> RenderPagesToFormat(IReadOnlyCollection<EntryInput> pages, RenderOptions ro, BlockKind3? imageFormat)
    {
        LayoutItem2[] pg = pages.Select(DelegateCache.ShapeSourceSelector ?? (DelegateCache.ShapeSourceSelector = DelegateCache.Instance.ToShapeSource)).ToArray();
        // One painter serves every page.
        var painter = new Painter(s_layoutContext);
        var results = new List<Stream>();

        BlockKind3 format = imageFormat ?? ConvertFormat(ro.GetImageFormat());
        foreach (LayoutItem2 info in pg)
        {
            var output = new MemoryStream();
            // The bitmap is disposed after encoding, while the stream it was encoded into is kept
            // and returned.
            using (Bitmap2 bitmap = RenderPageToBitmap(info, painter, ro))
            {
                // Jpeg takes ro's quality as its encoder level, Tiff gets LZW, no predictor and
                // 32-bit ARGB, and Png, Bmp and any other kind go to the generic Save with the
                // kind itself.
                switch (format)
                {
                    case BlockKind3.Jpeg:
                        bitmap.Save(output, (int)ro.GetQuality());
                        break;

                    case BlockKind3.WebP:
                        bitmap.SaveWebP(output);
                        break;

                    case BlockKind3.Gif:
                        bitmap.SaveGif(output);
                        break;

                    case BlockKind3.Tiff:
                        bitmap.Save(output, TiffCompressionKind.Lzw, TiffPredictorKind.None, 128, PixelFormat.Format32bppArgb);
                        break;

                    default:
                        bitmap.Save(output, format);
                        break;
                }

                output.Seek(0, SeekOrigin.Begin);
                results.Add(output);
            }
        }
        return results;
    }

    /// <summary>
    /// Writes all pages as one TIFF. Zero pages writes nothing, one page reuses
    /// RenderPagesToFormat's single-frame encoding, and more pages go through TiffSaver, which
    /// opens the file with the first frame and appends the rest.
    /// </summary>
    internal void WriteTiffPages(IReadOnlyCollection<EntryInput> pages, Stream os, RenderOptions ro)
    {
        if (pages.Count == 0)
            return;

        if (pages.Count == 1)
        {
            // With FirstOrDefault and ?. no copy happens when no stream came back.
            RenderPagesToFormat(pages, ro, BlockKind3.Tiff).FirstOrDefault()?.CopyTo(os);
            return;
        }

        LayoutItem2[] pg = pages.Select(DelegateCache.ShapeListSelector ?? (DelegateCache.ShapeListSelector = DelegateCache.Instance.ToShapeList)).ToArray();
        var painter = new Painter(s_layoutContext);
        using (var saver = new TiffSaver())
        using (Bitmap2 firstFrame = RenderPageToBitmap(pg[0], painter, ro))
        {
            // The first frame opens the file with the same encoding settings used for a
            // single-page TIFF.
            saver.Save(os, TiffCompressionKind.Lzw, TiffPredictorKind.None, 128, PixelFormat.Format32bppArgb, firstFrame, true);
            for (int pageIndex = 1; pageIndex < pg.Length; pageIndex++)
            {
                // Each later frame is rendered, appended and disposed before the next, so besides
                // the first frame only one extra bitmap is alive at a time.
                using (Bitmap2 frame = RenderPageToBitmap(pg[pageIndex], painter, ro))
                    saver.AppendFrame(frame);
            }

            // Finish must run after the last frame and before the saver is disposed.
            saver.Finish();
        }
    }

    /// <summary>
    /// Renders a rectangle of one page to a transparent PNG at the given resolution. The layout is
    /// created unrotated and limited to the region, and each pixel side is clamped to at least 1 so
    /// a zero-size region still yields a valid bitmap.
    /// </summary>
    internal MemoryStream RenderPageRegion(EntryInput page, RectangleF region, int resolution)
    {
        var painter = new Painter(s_layoutContext);
        var output = new MemoryStream();
        LayoutItem2 layout = page.CreateLayout(0, region, false);
        int width = Math.Max(UnitConverter4.PointsToPixels(region.Width, resolution), 1);
        int height = Math.Max(UnitConverter4.PointsToPixels(region.Height, resolution), 1);
        // Content is scaled by resolution/96, e.g. 192 gives 2.0 and 72 gives 0.75; at 96 the
        // layout is left as created.
        if (resolution != 96)
            ScaleChildren(layout, resolution / 96f, resolution / 96f);

        using (var bitmap = new Bitmap2(width, height))
        using (var graphics = new GraphicsScope(bitmap))
        {
            // High-quality settings always apply here, whatever any render options say.
            ApplyQualitySettings(graphics, true);
            // Transparent fill, unlike RenderPageToBitmap's white, so areas with no content stay
            // see-through in the PNG.
            graphics.FillColorRectangle(Color.Transparent, 0f, 0f, width, height);
            painter.Paint(layout, graphics);
            bitmap.Save(output, BlockKind3.Png);
            output.Seek(0, SeekOrigin.Begin);
            // Bitmap and graphics are disposed once the return value is taken; the stream is not,
            // and belongs to the caller.
            return output;
        }
    }

    /// <summary>
    /// Scales a layout tree in place. Transformed elements and floating objects get the scale on
    /// their source or content and are not searched further, other composites are searched
    /// recursively, and any other child is left alone. The effect stays on the tree, so scaling the
    /// same layout twice multiplies the factors.
    /// </summary>
    private static void ScaleChildren(CompositeNode4 node, float scaleX, float scaleY)
    {
        for (int childIndex = 0; childIndex < node.ChildCount(); childIndex++)
        {
            LayoutNode2 child = node[childIndex];
            // A new matrix for each child, so a transform handed to one child cannot carry into
            // the next.
            var matrix = new AffineMatrix();
            matrix.Scale(scaleX, scaleY, MatrixOrder.Prepend);

            // Order of the type tests matters: a node matching an earlier test is never checked
            // against the later ones.
            var transformed = child as TransformedElement;
            if (transformed != null)
            {
                transformed.GetSource().ApplyTransform(matrix);
                continue;
            }

            var floating = child as FloatingObject;
            if (floating != null)
            {
                floating.GetContent().ApplyTransform(matrix);
                continue;
            }

            var composite = child as CompositeNode4;
            if (composite != null)
                ScaleChildren(composite, scaleX, scaleY);
        }
    }

    /// <summary>
    /// Only turns settings on; with highQuality false the graphics defaults are kept.
    /// </summary>
    private static void ApplyQualitySettings(GraphicsScope graphics, bool highQuality)
    {
        if (highQuality)
        {
            graphics.UseHighQualityInterpolation();
            graphics.UseHighQualitySmoothing();
            graphics.SetTextGridFit();
        }
    }

    /// <summary>
    /// Turns options into an inclusive first and last page. Null options mean no limits and a count
    /// of int.MaxValue means no last page; otherwise last = start + count - 1, e.g. start 3 and
    /// count 4 give pages 3 to 6. The arithmetic is on nullable ints, so a null start or count
    /// gives a null last page.
    /// </summary>
    private static EndpointPair<int?, int?> GetPageRange(RenderOptions options)
    {
        if (options == null)
            return new EndpointPair<int?, int?>(null, null);

        int? pageCount = options.GetPageCount();
        if (pageCount == int.MaxValue)
            return new EndpointPair<int?, int?>(options.GetStartPage(), null);

        return new EndpointPair<int?, int?>(options.GetStartPage(), options.GetStartPage() + options.GetPageCount() - 1);
    }

    /// <summary>
    /// Maps image file types to block kinds; any type not listed throws ArgumentException with the
    /// value in its message.
    /// </summary>
    private static BlockKind3 ConvertFormat(ImageFileType imageFileType)
    {
        switch (imageFileType)
        {
            case ImageFileType.Bmp:
                return BlockKind3.Bmp;
            case ImageFileType.Jpeg:
                return BlockKind3.Jpeg;
            case ImageFileType.Png:
                return BlockKind3.Png;
            case ImageFileType.Tiff:
                return BlockKind3.Tiff;
            case ImageFileType.Gif:
                return BlockKind3.Gif;
            case ImageFileType.WebP:
                return BlockKind3.WebP;
            default:
                throw new ArgumentException(string.Format(StringTable.GetString(1246908605), imageFileType));
        }
    }

    /// <summary>
    /// Maps each supported SaveFormat to its block kind one to one; other values throw
    /// ArgumentException naming the value.
    /// </summary>
    private static BlockKind3 ConvertFormat(SaveFormat sf)
    {
        switch (sf)
        {
            case SaveFormat.Bmp:
                return BlockKind3.Bmp;
            case SaveFormat.Jpeg:
                return BlockKind3.Jpeg;
            case SaveFormat.Png:
                return BlockKind3.Png;
            case SaveFormat.Tiff:
                return BlockKind3.Tiff;
            case SaveFormat.Gif:
                return BlockKind3.Gif;
            case SaveFormat.Pdf:
                return BlockKind3.Pdf;
            case SaveFormat.Xps:
                return BlockKind3.Xps;
            case SaveFormat.OpenXps:
                return BlockKind3.OpenXps;
            case SaveFormat.HtmlFixed:
                return BlockKind3.HtmlFixed;
            case SaveFormat.Svg:
                return BlockKind3.Svg;
            case SaveFormat.Pcl:
                return BlockKind3.Pcl;
            case SaveFormat.Eps:
                return BlockKind3.Eps;
            case SaveFormat.Emf:
                return BlockKind3.Emf;
            case SaveFormat.WebP:
                return BlockKind3.WebP;
            default:
                throw new ArgumentException(string.Format(StringTable.GetString(1246908564), sf));
        }
    }

    /// <summary>
    /// Fixed-HTML settings: fonts, images and CSS embedded, page borders shown and font-face CSS
    /// saved.
    /// </summary>
    private static HtmlFixedOptions CreateFixedHtmlOptions(ILayoutContext context)
    {
        var options = new HtmlFixedOptions(context);
        options.SetExportEmbeddedFonts(true);
        options.SetExportEmbeddedImages(true);
        options.SetExportEmbeddedCss(true);
        options.SetShowPageBorder(true);
        options.SetSaveFontFaceCss(true);
        return options;
    }

    /// <summary>
    /// Values 1 to 3 become 90, 180 and 270 degrees; 0 and anything outside that range, negatives
    /// included, give 0. Example: 2 gives 180.
    /// </summary>
    private static int GetRotationAngle(PageRotation rotation)
    {
        int value = (int)rotation;
        if (value >= 1 && value <= 3)
            return value * 90;

        return 0;
    }

    /// <summary>
    /// Renders one layout onto a new white bitmap that the caller owns and must dispose. Its size
    /// comes from options when set, otherwise from the page's pixel size.
    /// </summary>
    private static Bitmap2 RenderPageToBitmap(LayoutItem2 page, Painter painter, RenderOptions options)
    {
        int width = options.GetImageWidth() ?? page.GetPixelWidth();
        int height = options.GetImageHeight() ?? page.GetPixelHeight();
        var bitmap = new Bitmap2(width, height);
        using (var graphics = new GraphicsScope(bitmap))
        {
            ApplyQualitySettings(graphics, options.GetHighQuality());
            graphics.FillColorRectangle(Color.White, 0f, 0f, width, height);
            // Scaling happens only when a width or height was requested, and a side not requested
            // keeps the page size, so its factor is 1. Example: a page 800 pixels wide with
            // ImageWidth 400 gives scaleX 0.5. ScaleChildren changes the page object itself.
            if (options.GetImageWidth().HasValue || options.GetImageHeight().HasValue)
            {
                float scaleX = (float)width / page.GetPixelWidth();
                float scaleY = (float)height / page.GetPixelHeight();
                ScaleChildren(page, scaleX, scaleY);
            }

            // The graphics scope is disposed after painting, while the bitmap is returned.
            painter.Paint(page, graphics);
            return bitmap;
        }
    }

    /// <summary>
    /// Loads a document into layouts under its own ResultSet. ToArray runs the selector over every
    /// page before the using block ends, so no layout is built after the services are disposed.
    /// </summary>
    private ReadOnlyBuffer<LayoutItem2> LoadLayouts(Stream inputStream, ref RenderOptions options, LoadOptions loadOptions)
    {
        using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
        {
            Initialize(services, ref options, loadOptions);
            EndpointPair<int?, int?> range = GetPageRange(options);
            return (ReadOnlyBuffer<LayoutItem2>)LoadInput(inputStream, services, range.Item1, range.Item2, options.GetLoadImages())
                .Select(DelegateCache.LoadShapeSelector ?? (DelegateCache.LoadShapeSelector = DelegateCache.Instance.ToLoadShape))
                .ToArray();
        }
    }

    /// <summary>
    /// Loads the whole span of pages the requests cover in one pass and builds one layout per
    /// request. Example: requests on pages 3 and 5 load pages 3 to 5, and page 5 sits at list index
    /// 5 - 3 = 2. A page named by two requests yields two layouts.
    /// </summary>
    private IReadOnlyList<LayoutItem2> LoadPageRegions(Stream inputStream, IReadOnlyCollection<PageRegionRequest> regions)
    {
        using (ResultSet services = ResultSetFactory.Create(GetServiceProvider()))
        {
            RenderOptions options = null;
            Initialize(services, ref options, null);
            // Min and Max over an empty collection would throw; ExtractPagesToStream returns early
            // on empty requests.
            int firstPage = regions.Min(DelegateCache.MinPageSelector ?? (DelegateCache.MinPageSelector = DelegateCache.Instance.GetMinPage));
            int lastPage = regions.Max(DelegateCache.MaxPageSelector ?? (DelegateCache.MaxPageSelector = DelegateCache.Instance.GetMaxPage));
            List<EntryInput> pages = LoadInput(inputStream, services, firstPage, lastPage, false).ToList();

            var result = new List<LayoutItem2>(pages.Count);
            // Requests are sorted with the cached key before building, and that order becomes the
            // output page order.
            List<PageRegionRequest> orderedRegions = regions.OrderBy(DelegateCache.PageOrderSelector ?? (DelegateCache.PageOrderSelector = DelegateCache.Instance.GetPageOrder)).ToList();
            for (int regionIndex = 0; regionIndex < orderedRegions.Count; regionIndex++)
            {
                PageRegionRequest request = orderedRegions[regionIndex];
                EntryInput page = pages[request.GetPageNumber() - firstPage];

                RectangleF? bounds;
                PageRegion? requestedRegion = request.GetRegion();
                if (requestedRegion.HasValue)
                {
                    PageRegion region = requestedRegion.Value;
                    float left = (float)region.GetLeft();
                    // Width and height use absolute differences, so edges given in either order
                    // produce the same size.
                    float width = Math.Abs((float)region.GetRight() - (float)region.GetLeft());
                    float height = Math.Abs((float)region.GetTop() - (float)region.GetBottom());
                    // With a bottom-left origin the top edge is flipped into top-down coordinates:
                    // on a page 792 high, top 700 becomes y 92. Any other origin uses top as
                    // given.
                    if (region.GetOrigin() != CoordinateOrigin.BottomLeft)
                        bounds = new RectangleF(left, (float)region.GetTop(), width, height);
                    else
                        bounds = new RectangleF(left, page.GetHeight() - (float)region.GetTop(), width, height);
                }
                else
                {
                    // With no region, null bounds go to CreateLayout unchanged.
                    bounds = null;
                }

                // Rotation is converted to degrees first, with the same false argument
                // RenderPageRegion passes.
                result.Add(page.CreateLayout(GetRotationAngle(request.GetRotation()), bounds, false));
            }

            return result;
        }
    }

    /// <summary>
    /// Decides which exceptions get wrapped. The test is on the exact runtime type, so a subclass
    /// of any listed type still counts as unexpected and is wrapped in a new FileLoadException.
    /// </summary>
    private static bool IsUnexpected(Exception ex)
    {
        Type type = ex.GetType();
        return type != typeof(FileLoadException)
            && type != typeof(ProcessingException2)
            && type != typeof(ProcessingException3)
            && type != typeof(ProcessingException4);
    }

    [Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Each field starts null and is filled through ?? the first time a method needs its
        /// delegate, bound to Instance; later calls reuse the stored delegate.
        /// </summary>
        public static Func<RenderOptions, bool> OptionsFilter;
        public static Func<RenderOptions, byte> OptionsSelector;
        public static Func<EntryInput, LayoutItem2> WriteSourceSelector;
        public static Func<EntryInput, LayoutItem2> ShapeSelector;
        public static Func<EntryInput, LayoutItem2> ShapeBoolSelector;
        public static Func<EntryInput, LayoutItem2> ImageSelector;
        public static Func<EntryInput, LayoutItem2> RenderSelector;
        public static Func<EntryInput, LayoutItem2> PageImageSelector;
        public static Func<EntryInput, LayoutItem2> PageStreamSelector;
        public static Func<EntryInput, LayoutItem2> ShapeSourceSelector;
        public static Func<EntryInput, LayoutItem2> ShapeListSelector;
        public static Func<EntryInput, bool> PageVisibleFilter;
        public static Func<EntryInput, LayoutItem2> LoadShapeSelector;
        public static Func<PageRegionRequest, int> MinPageSelector;
        public static Func<PageRegionRequest, int> MaxPageSelector;
        public static Func<PageRegionRequest, int> PageOrderSelector;
        /// <summary>
        /// The single object all the cached delegates are bound to.
        /// </summary>
        public static readonly DelegateCache Instance = new DelegateCache();
    }
}
