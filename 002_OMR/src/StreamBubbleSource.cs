/*
 * Exposes one stream as an image source. ReadItems lazily yields a single page, loaded by an
 * ImageLoader built with the stored pool factory and flag. Disposing closes the stored stream
 * once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.OMR.Buffers;

internal sealed class StreamBubbleSource : ImageSourceBase, IDisposable
{
    private Stream stream;
    private string streamName;
    private bool disposed;
    private PoolFactory poolFactory;
    private bool loaderFlag;

    internal StreamBubbleSource(PoolFactory poolFactory, bool loaderFlag)
    {
        this.poolFactory = poolFactory;
        this.loaderFlag = loaderFlag;
    }

    public bool SetStream(Stream stream, string name)
    {
        this.stream = stream;
        streamName = name;
        return true;
    }

    public string GetStreamName() => streamName;

    public IEnumerable<PageRequest> ReadItems()
    {
        ImageLoader loader = new ImageLoader(poolFactory, loaderFlag);
        // Loading runs only when the sequence is enumerated, and enumerating again calls LoadPage
        // on the same stream again.
        yield return loader.LoadPage(stream);
    }

    protected void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)
            {
                stream?.Dispose();
            }
            disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
