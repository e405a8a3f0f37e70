/*
 * Lets a 64-bit partial pixel loader also be passed where a 32-bit loader is expected: both
 * Process and Process64 forward their arguments unchanged to the wrapped loader, which the
 * constructor stores without a null check.
 */
using SelneNo;

internal sealed class PartialPixelLoaderAdapter : IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
    private readonly IPartialArgb64PixelLoader innerLoader;

    public PartialPixelLoaderAdapter(IPartialArgb64PixelLoader innerLoader)
    {
        this.innerLoader = innerLoader;
    }

    public void Process(Rectangle rectangle, int[] pixels, Point start, Point end)
    {
        innerLoader.Process(rectangle, pixels, start, end);
    }

    public void Process64(Rectangle rectangle, long[] pixels, Point start, Point end)
    {
        innerLoader.Process64(rectangle, pixels, start, end);
    }
}
