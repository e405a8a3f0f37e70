/*
 * Reads one 32-bit float per pixel and casts it to a byte, truncating e.g. 12.9 to 12. It writes
 * that value to three output bytes. Rows start at Stride in the input and resStride in the output.
 */
using System;

internal sealed class FloatToRgbConverter : PixelConverter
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

                srcIndex += 4;
            }
        }
    }
}
