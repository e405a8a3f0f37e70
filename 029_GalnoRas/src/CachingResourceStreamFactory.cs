/*
 * Wraps another resource stream factory and adds caching. Callers write each resource into a fresh
 * in-memory stream. On release, that stream is stored in the cache under a key built from the page
 * number and resource, then copied to the wrapped factory. URLs come straight from the wrapped
 * factory, without touching the cache.
 */
using System.IO;
using GalnoRas.Viewer.Caching;
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;

internal sealed class CachingResourceStreamFactory : IResourceStreamFactory
{
    private readonly IResourceStreamFactory _resourceStreamFactory;
    private readonly ICache _cache;

    public CachingResourceStreamFactory(IResourceStreamFactory resourceStreamFactory, ICache cache)
    {
        _resourceStreamFactory = resourceStreamFactory;
        _cache = cache;
    }

    public Stream CreateResourceStream(int pageNumber, Resource resource)
    {
        return new MemoryStream();
    }

    public void ReleaseResourceStream(int pageNumber, Resource resource, Stream resourceStream)
    {
        _cache.Set(CacheKeys.GetResourceKey(pageNumber, resource), resourceStream);
        StreamFactoryCopier.CopyResourceStream(_resourceStreamFactory, pageNumber, resource, resourceStream);
    }

    public string CreateResourceUrl(int pageNumber, Resource resource)
    {
        return _resourceStreamFactory.CreateResourceUrl(pageNumber, resource);
    }
}
