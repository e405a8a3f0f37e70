/*
 * Expands rows of 24-bit pixels into packed ARGB32 ints with full alpha.
 */
using SelneNo;

internal sealed class Rgb24ToArgb32Converter : BmpImageLoaderBase
{
    public override void FillArgb32Pixels(int[] destination, byte[] source, Rectangle area, int stride)
    {
        int index = 0;
        int width = area.Width;
        int height = area.Height;
        for (int y = 0; y < height; y++)
        {
            // Each row starts at stride * y, so any padding bytes at the end of a source row are
            // skipped. The destination is filled with no gaps.
            int offset = stride * y;
            for (int x = 0; x < width; x++)
            {
                // Source bytes come in blue, green, red order.
                byte blue = source[offset++];
                byte green = source[offset++];
                byte red = source[offset++];
                // -16777216 is 0xFF000000, so every output pixel is fully opaque.
                destination[index++] = -16777216 | red << 16 | green << 8 | blue;
            }
        }
    }
}
