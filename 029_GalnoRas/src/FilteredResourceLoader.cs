/*
 * Wraps another resource-loading callback and passes a request on only when its URI contains one
 * of the whitelist strings. Every other request is logged at trace level and skipped.
 */
using System.Collections.Generic;
using ZenbeMex.Loading;
using GalnoRas.Viewer.Logging;

internal sealed class FilteredResourceLoader : IResourceLoadingCallback
{
    private readonly IResourceLoadingCallback callback;
    private readonly List<string> whitelist;
    private readonly ILogger logger;

    public FilteredResourceLoader(IResourceLoadingCallback callback, List<string> whitelist, ILogger logger)
    {
        this.callback = callback;
        this.whitelist = whitelist;
        this.logger = logger;
    }

    public ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args)
    {
        var uri = GetUriSource(args);
        // Matching is a plain substring test, so a whitelist entry can match anywhere in the URI,
        // not only at its start.
        if (Enumerables.AnyMatch<string>(whitelist, url => uri.Contains(url)))
            return callback.ResourceLoading(args);

        logger.Trace(string.Format(StringTable.Lookup(678692825), args.Uri));
        return ResourceLoadingAction.Skip;
    }

    private string GetUriSource(ResourceLoadingArgs args)
    {
        // Prefers the resolved Uri and falls back to OriginalUri when Uri is null or empty.
        if (!string.IsNullOrEmpty(args.Uri))
            return args.Uri;

        return args.OriginalUri;
    }
}
