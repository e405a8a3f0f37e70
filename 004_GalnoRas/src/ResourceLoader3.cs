/*
 * Decides how each external resource is obtained during loading, keeping a cache and a host
 * blacklist for the life of the instance. A cached URI is served first. Otherwise hosts that timed
 * out before are skipped, cid: URIs get default handling and other non-HTTP(S) URIs are skipped.
 * HTTP(S) URIs are downloaded with the configured timeout, cached and handed over through args.
 */
using System;
using System.Collections.Generic;
using ZenbeMex.Loading;
using GalnoRas.Viewer.Logging;

internal sealed class ResourceLoader3 : IResourceLoadingCallback
{
    private readonly TimeSpan timeout;
    private readonly ILogger logger;
    private readonly List<string> blacklist = new List<string>();
    private readonly Dictionary<string, byte[]> resourceCache = new Dictionary<string, byte[]>();

    public ResourceLoader3(TimeSpan timeout, ILogger logger)
    {
        this.timeout = timeout;
        this.logger = logger;
    }

    public ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args)
    {
        string uri = GetUri(args);
        ResourceLoadingAction result = ResourceLoadingAction.UserProvided;
        string host = string.Empty;
        byte[] cached;
        // The cache check runs before the blacklist check, so bytes already fetched are served
        // even from a host that was blacklisted later.
        if (resourceCache.TryGetValue(uri, out cached))
        {
            args.SetData(cached);
            return ResourceLoadingAction.UserProvided;
        }

        try
        {
            // Relative or malformed URIs throw here and leave host empty, so the blacklist check
            // is bypassed for them.
            host = new Uri(uri).Host;
        }
        catch
        {
            logger.Warning($"Failed to extract host name from resource URI {uri}.");
        }

        if (!string.IsNullOrEmpty(host) && blacklist.Contains(host))
        {
            return ResourceLoadingAction.Skip;
        }

        // The cid: test is case-sensitive, unlike the scheme tests below.
        if (!string.IsNullOrEmpty(uri) && uri.StartsWith("cid:"))
        {
            return ResourceLoadingAction.Default;
        }

        if (!string.IsNullOrEmpty(uri) && !(uri.StartsWith("http:", StringComparison.InvariantCultureIgnoreCase) || uri.StartsWith("https:", StringComparison.InvariantCultureIgnoreCase)))
        {
            return ResourceLoadingAction.Skip;
        }

        try
        {
            logger.Trace($"Loading resource '{uri}'.");
            using (Downloader downloader = new Downloader(timeout))
            {
                byte[] content = downloader.Download(uri);
                // Add cannot meet an existing key, since cached URIs already returned at the top.
                resourceCache.Add(uri, content);
                args.SetData(content);
            }

            result = ResourceLoadingAction.UserProvided;
        }
        catch (OperationCanceledException)
        {
            logger.Warning($"Loading resource '{uri}' has timed out.");
            // Only timeouts blacklist the host, which skips every later uncached resource from it;
            // other failures skip just this one.
            blacklist.Add(host);
            result = ResourceLoadingAction.Skip;
        }
        catch (Exception)
        {
            logger.Warning($"Loading resource '{uri}' has failed.");
            result = ResourceLoadingAction.Skip;
        }

        return result;
    }

    private string GetUri(ResourceLoadingArgs args)
    {
        return !string.IsNullOrEmpty(args.Uri) ? args.Uri : args.OriginalUri;
    }
}
