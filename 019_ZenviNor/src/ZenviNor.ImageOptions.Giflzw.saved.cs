/*
 * Converts four-byte pixels to two output bytes, gray then alpha. Each input byte becomes 1 - v /
 * 255, and each color is 255 × (1 - channel) × (1 - k), which equals the channel byte times the
 * fourth byte divided by 255. For example, bytes 255 and 128 give 128. Gray uses the Rec. 709 luma
 * weights and is truncated, and alpha is always 255.
 */
using System;

internal sealed class CmykToGrayRowConverter : FloatConverterBase
{
    public CmykToGrayRowConverter()
    {
    }

    protected override void ConvertRows(
      byte[] sourceArray,
      int sourceIndex,
      int sourceWidth,
      int rectWidth,
      int rectHeight,
      byte[] resultingArray,
      int resultingArrayIndex,
      int resultingWidth)
    {
        for (int row = 0; row < rectHeight; ++row)
        {
            // Source rows are bdda bytes apart, and output rows are resultingWidth bytes apart.
            int sourceRowStart = sourceIndex + this.bdda * row;
            int resultIndex = row * resultingWidth + resultingArrayIndex;
            int sourceOffset = sourceRowStart;
            for (int column = 0; column < rectWidth; ++column)
            {
                double cyan = 1.0 - (double)sourceArray[sourceOffset++] / 255.0;
                double magenta = 1.0 - (double)sourceArray[sourceOffset++] / 255.0;
                double yellow = 1.0 - (double)sourceArray[sourceOffset++] / 255.0;
                double black = 1.0 - (double)sourceArray[sourceOffset++] / 255.0;
                double red = Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - cyan) * (1.0 - black)));
                double green = Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - magenta) * (1.0 - black)));
                double blue = Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - yellow) * (1.0 - black)));
                resultingArray[resultIndex++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
                resultingArray[resultIndex++] = byte.MaxValue;
            }
        }
    }
}
