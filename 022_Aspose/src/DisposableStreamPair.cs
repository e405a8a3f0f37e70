/*
 * Disposes up to three held resources, each only when its accessor returns non-null, then passes
 * null to a setter. The constructor is private, so instances are made only inside this class.
 */
using System;
using Aspose.PSD;

#pragma warning disable 108

internal sealed partial class DisposableStreamPair : IDisposable
{
    aqi archive;

    StreamContainer inputStream;

    StreamContainer outputStream;

    DisposableStreamPair()
    {
    }

    public void Dispose()
    {
        if (lxd() != null)
        {
            lxd().Dispose();
            lxd((StreamContainer)null);
        }

        if (adxa() != null)
        {
            adxa().Dispose();
            this.lxc((StreamContainer)null);
        }

        if (this.lxc() != null)
        {
            this.lxc().Dispose();
            this.lxc((aqi)null);
        }
    }
}

#pragma warning restore 108
