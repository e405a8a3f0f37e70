/*
 * Converts four-byte pixels to four output bytes in blue, green, red, alpha order. Each input byte
 * becomes 1 - v / 255, and each color is 255 × (1 - channel) × (1 - k), clamped to 0–255 and
 * truncated. Alpha is written as 255, and source rows are ctpw bytes apart.
 */
using System;

internal sealed class CmykToRgbRowConverter : PixelConverterBase
{
    public CmykToRgbRowConverter()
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
            int sourceRowStart = sourceIndex + this.ctpw * row;
            int resultIndex = row * resultingWidth + resultingArrayIndex;
            int sourceOffset = sourceRowStart;
            for (int column = 0; column < rectWidth; ++column)
            {
                double cyan = 1.0 - (double)sourceArray[sourceOffset++] / (double)byte.MaxValue;
                double magenta = 1.0 - (double)sourceArray[sourceOffset++] / (double)byte.MaxValue;
                double yellow = 1.0 - (double)sourceArray[sourceOffset++] / (double)byte.MaxValue;
                double black = 1.0 - (double)sourceArray[sourceOffset++] / (double)byte.MaxValue;
                // Blue comes from the third input byte and red from the first. For example, input
                // bytes 255, 0, 255, 255 give blue 255, green 0, red 255.
                resultingArray[resultIndex++] = (byte)Math.Max(0.0, Math.Min((double)byte.MaxValue, 255.0 * (1.0 - yellow) * (1.0 - black)));
                resultingArray[resultIndex++] = (byte)Math.Max(0.0, Math.Min((double)byte.MaxValue, 255.0 * (1.0 - magenta) * (1.0 - black)));
                resultingArray[resultIndex++] = (byte)Math.Max(0.0, Math.Min((double)byte.MaxValue, 255.0 * (1.0 - cyan) * (1.0 - black)));
                resultingArray[resultIndex++] = byte.MaxValue;
            }
        }
    }
}
