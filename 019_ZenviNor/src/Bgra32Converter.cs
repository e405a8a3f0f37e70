/*
 * Turns four-byte-per-pixel bitmap data, stored as blue, green, red and a fourth byte, into packed
 * int pixels. One case is special: Rgb compression with an info header of exactly type
 * ExtendedHeaderBlock whose GetChecksum returns 40. In that case ConvertPixels ignores the fourth
 * byte and forces alpha to 255, and FixAlphaChannel writes 255 into every fourth byte. In every
 * other case the fourth byte becomes the alpha.
 */
using ZenviNor;
using ZenviNor.FileFormats.Bmp;

internal sealed class Bgra32Converter : BitmapRenderer
{
    public override void ConvertPixels(int[] pixels, byte[] data, Rectangle area, int stride)
    {
        int pixelCount = area.Width * area.Height;
        int sourceIndex = 0;
        int targetIndex = 0;
        if (GetHeader().GetCompression() == BitmapCompression.Rgb
            && GetHeader().GetInfoHeader().GetType() == typeof(ExtendedHeaderBlock)
            && GetHeader().GetInfoHeader().GetChecksum() == 40u)
        {
            for (int i = 0; i < pixelCount; i++)
            {
                byte blue = data[sourceIndex++];
                byte green = data[sourceIndex++];
                byte red = data[sourceIndex++];
                sourceIndex++;
                // The fourth byte is skipped above, so for example bytes 10, 20, 30, x give
                // 0xFF1E140A.
                pixels[targetIndex++] = unchecked((int)0xFF000000) | red << 16 | green << 8 | blue;
            }

            return;
        }

        for (int i = 0; i < pixelCount; i++)
        {
            byte blue = data[sourceIndex++];
            byte green = data[sourceIndex++];
            byte red = data[sourceIndex++];
            pixels[targetIndex++] = data[sourceIndex++] << 24 | red << 16 | green << 8 | blue;
        }
    }

    public override void FixAlphaChannel(byte[] data)
    {
        if (GetHeader().GetCompression() == BitmapCompression.Rgb
            && GetHeader().GetInfoHeader().GetType() == typeof(ExtendedHeaderBlock)
            && GetHeader().GetInfoHeader().GetChecksum() == 40u)
        {
            // Index 3 is the fourth byte of the first pixel, and each step of 4 moves to the next
            // pixel's fourth byte.
            for (int i = 3; i < data.Length; i += 4)
            {
                data[i] = 255;
            }
        }
    }
}
