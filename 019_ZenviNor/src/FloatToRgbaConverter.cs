/*
 * Reads one 32-bit float per pixel, truncates it to a byte and writes it three times, followed by
 * an alpha byte of 255. Input rows advance by Stride and output rows by resStride.
 */
using System;

internal sealed class FloatToRgbaConverter : PixelConverter
{
    protected override void ConvertPixels(byte[] data, int offset, int size, int width, int height, byte[] dataRes, int resOffset, int resStride)
    {
        int dstIndex;
        for (int i = 0; i < height; i++)
        {
            int rowStart = offset + Stride * i;
            dstIndex = i * resStride + resOffset;
            int srcIndex = rowStart;

            byte value;
            for (int j = 0; j < width; j++)
            {
                value = (byte)BitConverter.ToSingle(data, srcIndex);

                dataRes[dstIndex++] = value;
                dataRes[dstIndex++] = value;
                dataRes[dstIndex++] = value;
                dataRes[dstIndex++] = 0xFF;

                srcIndex += 4;
            }
        }
    }
}
