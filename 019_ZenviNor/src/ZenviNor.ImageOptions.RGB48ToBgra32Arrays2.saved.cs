/*
 * Converts pixels to three output bytes through the static table ekmy. Red, green and blue are
 * first derived as 255 × (1 - c) × (1 - k), clamped and truncated. Each output byte then sums
 * three table entries, one per color, and shifts the sum right 16 bits. Pixels are
 * ColorModelInfo.ChannelsCount bytes apart, only the first four channels are read, and source rows
 * are ctpw bytes apart.
 */
using System;

internal sealed partial class CmykToRgb16Converter : LookupConverterBase
{
    public CmykToRgb16Converter()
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
            for (int column = 0; column < rectWidth; ++column)
            {
                // The offset is recomputed from the column for each pixel, so any channels past
                // the fourth are stepped over.
                int sourceOffset = column * this.ColorModelInfo.ChannelsCount + sourceRowStart;
                double cyan = 1.0 - (double)sourceArray[sourceOffset++] / (double)byte.MaxValue;
                double magenta = 1.0 - (double)sourceArray[sourceOffset++] / (double)byte.MaxValue;
                double yellow = 1.0 - (double)sourceArray[sourceOffset++] / (double)byte.MaxValue;
                double black = 1.0 - (double)sourceArray[sourceOffset++] / (double)byte.MaxValue;
                byte red = (byte)Math.Max(0.0, Math.Min((double)byte.MaxValue, 255.0 * (1.0 - cyan) * (1.0 - black)));
                byte green = (byte)Math.Max(0.0, Math.Min((double)byte.MaxValue, 255.0 * (1.0 - magenta) * (1.0 - black)));
                byte blue = (byte)Math.Max(0.0, Math.Min((double)byte.MaxValue, 255.0 * (1.0 - yellow) * (1.0 - black)));
                // Each color indexes its own 256-entry segment of ekmy: offsets 0, 256, 512 for
                // the first output, 768, 1024, 1280 for the second, and 1280, 1536, 1792 for the
                // third. The table must therefore hold at least 2048 entries. The sum is taken as
                // a long before the shift, and the cast keeps only the low byte.
                resultingArray[resultIndex++] = (byte)((long)CmykToRgb16Converter.ekmy[(int)red] + (long)CmykToRgb16Converter.ekmy[(int)green + 256] + (long)CmykToRgb16Converter.ekmy[(int)blue + 512] >> 16);
                resultingArray[resultIndex++] = (byte)((long)CmykToRgb16Converter.ekmy[(int)red + 768] + (long)CmykToRgb16Converter.ekmy[(int)green + 1024] + (long)CmykToRgb16Converter.ekmy[(int)blue + 1280] >> 16);
                resultingArray[resultIndex++] = (byte)((long)CmykToRgb16Converter.ekmy[(int)red + 1280] + (long)CmykToRgb16Converter.ekmy[(int)green + 1536] + (long)CmykToRgb16Converter.ekmy[(int)blue + 1792] >> 16);
            }
        }
    }
}
