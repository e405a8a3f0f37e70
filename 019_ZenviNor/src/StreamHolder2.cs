/*
 * Base for stream-backed sources: it owns the stream it is given and disposes it on Dispose, while
 * subclasses supply validation and handler creation.
 */
using System;
using System.IO;

internal abstract class StreamHolder2 : IDisposable
{
    private Stream stream;

    internal StreamHolder2(Stream stream)
    {
        this.stream = stream;
    }

    internal Stream GetStream()
    {
        return this.stream;
    }

    internal abstract DocumentFile CreateHandler();

    internal abstract bool IsValid();

    public void Dispose()
    {
        if (this.stream != null)
        {
            this.stream.Dispose();
        }
    }
}
