/*
 * Forwards each Process call to every wrapped loader, in array order, with identical arguments.
 */
using Aspose.PSD;

internal sealed class CompositePixelLoader : IPartialArgb32PixelLoader
{
    private readonly IPartialArgb32PixelLoader[] loaders;

    public CompositePixelLoader(IPartialArgb32PixelLoader[] loaders)
    {
        this.loaders = loaders;
    }

    public void Process(Rectangle sourceRectangle, int[] pixels, Point sourceTopLeft, Point destinationTopLeft)
    {
        foreach (IPartialArgb32PixelLoader loader in loaders)
        {
            // All loaders share one pixel array, so a write by one loader is visible to the
            // loaders after it.
            loader.Process(sourceRectangle, pixels, sourceTopLeft, destinationTopLeft);
        }
    }
}
