/*
 * Lets callers write into a fresh in-memory stream instead of the real file. When the stream is
 * released, it is stored in the cache under the key for this file name, then handed with the
 * wrapped factory to a copy helper.
 */
using GalnoRas.Viewer.Caching;
using GalnoRas.Viewer.Interfaces;
using System.Diagnostics;
using System.IO;

internal sealed class CachingFileStreamFactory : IFileStreamFactory
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IFileStreamFactory innerFactory;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ICache cache;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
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
        StreamFactoryExtensions.CopyFileStream(innerFactory, fileStream);
    }
}
