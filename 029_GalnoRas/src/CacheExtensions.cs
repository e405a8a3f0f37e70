/*
 * Caching helpers: GetOrCreate returns a cached entry or builds and stores one, and
 * TryGetPageCount reads the page count from cached view information without building anything.
 */
using GalnoRas.Viewer.Caching;
using GalnoRas.Viewer.Results;
using System;
using System.Threading;

internal static class CacheExtensions
{
    public static TEntry GetOrCreate<TEntry>(ICache cache, string key, Func<CancellationToken, TEntry> factory, CancellationToken cancellationToken)
    {
        TEntry result;
        // A miss runs the factory and stores its result, so later calls with this key skip the
        // factory.
        if (!cache.TryGetValue(key, out result))
        {
            result = factory(cancellationToken);
            cache.Set(key, result);
        }
        return result;
    }

    public static bool TryGetPageCount(ICache cache, out int pageCount)
    {
        if (cache.TryGetValue<ViewInfo>(CacheKeys.GetViewInfoKey(), out ViewInfo viewInfo))
        {
            pageCount = viewInfo.Pages.Count;
            return true;
        }
        pageCount = 0;
        return false;
    }
}
