/*
 * Holds a stream given at construction, hands it out through GetStream, and disposes it on Dispose
 * when it is non-null.
 */
using System;
using System.IO;

internal abstract class StreamOwner : IDisposable
{
    private Stream stream;

    internal StreamOwner(Stream stream)
    {
        this.stream = stream;
    }

    internal Stream GetStream()
    {
        return stream;
    }

    public void Dispose()
    {
        if (stream != null)
        {
            stream.Dispose();
        }
    }
}
