/*
 * Buffers a file's output in memory: callers write into a fresh MemoryStream. On release, that
 * stream is stored in the cache under the file-name key and is then copied through to the wrapped
 * factory by StreamFactoryCopier.
 */
using GalnoRas.Viewer.Caching;
using GalnoRas.Viewer.Interfaces;
using System.IO;

internal sealed class CachingFileStreamFactory : IFileStreamFactory
{
    private readonly IFileStreamFactory innerFactory;
    private readonly ICache cache;
    private readonly string fileName;

    public CachingFileStreamFactory(IFileStreamFactory innerFactory, ICache cache, string fileName)
    {
        this.innerFactory = innerFactory;
        this.cache = cache;
        this.fileName = fileName;
    }

    public Stream CreateFileStream()
    {
        return new MemoryStream();
    }

    public void ReleaseFileStream(Stream fileStream)
    {
        cache.Set(CacheKeys.GetFileKey(fileName), fileStream);
        StreamFactoryCopier.CopyFileStream(innerFactory, fileStream);
    }
}
