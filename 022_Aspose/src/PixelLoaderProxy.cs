using Aspose.PSD;

/// <summary>
/// Wraps another partial ARGB32 pixel loader and forwards each Process call to it, passing the
/// area, pixel array and points through unchanged.
/// </summary>
internal sealed class PixelLoaderProxy : IPartialArgb32PixelLoader
{
    private readonly IPartialArgb32PixelLoader pixelLoader;

    public PixelLoaderProxy(IPartialArgb32PixelLoader pixelLoader)
    {
        this.pixelLoader = pixelLoader;
    }

    public void Process(Rectangle area, int[] pixels, Point desLocation, Point src)
    {
        this.pixelLoader.Process(area, pixels, desLocation, src);
    }
}
