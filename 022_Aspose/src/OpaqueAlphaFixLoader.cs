/*
 * Wraps another ARGB32 pixel loader, lets it fill the buffer, then passes every pixel whose alpha
 * byte is not 255 through muf.
 */
using System;
using Aspose.PSD;

internal sealed partial class OpaqueAlphaFixLoader : IPartialArgb32PixelLoader
{
    private readonly IPartialArgb32PixelLoader innerLoader;

    internal OpaqueAlphaFixLoader(IPartialArgb32PixelLoader innerLoader)
    {
        this.innerLoader = innerLoader;
    }

    public void Process(Rectangle rectangle, Int32[] pixels, Point start, Point end)
    {
        innerLoader.Process(rectangle, pixels, start, end);
        for (var i = 0; i < pixels.Length; i++)
        {
            // The int widens to long with sign extension, but the mask keeps only bits 24 to 31;
            // 0x80FF0000 has alpha 0x80 and is rewritten.
            if ((pixels[i] & (255L << 24)) != 255L << 24)
            {
                pixels[i] = muf(pixels[i]);
            }
        }
    }
}
