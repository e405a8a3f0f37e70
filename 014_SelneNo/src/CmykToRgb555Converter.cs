/*
 * Converts rows of 4-byte inverted CMYK pixels into 2-byte little-endian RGB 5-5-5 pixels, with
 * blue in bits 0–4, green in bits 5–9, red in bits 10–14 and bit 15 left zero.
 */
using System;

/// <summary>
/// Converts inverted CMYK pixels into 16-bit RGB 5-5-5 pixels.
/// </summary>
internal sealed class CmykToRgb555Converter : RowConverterBase
{
    ///<inheritdoc/>
    protected override void ConvertPixels(byte[] inData, int inOffset, int inSize, int width, int height, byte[] outData, int outOffset, int outStride)
    {
        int inputIndex;

        for (int y = 0; y < height; y++)
        {
            int rowStart = inOffset + this.inputStride * y;
            int outputIndex = y * outStride + outOffset;

            for (int x = 0; x < width; x++)
            {
                inputIndex = x * 4 + rowStart;

                double cyan = 1d - inData[inputIndex++] / 255d;
                double magenta = 1d - inData[inputIndex++] / 255d;
                double yellow = 1d - inData[inputIndex++] / 255d;
                double black = 1d - inData[inputIndex] / 255d;

                // Because each channel was inverted on reading, red equals C·K/255 in raw bytes: C
                // 255 with K 255 gives 255, and C 128 with K 255 gives 128.
                byte red = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                byte green = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                byte blue = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));

                // Dividing by 255/31 and adding 0.5 rounds 0–255 into 0–31: 128 gives 16.06, kept
                // as 16, and 255 gives 31.
                int pixel = (31 & (int)(blue / 8.225806451612904 + 0.5))
                    | ((31 & (int)(green / 8.225806451612904 + 0.5)) << 5)
                    | ((31 & (int)(red / 8.225806451612904 + 0.5)) << 10);

                // The low byte is written first, then the high byte.
                outData[outputIndex++] = (byte)pixel;
                outData[outputIndex++] = (byte)((pixel & 0xFF00) >> 8);
            }
        }
    }
}
