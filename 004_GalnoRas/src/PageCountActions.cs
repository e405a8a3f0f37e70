/*
 * Wraps key-value cache lookups: a miss runs the factory and saves its result, and the page count
 * comes from a DocumentInfo entry stored under the default extension key.
 */
using System;

using GalnoRas.Merger.Domain.Result;

/// <summary>
/// Actions for page count.
/// </summary>
internal static class PageCountActions
{
    public static TEntry GetFromCacheOrCreate<TEntry>(IKeyValueStore cache, string key, GalnoRas.Merger.Domain.Common.Func<TEntry> factory)
    {
        if (!cache.TryLoad22<TEntry>(key, out TEntry result))
        {
            result = factory.Invoke();
            cache.Save(key, result);
        }

        return result;
    }

    public static bool TryGetPageCountFromCache(IKeyValueStore cache, out int pageCount)
    {
        if (cache.TryLoad22<DocumentInfo>(OutputNameBuilder.GetDefaultExtension(), out var documentInfo))
        {
            pageCount = documentInfo.PageCount;
            return true;
        }

        // On a miss the out value is zero, so callers must check the return value.
        pageCount = 0;
        return false;
    }
}
