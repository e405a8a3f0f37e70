/*
 * Exposes the inherited aufs stream and disposes it on Dispose when it is not null.
 */
using System;
using System.IO;

internal sealed class StreamHolder<T> : StreamList<T>, IDisposable
{
    public Stream GetStream()
    {
        return aufs;
    }

    public void Dispose()
    {
        if (aufs == null)
            return;

        aufs.Dispose();
    }
}
