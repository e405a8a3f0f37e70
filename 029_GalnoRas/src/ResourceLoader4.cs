/*
 * Answers Aspose.Slides resource requests in one of three ways: serving bytes from a per-instance
 * cache, skipping the request, or downloading it under a timeout. A host whose download is
 * cancelled is recorded, and later URIs on that host are skipped without a network call. Other
 * failures skip only the current URI.
 */
using GalnoRas.Viewer.Logging;
using System;
using System.Collections.Generic;

internal sealed class ResourceLoader4 : Aspose.Slides.IResourceLoadingCallback
{
    private readonly TimeSpan timeout;
    private readonly ILogger logger;
    private readonly List<string> failedHosts = new List<string>();
    private readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();

    public ResourceLoader4(TimeSpan timeout, ILogger logger)
    {
        this.timeout = timeout;
        this.logger = logger;
    }

    public Aspose.Slides.ResourceLoadingAction ResourceLoading(Aspose.Slides.IResourceLoadingArgs args)
    {
        var uri = GetUri(args);
        var host = string.Empty;

        // Cache hits return before any host parsing or prefix check, so a URI already downloaded
        // is not fetched again.
        if (cache.TryGetValue(uri, out var imageBytes))
        {
            args.SetData(imageBytes);
            return Aspose.Slides.ResourceLoadingAction.UserProvided;
        }

        try
        {
            // When the URI does not parse, host stays empty and the failed-host check below is
            // bypassed.
            host = new Uri(uri).Host;
        }
        catch
        {
            logger.Warning(string.Format(StringTable.Lookup(678700490), uri));
        }

        if (!string.IsNullOrEmpty(host) && failedHosts.Contains(host))
        {
            logger.Trace(string.Format(StringTable.Lookup(678692834), uri));
            return Aspose.Slides.ResourceLoadingAction.Skip;
        }

        // Only URIs starting with one of two prefixes, ignoring case, are downloaded. An empty URI
        // passes this check.
        if (!string.IsNullOrEmpty(uri) && !uri.StartsWith(StringTable.Lookup(678700337), StringComparison.InvariantCultureIgnoreCase)
            && !uri.StartsWith(StringTable.Lookup(678700301), StringComparison.InvariantCultureIgnoreCase))
        {
            logger.Trace(string.Format(StringTable.Lookup(678692834), uri));
            return Aspose.Slides.ResourceLoadingAction.Skip;
        }

        try
        {
            logger.Trace(string.Format(StringTable.Lookup(678700312), uri));

            using (var client = new TimedDownloader(timeout))
            {
                imageBytes = client.DownloadBytes(uri);
                cache.Add(uri, imageBytes);
                args.SetData(imageBytes);
            }

            return Aspose.Slides.ResourceLoadingAction.UserProvided;
        }
        catch (OperationCanceledException)
        {
            logger.Warning(string.Format(StringTable.Lookup(678700410), uri));
            // When host is not empty, later requests to it return Skip at the failed-host check
            // above.
            failedHosts.Add(host);
            return Aspose.Slides.ResourceLoadingAction.Skip;
        }
        catch (Exception)
        {
            logger.Warning(string.Format(StringTable.Lookup(678700374), uri));
            return Aspose.Slides.ResourceLoadingAction.Skip;
        }
    }

    private string GetUri(Aspose.Slides.IResourceLoadingArgs args)
    {
        // Uri is preferred, and OriginalUri is the fallback when Uri is null or empty.
        if (!string.IsNullOrEmpty(args.Uri))
        {
            return args.Uri;
        }

        return args.OriginalUri;
    }
}
