/*
 * Converts pixels to three output bytes through the instance table bqdg. Red, green and blue are
 * derived as 255 × (1 - c) × (1 - k), clamped and truncated. Each output byte then sums three
 * table entries, one per color, and shifts the sum right 16 bits. Pixels are
 * ChannelCount.GetChannelCount() bytes apart and source rows bdda bytes apart.
 */
using System;

internal sealed class CmykToRgb555Converter2 : BitmapConverterBase
{
    public CmykToRgb555Converter2()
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
            int sourceRowStart = sourceIndex + this.bdda * row;
            int resultIndex = row * resultingWidth + resultingArrayIndex;
            for (int column = 0; column < rectWidth; ++column)
            {
                // The offset is recomputed from the column for each pixel, so channels past the
                // fourth are never read.
                int sourceOffset = column * this.ChannelCount.GetChannelCount() + sourceRowStart;
                double cyan = 1.0 - (double)sourceArray[sourceOffset++] / (double)byte.MaxValue;
                double magenta = 1.0 - (double)sourceArray[sourceOffset++] / (double)byte.MaxValue;
                double yellow = 1.0 - (double)sourceArray[sourceOffset++] / (double)byte.MaxValue;
                double black = 1.0 - (double)sourceArray[sourceOffset] / (double)byte.MaxValue;
                byte red = (byte)Math.Max(0.0, Math.Min((double)byte.MaxValue, 255.0 * (1.0 - cyan) * (1.0 - black)));
                byte green = (byte)Math.Max(0.0, Math.Min((double)byte.MaxValue, 255.0 * (1.0 - magenta) * (1.0 - black)));
                byte blue = (byte)Math.Max(0.0, Math.Min((double)byte.MaxValue, 255.0 * (1.0 - yellow) * (1.0 - black)));
                // The segment offsets are 0, 256, 512 for the first output, then 768, 1024, 1280,
                // then 1280, 1536, 1792. A color value of 255 therefore reaches index 2047, so
                // bqdg needs at least 2048 entries.
                resultingArray[resultIndex++] = (byte)((long)this.bqdg[(int)red] + (long)this.bqdg[(int)green + 256] + (long)this.bqdg[(int)blue + 512] >> 16);
                resultingArray[resultIndex++] = (byte)((long)this.bqdg[(int)red + 768] + (long)this.bqdg[(int)green + 1024] + (long)this.bqdg[(int)blue + 1280] >> 16);
                resultingArray[resultIndex++] = (byte)((long)this.bqdg[(int)red + 1280] + (long)this.bqdg[(int)green + 1536] + (long)this.bqdg[(int)blue + 1792] >> 16);
            }
        }
    }
}
