/*
 * Callback for the presentation library that logs each external resource URI at trace level and
 * returns Skip, so the loader does not fetch the resource.
 */
using System;
using System.Diagnostics;

#pragma warning disable
internal sealed class ResourceLoadingHandler : Aspose.Slides.IResourceLoadingCallback
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly GalnoRas.Viewer.Logging.ILogger _plog;

    public ResourceLoadingHandler(GalnoRas.Viewer.Logging.ILogger plog)
    {
        this._plog = plog;
    }

    public Aspose.Slides.ResourceLoadingAction ResourceLoading(Aspose.Slides.IResourceLoadingArgs args)
    {
        this._plog.Trace(string.Format("Skip loading external resource; URI {0}.", args.Uri));

        return Aspose.Slides.ResourceLoadingAction.Skip;
    }
}
