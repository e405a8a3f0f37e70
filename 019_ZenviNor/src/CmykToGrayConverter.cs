/*
 * Converts rows of 4-byte CMYK pixels into 2-byte pixels: a gray value followed by 255. Each byte
 * is read as an inverted ink, so each RGB channel equals 255 × (byte/255) × (fourth byte/255).
 * Gray is then the Rec. 709 sum 0.2126 R + 0.7152 G + 0.0722 B, truncated. Source rows step by
 * TargetStride; destination rows step by lColorCount from indexV.
 */
using System;

internal sealed class CmykToGrayConverter : PixelRowWriter
{
    protected override void ConvertCmykToGray(byte[] fromIndex, int dataIndex, int colorPlanes, int l, int count, byte[] colorValue, int indexV, int lColorCount)
    {
        for (int num = 0; num < count; num++)
        {
            int num2 = dataIndex + TargetStride * num;
            int valueIndex = num * lColorCount + indexV;
            int num4 = num2;
            for (int i = 0; i < l; i++)
            {
                double c = 1.0 - (double)(int)fromIndex[num4++] / 255.0;
                double num5 = 1.0 - (double)(int)fromIndex[num4++] / 255.0;
                double y = 1.0 - (double)(int)fromIndex[num4++] / 255.0;
                double num6 = 1.0 - (double)(int)fromIndex[num4++] / 255.0;
                double r = Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - c) * (1.0 - num6)));
                double g = Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - num5) * (1.0 - num6)));
                double b = Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - y) * (1.0 - num6)));
                colorValue[valueIndex++] = (byte)(0.2126 * r + 0.7152 * g + 0.0722 * b);
                colorValue[valueIndex++] = byte.MaxValue;
            }
        }
    }
}
