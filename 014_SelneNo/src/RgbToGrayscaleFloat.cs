/*
 * Converts four-byte pixels, read as blue, green, red and an ignored fourth byte, into one float
 * luminance each: 0.2126 R + 0.7152 G + 0.0722 B. Each float is written as four bytes in machine
 * byte order. The range stays 0–255, so white gives about 255.0.
 */
using System;

internal sealed class RgbToGrayscaleFloat : PixelRowConverterBase
{
    protected override void ConvertScanline(byte[] source, int sourceOffset, int sourceCount, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceRow = sourceOffset + this.ackr * row;
            int target = row * destinationStride + destinationOffset;
            int index = sourceRow;
            for (int i = 0; i < width; i++)
            {
                byte blue = source[index++];
                byte green = source[index++];
                byte red = source[index++];
                index++;
                float value = 0.2126f * (float)red + 0.7152f * (float)green + 0.0722f * (float)blue;
                byte[] bytes = BitConverter.GetBytes(value);
                Buffer.BlockCopy(bytes, 0, destination, target, bytes.Length);
                target += bytes.Length;
            }
        }
        return;
    }
}
