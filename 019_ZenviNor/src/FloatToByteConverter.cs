/*
 * Turns rows of 32-bit float samples into 3-byte gray pixels. Each float is read with BitConverter
 * in machine byte order, cast to byte with the fraction dropped (200.7 becomes 200) and written
 * three times.
 */
using System;

internal sealed class FloatToByteConverter : PixelRowWriter
{
    protected override void ConvertFloatRows(byte[] toData, int displayIndex, int width, int bytePlanes, int height, byte[] outValue, int fromIndex, int stride)
    {
        for (int num = 0; num < height; num++)
        {
            int num2 = displayIndex + TargetStride * num;
            int valueIndex = num * stride + fromIndex;
            for (int i = 0; i < bytePlanes; i++)
            {
                byte value = (byte)BitConverter.ToSingle(toData, num2);
                outValue[valueIndex++] = value;
                outValue[valueIndex++] = value;
                outValue[valueIndex++] = value;
                num2 += 4;
            }
        }
    }
}
