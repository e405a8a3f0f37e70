/*
 * Converts interleaved three-byte YCbCr pixels to four bytes each, first to RGB by the JFIF
 * equations and then to CMYK. It walks the whole source from index 0 and fills the destination
 * from index 0.
 */
using System;

internal sealed class YcckToCmykConverter2 : PixelFormatConverter
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int startColumn, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int destIndex = 0;
        for (int sourceIndex = 0; sourceIndex < source.Length; sourceIndex += 3)
        {
            byte luma = source[sourceIndex];
            short cb = source[sourceIndex + 1];
            short cr = source[sourceIndex + 2];

            float red = (float)(luma + 1.402 * (cr - 128));
            float green = (float)(luma - 0.34414 * (cb - 128) - 0.71414 * (cr - 128));
            float blue = (float)(luma + 1.772 * (cb - 128));

            // Ink amounts are inverted channel values and are not clamped, so a red outside 0 to
            // 255 gives a cyan below 0 or above 1.
            float cyan = 1 - (red / 255f);
            float magenta = 1 - (green / 255f);
            float yellow = 1 - (blue / 255f);

            float black = System.Math.Min(System.Math.Min(System.Math.Min(1, cyan), magenta), yellow);

            // Pure black, such as RGB 0,0,0 where every ink is 1, would divide by zero below, so
            // the inks are zeroed instead.
            if (Math.Abs(black - 1.0) < 0.001)
            {
                yellow = magenta = cyan = 0;
            }
            else
            {
                cyan = (cyan - black) / (1 - black);
                magenta = (magenta - black) / (1 - black);
                yellow = (yellow - black) / (1 - black);
            }

            // Clamping to the range 0 to 255 before the cast keeps out-of-range floats within byte
            // range.
            destination[destIndex++] = (byte)(System.Math.Max(0f, System.Math.Min(255f, 255 * (1 - cyan) * (1 - black))));
            destination[destIndex++] = (byte)(System.Math.Max(0f, System.Math.Min(255f, 255 * (1 - magenta) * (1 - black))));
            destination[destIndex++] = (byte)(System.Math.Max(0f, System.Math.Min(255f, 255 * (1 - yellow) * (1 - black))));
            destination[destIndex++] = (byte)(System.Math.Max(0f, System.Math.Min(255f, 255 * (1 - black))));
        }
    }
}
