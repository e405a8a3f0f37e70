using Aspose.Cells;
using GalnoRas.Viewer.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Caches downloaded bytes by full URI for the provider's lifetime. A host that once timed out is
/// skipped for all later resources.
/// </summary>
internal sealed class ResourceStreamProvider2 : IStreamProvider
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly TimeSpan _cachingOptions;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ILogger _logger;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<string> _ignoreDomains = new List<string>();
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<string, byte[]> _cache = new Dictionary<string, byte[]>();

    public ResourceStreamProvider2(TimeSpan cachingOptions, ILogger logger)
    {
        _cachingOptions = cachingOptions;
        _logger = logger;
    }

    public void InitStream(StreamProviderOptions options)
    {
        var domainName = String.Empty;
        var resourceUri = options.DefaultPath;

        if (_cache.TryGetValue(resourceUri, out var cachedStream))
        {
            // Each request gets a new stream over the cached bytes, so CloseStream can dispose it
            // without touching the cache.
            options.Stream = new MemoryStream(cachedStream);
            options.ResourceLoadingType = ResourceLoadingType.UserProvided;
        }
        else
        {
            // Extract domain name from resource web URI, e.g. "http://www.domain.example/charts"
            try
            {
                // Uri throws on relative or malformed paths. domainName then stays empty and the
                // scheme check below decides.
                var uri = new Uri(options.DefaultPath);
                domainName = uri.Host;
            }
            catch
            {
                _logger.Warning($"Failed to extract host name from resource URI {resourceUri}.");
            }

            // Check if URI domain is not ignored
            if (!String.IsNullOrEmpty(domainName) && _ignoreDomains.Contains(domainName))
            {
                options.ResourceLoadingType = ResourceLoadingType.SkipAll;
            }
            // If resource path is not in form of a web URI then...
            else if (!String.IsNullOrEmpty(resourceUri) && !resourceUri.StartsWith("http:", StringComparison.InvariantCultureIgnoreCase) &&
                     !resourceUri.StartsWith("https:", StringComparison.InvariantCultureIgnoreCase))
            {
                // ... ignore references to local filesystem
                options.ResourceLoadingType = ResourceLoadingType.SkipAll;
            }
            else
            {
                // Append URI domain to ignored domains list if URI loading times out
                try
                {
                    _logger.Trace($"Loading resource '{resourceUri}'.");
                    using var downloader = new Downloader(_cachingOptions);
                    var stream = downloader.Download(resourceUri);
                    // Reached only on a cache miss, so the key is not yet present when Add runs.
                    _cache.Add(resourceUri, stream);
                    options.Stream = new MemoryStream(stream);
                    options.ResourceLoadingType = ResourceLoadingType.UserProvided;
                }
                catch (OperationCanceledException)
                {
                    _logger.Warning($"Loading resource '{resourceUri}' has timed out.");
                    _ignoreDomains.Add(domainName);
                    options.ResourceLoadingType = ResourceLoadingType.SkipAll;
                }
                catch (Exception)
                {
                    _logger.Warning($"Loading resource '{resourceUri}' has failed.");
                    options.ResourceLoadingType = ResourceLoadingType.SkipAll;
                }
            }
        }
    }

    public void CloseStream(StreamProviderOptions options)
    {
        if (options.Stream != null)
            options.Stream.Dispose();
    }
}
