/*
 * Hands out its wrapped stream only once. The first OpenStream or ReadInto call marks it consumed
 * under a lock, and any later call throws InvalidOperationException. ReadInto passes the stream
 * and the target to Guard.faxw and then disposes the stream, while OpenStream leaves disposal to
 * the caller.
 */
using System;
using System.IO;

internal sealed class SingleUseStream : IStreamLoader, IStreamProvider
{
    private readonly Stream stream;

    private bool consumed;

    public SingleUseStream(Stream stream)
    {
        this.stream = stream;
    }

    public Stream OpenStream()
    {
        EnsureNotConsumed();
        return stream;
    }

    public void ReadInto(Stream target)
    {
        EnsureNotConsumed();
        Guard.faxw(stream, target);
        stream.Dispose();
    }

    protected void EnsureNotConsumed()
    {
        lock (this)
        {
            if (consumed)
            {
                throw new InvalidOperationException(StringTable2.Lookup(-2077973740));
            }
            consumed = true;
        }
    }
}
