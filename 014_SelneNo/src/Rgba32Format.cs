/*
 * Pixel writer that reports its format as 32-bit RGBA.
 */
using SelneNo;

internal sealed class Rgba32Format : GrayscalePixelWriter2
{
    public override PixelDataFormat GetPixelFormat()
    {
        return PixelDataFormat.Rgba32Bpp;
    }
}
