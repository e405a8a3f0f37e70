/*
 * Converts rows of 4-byte CMYK pixels into 3-byte color pixels, reading each byte as an inverted
 * ink so a channel equals 255 × (byte/255) × (fourth byte/255). Output order is reversed: the
 * third input byte's value is written first and the first input byte's value last. Source rows
 * advance by DestStride; destination rows start at row × cIndex + toIndex.
 */
using System;

internal sealed class CmykToRgbConverter4 : PixelFormatConverter
{
    protected override void ConvertCmykToRgb(byte[] toBuffer, int fromIndex, int rColorIndex, int aBuffer, int index, byte[] toBuffer2, int toIndex, int cIndex)
    {
        int pIndex = fromIndex;
        for (int row = 0; row < index; row++)
        {
            int num = row * cIndex + toIndex;
            int num2 = pIndex;
            for (int i = 0; i < aBuffer; i++)
            {
                double num3 = 1.0 - (double)(int)toBuffer[num2++] / 255.0;
                double num4 = 1.0 - (double)(int)toBuffer[num2++] / 255.0;
                double num5 = 1.0 - (double)(int)toBuffer[num2++] / 255.0;
                double num6 = 1.0 - (double)(int)toBuffer[num2++] / 255.0;
                toBuffer2[num++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - num5) * (1.0 - num6)));
                toBuffer2[num++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - num4) * (1.0 - num6)));
                toBuffer2[num++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - num3) * (1.0 - num6)));
            }

            pIndex += DestStride;
        }
    }
}
