/*
 * Converts four-channel CMYK bytes, or five with a trailing alpha, into four output bytes per
 * pixel. Each input byte is first inverted, so 255 means no ink.
 */
using System;

internal sealed class CmykToRgb : PixelConverter
{
    protected override void ConvertBytes(byte[] source, int sourceOffset, int sourceLeft, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        bool hasAlpha = SourceFormat.ChannelsCount == 5;
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int targetIndex = row * destinationStride + destinationOffset;
            for (int pixel = 0; pixel < width; pixel++)
            {
                // Example: C, M and Y bytes of 255 with a K byte of 128 give cyan 0 and black
                // about 0.498. All three color outputs then become 255 × 1 × 0.502, which is 128.
                double cyan = 1d - source[sourceIndex++] / 255d;
                double magenta = 1d - source[sourceIndex++] / 255d;
                double yellow = 1d - source[sourceIndex++] / 255d;
                double black = 1d - source[sourceIndex++] / 255d;
                // The outputs are written in reverse channel order: the first byte comes from
                // yellow (the third input channel) and the third from cyan.
                destination[targetIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                destination[targetIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                destination[targetIndex++] = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                // With only four channels there is no alpha byte to read, so 255 is written.
                destination[targetIndex++] = hasAlpha ? source[sourceIndex++] : (byte)255;
            }
        }
    }
}
