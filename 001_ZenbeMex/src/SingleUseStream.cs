/*
 * Wraps a stream so that it can be handed out only once, either directly by GetStream or by
 * Consume, which copies it into a target and then disposes the wrapped stream.
 */
using System;
using System.IO;

internal sealed class SingleUseStream : IStreamConsumer, IStreamSource
{
    private readonly Stream stream;
    private bool consumed;

    public SingleUseStream(Stream stream)
    {
        this.stream = stream;
    }

    public Stream GetStream()
    {
        this.EnsureNotConsumed();
        return this.stream;
    }

    public void Consume(Stream target)
    {
        this.EnsureNotConsumed();
        StreamReader2.dkmp(this.stream, target);
        this.stream.Dispose();
    }

    protected void EnsureNotConsumed()
    {
        // The check and the flag update happen under one lock, so at most one caller across
        // threads gets through; every later call to either method throws
        // InvalidOperationException.
        lock (this)
        {
            if (this.consumed)
            {
                throw new InvalidOperationException(StringTable.cgza(1246067073));
            }

            this.consumed = true;
        }
    }
}
