/*
 * Converts rows of CMY source pixels into 4-byte blue, green, red, alpha destination pixels.
 * Source rows are TargetStride apart and destination rows are destStride apart.
 */
using System;

internal sealed class CmykToBgraConverter : PixelRowWriter
{
    protected override void ConvertCmykRows(byte[] source, int sourceOffset, int sourceOffsetX,
             int width, int height, byte[] dest, int destOffset, int destStride)
    {
        int destinationOffset;
        for (int i = 0; i < height; i++)
        {
            int rowOffset = sourceOffset + TargetStride * i;
            destinationOffset = i * destStride + destOffset;
            int oneBytePerChannelPixel = rowOffset;
            for (int o = 0; o < width; o++)
            {
                byte c = source[oneBytePerChannelPixel++];
                byte m = source[oneBytePerChannelPixel++];
                byte y = source[oneBytePerChannelPixel++];
                // Three bytes are read per pixel. Any further bytes up to BitsPerPixel are
                // skipped, so 32 bits per pixel skips one byte and 24 skips none.
                int bitsPerChannel = (BitsPerPixel - 24) / 8;
                oneBytePerChannelPixel += bitsPerChannel;
                // All-zero input must be handled here, because r, g and b all become 1, so u is 1
                // and the division below would be 0/0.
                if (c == 0 && m == 0 && y == 0)
                {
                    dest[destinationOffset++] = 0x0; // Blue value
                    dest[destinationOffset++] = 0x0; // Green value
                    dest[destinationOffset++] = 0x0; // RED value
                    dest[destinationOffset++] = 0x0; // Alpha value
                    continue;
                }

                // This gives the same result the formula yields for u = 0 with r, g and b at 0,
                // without doing the arithmetic.
                if (c == 255 && m == 255 && y == 255)
                {
                    dest[destinationOffset++] = 0xff; // Blue value
                    dest[destinationOffset++] = 0xff; // Green value
                    dest[destinationOffset++] = 0xff; // RED value
                    dest[destinationOffset++] = 0xff; // Alpha value
                    continue;
                }

                // Worked example: c=0, m=128, y=255 gives r=1, g≈0.498, b=0 and u=0, so the output
                // is blue 255, green 128, red 0, alpha 255. Equal inputs of 100 give u≈0.608 and
                // all four outputs 100.
                double r = 1 - (c / 255.0);
                double g = 1 - (m / 255.0);
                double b = 1 - (y / 255.0);

                double u = Math.Min(Math.Min(Math.Min(1, b), g), r);
                b = (b - u) / (1 - u);
                g = (g - u) / (1 - u);
                r = (r - u) / (1 - u);

                // Clamping to 0..255 keeps the byte casts from wrapping if rounding pushes a value
                // slightly out of range.
                byte newblue = (byte)Math.Max(0, Math.Min(255, 255 * (1 - b) * (1 - u)));
                byte newgreen = (byte)Math.Max(0, Math.Min(255, 255 * (1 - g) * (1 - u)));
                byte newred = (byte)Math.Max(0, Math.Min(255, 255 * (1 - r) * (1 - u)));
                byte newalpha = (byte)Math.Max(0, Math.Min(255, 255 * (1 - u)));
                dest[destinationOffset++] = newblue; // Blue value
                dest[destinationOffset++] = newgreen; // Green value
                dest[destinationOffset++] = newred; // RED value
                dest[destinationOffset++] = newalpha; // Alpha value
            }
        }
    }
}
