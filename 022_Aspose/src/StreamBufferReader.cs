/*
 * Buffered reader over a cacheable buffer adapter, with a byte cache sized to one adapter chunk
 * and a width and height read once at construction.
 */
using System;

internal sealed class StreamBufferReader : BufferedReaderBase, IDisposable
{
    private ICacheableBufferAdapter cacheableBufferAdapter;

    private byte[] _cachedPixelsValues;

    private readonly int _width;

    private readonly int _height;

    public StreamBufferReader(ICacheableBufferAdapter p)
    {
        if (p == null)
        {
            throw new ArgumentNullException();
        }

        // Adapters in non-seekable data mode are rejected with NotSupportedException.
        if (p.NonSeekableDataMode())
        {
            throw new NotSupportedException();
        }

        cacheableBufferAdapter = p;
        _cachedPixelsValues = new byte[p.GetChunkSize()];
        _width = GetWidth();
        _height = GetHeight();
    }

    public void Dispose()
    {
        if (cacheableBufferAdapter != null)
        {
            cacheableBufferAdapter.Dispose();
            // Clearing the reference makes any later Dispose call do nothing.
            cacheableBufferAdapter = null;
        }
    }
}
