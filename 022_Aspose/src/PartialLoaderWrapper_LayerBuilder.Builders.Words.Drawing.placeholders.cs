/*
 * Wraps a raster image and a partial ARGB32 pixel loader. Construction, every Process call and
 * managed-resource release each hand this wrapper, plus any arguments, to the host instance's rjh
 * together with the embedded resource stream. All the work is done by those calls.
 */
using Aspose.PSD;

internal sealed class PartialLoaderWrapper : DisposableObject, IPartialArgb32PixelLoader
{
    private readonly IPartialArgb32PixelLoader innerLoader;
    private readonly RasterImage sourceImage;

    public PartialLoaderWrapper(RasterImage image, IPartialArgb32PixelLoader pixelLoader)
    {
        innerLoader = pixelLoader;
        sourceImage = image;
        Register();
    }

    public IPartialArgb32PixelLoader GetLoader()
    {
        return innerLoader;
    }

    public RasterImage GetImage()
    {
        return sourceImage;
    }

    public void Process(Rectangle area, int[] values, Point srcTopLeft, Point dstTopLeft)
    {
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", new object[]{this, area, values, srcTopLeft, dstTopLeft});
    }

    protected override void ReleaseManagedResources()
    {
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", new object[]{this});
    }

    private void Register()
    {
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", new object[]{this});
    }
}
