/*
 * Starts the loading notification for a stream. v returns early unless DUaiFm() and O() are true
 * and the stream is non-null. It then fills an oUa through B and passes DocumentLoadingArgs to
 * DUaiFb only when B returned a format. Any exception from the callback is wrapped in cUG.
 */
using System;
using System.IO;
using ZenbeMex;
using ZenbeMex.Loading;

internal sealed class JUa : DUa<IDocumentLoadingCallback, DocumentLoadingArgs>
{
    internal JUa(DocumentBase document, LoadOptions options)
        : base(document, options.ProgressCallback, 1024)
    {
    }

    internal void d(Stream stream)
    {
        v(stream, false);
    }

    internal void v(Stream stream, bool option)
    {
        if (!DUaiFm() || !O() || stream == null)
        {
            return;
        }
        oUa info = new oUa();
        nUG format = B(stream, info, option);
        DUaiFb(format != null ? new DocumentLoadingArgs(format, info) : null);
    }

    protected override void DUaiFb(DocumentLoadingArgs args)
    {
        if (args == null)
        {
            return;
        }
        try
        {
            bjs.Notify(args);
        }
        catch (Exception ex)
        {
            throw new cUG(ex);
        }
    }

    protected override bool DUaiFm()
    {
        // Needs the base condition and tUG.d to accept the OriginalLoadFormat.
        return base.DUaiFm() && tUG.d(bjr.OriginalLoadFormat);
    }
}
