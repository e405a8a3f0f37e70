/*
 * Decodes pixels stored as three bytes in blue, green, red order into packed ints, with alpha
 * forced to 0xFF.
 */
using ZenviNor;

/// <summary>
/// Decodes 24-bit BGR rows into opaque ARGB pixels.
/// </summary>
internal sealed class Rgb24Decoder : BitmapRenderer
{
    public override void DecodePixels(int[] pixels, byte[] data, Rectangle bounds, int stride)
    {
        int index = 0;
        int width = bounds.Width;
        int height = bounds.Height;
        for (int y = 0; y < height; y++)
        {
            // Each row starts at stride * y, so padding past width * 3 bytes is skipped, while
            // output pixels are written back to back.
            int offset = stride * y;
            for (int x = 0; x < width; x++)
            {
                byte blue = data[offset++];
                byte green = data[offset++];
                byte red = data[offset++];
                pixels[index++] = unchecked((int)0xFF000000) | red << 16 | green << 8 | blue;
            }
        }
    }
}
