/*
 * Reads three bytes per pixel in blue, green, red order and writes one four-byte float per pixel:
 * 0.2126 red + 0.7152 green + 0.0722 blue. BitConverter uses the machine's byte order for that
 * float. For example, blue 0, green 0, red 255 gives about 54.21.
 */
using System;

internal sealed class RgbToFloatGrayConverter : PixelConverter
{
    protected override void ConvertPixels(byte[] data, int offset, int size, int width, int height, byte[] dataRes, int resOffset, int resStride)
    {
        int index;
        for (int i = 0; i < height; i++)
        {
            int rowStart = offset + Stride * i;

            var resultIndex = i * resStride + resOffset;
            index = rowStart;

            for (int j = 0; j < width; j++)
            {
                byte blue = data[index++];
                byte green = data[index++];
                byte red = data[index++];

                float result = 0.2126f * red + 0.7152f * green + 0.0722f * blue;
                var resultBuffer = BitConverter.GetBytes(result);
                Buffer.BlockCopy(resultBuffer, 0, dataRes, resultIndex, resultBuffer.Length);
                resultIndex += resultBuffer.Length;
            }
        }
    }
}
