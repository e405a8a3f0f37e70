/*
 * Abstract base for GIF block loaders. Subclasses decide in CanLoad whether a stream fits and
 * build the block in Load, while the base keeps the progress handler stored by awip and exposes it
 * through IProgressSource.
 */
using SelneNo;
using SelneNo.FileFormats.Gif;

internal abstract class GifBlockLoaderBase : IGifBlockLoaderDescriptor, dxo, IProgressSource
{
    private ProgressEventHandler progressEventHandler;

    protected GifBlockLoaderBase()
    {
    }

    public abstract bool CanLoad(StreamContainer stream);

    public abstract IGifBlock Load(StreamContainer stream, IColorPalette palette);

    ProgressEventHandler IProgressSource.ProgressEventHandler
    {
        get
        {
            return this.progressEventHandler;
        }
    }

    void dxo.awip(ProgressEventHandler handler)
    {
        this.progressEventHandler = handler;
    }
}
