/*
 * Converts rows of packed three-channel pixels into four-byte output pixels, with any padding
 * bytes beyond the first three skipped. It uses the inherited Stride to find each input row and
 * resStride to place each output row. Inputs of all zero or all 255 bytes are copied straight
 * through. Other inputs go through the CMY to CMYK math shown.
 */
using System;

internal sealed class CmykToRgbaConverter : CmykPixelConverter
{
    protected override void ConvertPixels(byte[] data, int dataOffset, int size, int width, int height, byte[] dataRes, int resOffset, int resStride)
    {
        int offset;
        double black;
        int index;
        for (int i = 0; i < height; i++)
        {
            int rowStart = dataOffset + Stride * i;
            offset = i * resStride + resOffset;
            index = rowStart;

            for (int j = 0; j < width; j++)
            {
                byte first = data[index++];
                byte second = data[index++];
                byte third = data[index++];
                // Bytes beyond 24 bits are skipped; e.g. BitsPerPixel 32 gives (32 - 24) / 8 = 1
                // skipped byte per pixel.
                int padding = (BitsPerPixel - 24) / 8;
                index += padding;

                // Taking this branch for all-zero input also keeps black below 1 in the last
                // branch, so 1 - black is never zero there.
                if (first == 0 && second == 0 && third == 0)
                {
                    dataRes[offset++] = 0;
                    dataRes[offset++] = 0;
                    dataRes[offset++] = 0;
                    dataRes[offset++] = 0;
                }
                else if (first == 255 && second == 255 && third == 255)
                {
                    dataRes[offset++] = 255;
                    dataRes[offset++] = 255;
                    dataRes[offset++] = 255;
                    dataRes[offset++] = 255;
                }
                else
                {
                    double yellow = 1d - first / 255d;
                    double magenta = 1d - second / 255d;
                    double cyan = 1d - third / 255d;
                    // Worked through, red reduces to 255 * (1 - cyan) before normalising, so it is
                    // close to the third byte. Green is close to the second byte and blue to the
                    // first. Alpha, 255 * (1 - black), is close to the largest of the three bytes.
                    // The byte casts truncate, so results can come out one lower.
                    black = Math.Min(Math.Min(Math.Min(1d, cyan), magenta), yellow);
                    cyan = (cyan - black) / (1d - black);
                    magenta = (magenta - black) / (1d - black);
                    yellow = (yellow - black) / (1d - black);

                    var red = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                    var green = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                    var blue = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                    var apha8Bit = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - black)));

                    dataRes[offset++] = red;
                    dataRes[offset++] = green;
                    dataRes[offset++] = blue;
                    dataRes[offset++] = apha8Bit;
                }
            }
        }
    }
}
