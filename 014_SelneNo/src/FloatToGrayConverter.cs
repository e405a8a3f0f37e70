/*
 * Reads each pixel as a four-byte float in the platform's byte order, truncates it to a byte and
 * writes it three times. Four source bytes therefore give three dest bytes, and 128.7f becomes
 * 128, 128, 128.
 */
using System;

internal sealed class FloatToGrayConverter : PixelRowConverter3
{
    protected override void ConvertFloatToGray(byte[] data, int offset, int width, int count, int height, byte[] dest, int destIndex, int rowStride)
    {
        int destPos;
        for (int i = 0; i < height; i++)
        {
            int start = offset + TargetStride * i;
            int destOffset = i * rowStride + destIndex;

            destPos = destOffset;
            int cntr = start;
            for (int j = 0; j < width; j++)
            {
                byte pixel = (byte)BitConverter.ToSingle(data, cntr);
                dest[destPos++] = pixel;
                dest[destPos++] = pixel;
                dest[destPos++] = pixel;
                cntr += 4;
            }
        }
    }
}
