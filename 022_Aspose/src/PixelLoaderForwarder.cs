/*
 * Forwards each Process call to EmbeddedResourceHost, packing this instance, the rectangle, the
 * pixels and both points into an argument array passed with a resource stream and a string key.
 */
using Aspose.PSD;

internal sealed class PixelLoaderForwarder : IPartialArgb32PixelLoader
{

    public PixelLoaderForwarder(IPartialArgb32PixelLoader loader)
    {
        this.innerLoader = loader;
    }

    public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        object[] array1 = new object[5];
        array1[0] = this;
        array1[1] = rectangle;
        array1[2] = pixels;
        array1[3] = start;
        array1[4] = end;
        EmbeddedResourceHost.GetHostInstance().Invoke(EmbeddedResourceHost.GetResourceStream(), "c;IYA;c6KJ", array1);
    }

    private readonly IPartialArgb32PixelLoader innerLoader;
}
