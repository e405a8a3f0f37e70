/*
 * The constructor builds a registry and a loader helper from the channel source and saves a
 * transform matrix taken from Host.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.FillLayers;

internal abstract class ImageLoadingBase : ImageContextBase
{
    protected ImageRegistry Registry;
    protected ImageLoaderHelper Loader;
    private readonly TransformMatrix transform;

    internal ImageLoadingBase(ChannelSource source) : base(source)
    {
        Registry = new ImageRegistry(source);
        // Host is set by the base constructor, which runs first. Registry is created before this
        // line because the helper receives it.
        Loader = new ImageLoaderHelper(Host, Registry, this);
        transform = Host.aeyu().aecp().afhf().adgh();
    }
}
