/*
 * Wraps another partial ARGB32 pixel loader and forwards every Process call to it with the same
 * arguments.
 */
using SelneNo;

internal sealed class PassThroughPixelLoader : IPartialArgb32PixelLoader
{
    private readonly IPartialArgb32PixelLoader pixelLoader;

    public PassThroughPixelLoader(IPartialArgb32PixelLoader pixelLoader)
    {
        this.pixelLoader = pixelLoader;
    }

    public void Process(Rectangle srcBounds, int[] srcPixels, Point dstLocation, Point srcStart)
    {
        pixelLoader.Process(srcBounds, srcPixels, dstLocation, srcStart);
    }
}
