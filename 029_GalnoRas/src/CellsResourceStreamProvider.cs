using System.IO;
using System;
using System.Collections.Generic;
using GalnoRas.Viewer.Logging;

/// <summary>
/// Represents a class that takes responsibility for creating and closing the streams
/// used in displaing images and printing.
/// </summary>
internal sealed class CellsResourceStreamProvider : Aspose.Cells.IStreamProvider
{
    private readonly TimeSpan timeout;
    private readonly ILogger logger;
    /// <summary>
    /// Holds hosts that timed out once; later paths on those hosts are skipped without downloading.
    /// </summary>
    private readonly List<string> domainBlacklist = new List<string>();
    /// <summary>
    /// Maps each full path to its downloaded bytes for the life of this provider, so a repeated
    /// image is fetched once.
    /// </summary>
    private readonly Dictionary<string, byte[]> requestCache = new Dictionary<string, byte[]>();

    /// <summary>
    /// Creates new instance of CellsResourceStreamProvider class.
    /// </summary>
    public CellsResourceStreamProvider(TimeSpan timeout, ILogger logger)
    {
        this.timeout = timeout;
        this.logger = logger;
    }

    /// <summary>
    /// This method is called before the creation of page- or sheet- images/print-files 
    /// by Aspose.Cells.Workbook.Save (s.a.) method.
    /// We need the stream for caching Aspose's images.
    /// </summary>
    /// <param name="opts">StreamProviderOptions to descripe all options</param>
    public void InitStream(Aspose.Cells.StreamProviderOptions opts)
    {
        string domain = string.Empty;
        // Example: CACHE/samplecount.xls.1.png
        string path = opts.DefaultPath;

        // The cache is checked first, so cached paths skip the host and prefix checks. Each hit
        // wraps the cached array in a new stream, which CloseStream can dispose without losing the
        // data.
        if (this.requestCache.TryGetValue(path, out byte[] dataBytes))
        {
            opts.Stream = new MemoryStream(dataBytes);
            opts.ResourceLoadingType = Aspose.Cells.ResourceLoadingType.UserProvided;
            return;
        }

        try
        {
            // Relative or malformed paths throw here and are logged. domain then stays empty, and
            // the blacklist check does not apply.
            domain = new Uri(opts.DefaultPath).Host;
        }
        catch
        {
            this.logger.Warning(string.Format(StringTable.Lookup(678700490), path));
        }

        if (!string.IsNullOrEmpty(domain) && this.domainBlacklist.Contains(domain))
        {
            opts.ResourceLoadingType = Aspose.Cells.ResourceLoadingType.SkipProcessing;
            return;
        }

        // Only paths starting with one of the two accepted prefixes are downloaded. An empty path
        // is not rejected here.
        if (!string.IsNullOrEmpty(path)
            && !path.StartsWith(StringTable.Lookup(678700337), StringComparison.InvariantCultureIgnoreCase)
            && !path.StartsWith(StringTable.Lookup(678700301), StringComparison.InvariantCultureIgnoreCase))
        {
            opts.ResourceLoadingType = Aspose.Cells.ResourceLoadingType.SkipProcessing;
            return;
        }

        try
        {
            this.logger.Trace(string.Format(StringTable.Lookup(678700312), path));
            using (var downloader = new TimedDownloader(timeout))
            {
                dataBytes = downloader.DownloadBytes(path);

                // This Add cannot meet a duplicate key, because cached paths return earlier.
                this.requestCache.Add(path, dataBytes);

                opts.Stream = new MemoryStream(dataBytes);
            }

            opts.ResourceLoadingType = Aspose.Cells.ResourceLoadingType.UserProvided;
        }
        catch (OperationCanceledException)
        {
            logger.Warning(string.Format(StringTable.Lookup(678700410), path));
            this.domainBlacklist.Add(domain);
            opts.ResourceLoadingType = Aspose.Cells.ResourceLoadingType.SkipProcessing;
        }
        catch (Exception)
        {
            logger.Warning(string.Format(StringTable.Lookup(678700374), path));
            opts.ResourceLoadingType = Aspose.Cells.ResourceLoadingType.SkipProcessing;
        }
    }

    /// <summary>
    /// This method is called after the creation of page- or sheet- images/print-files 
    /// by Aspose.Cells.Workbook.Save (s.a.) method.
    /// We dispose the initialized stream - if any.
    /// The data are in memory cache all time of generation process of HTML.
    /// The memory can be freed later than stream.
    /// </summary>
    /// <param name="opts">StreamProviderOptions to descripe all options</param>
    public void CloseStream(Aspose.Cells.StreamProviderOptions opts)
    {
        //.Stream is disposed if not null
        if (opts.Stream != null)
        {
            opts.Stream.Dispose();
        }
    }
}
