/*
 * Binds to a BindingSource at an index; when the source's d() is an IVisitor with a Visit
 * callback, it stores an sFiFd() token, runs the callback, and Detach returns the token.
 */
namespace Aspose.Drawing;

using Aspose.Drawing.Imaging;

using System;

internal sealed class SourceBinder
{
    private BindingSource source;
    private int index;
    private Guid token = Guid.Empty;

    public SourceBinder()
    {
    }

    internal void Attach(int index, BindingSource source)
    {
        this.source = source;
        this.index = index;

        var image = source.d() as IVisitor;
        // The token is reset first, so Detach does nothing unless this attachment ran the
        // callback.
        this.token = Guid.Empty;
        if (image == null)
        {
            return;
        }

        var cache = image.Visit();
        if (cache != null)
        {
            this.token = source.sFiFd();
            cache(index, source);
        }

        StateSynchronizer.d(((BindingSource)image).grs, source.grs);
    }

    internal void Detach()
    {
        if (this.token != Guid.Empty)
        {
            this.source.sFiFd(this.token);
        }
    }
}
