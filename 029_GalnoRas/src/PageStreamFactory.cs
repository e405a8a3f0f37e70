/*
 * Hands out empty memory streams for pages. On release it stores the stream in the cache under a
 * page key built from the prefix, then passes it with its page number to the wrapped factory. The
 * cache entry is written first, so it exists even if the copy fails.
 */
using System.IO;
using GalnoRas.Viewer.Caching;
using GalnoRas.Viewer.Interfaces;

internal sealed class PageStreamFactory : IPageStreamFactory
{
    private readonly IPageStreamFactory _pageStreamFactory;

    private readonly ICache _cache;

    private readonly string _cacheKeyPrefix;

    public PageStreamFactory(IPageStreamFactory pageFactory, ICache cache, string cacheKeyPrefix)
    {
        this._pageStreamFactory = pageFactory;
        this._cache = cache;
        this._cacheKeyPrefix = cacheKeyPrefix;
    }

    public Stream CreatePageStream(int pageNumber)
    {
        return new MemoryStream();
    }

    public void ReleasePageStream(int pageNumber, Stream pageStream)
    {
        this._cache.Set(CacheKeys.GetPageKey(pageNumber, this._cacheKeyPrefix), pageStream);
        StreamFactoryCopier.CopyPageStream(this._pageStreamFactory, pageNumber, pageStream);
    }
}
