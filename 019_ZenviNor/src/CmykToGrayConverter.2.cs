/*
 * Turns rows of four-byte CMYK pixels into one luma byte per pixel. It rebuilds RGB from the CMYK
 * values and weights the result with the BT.709 luma coefficients.
 */
using System;

internal sealed class CmykToGrayConverter : FloatConverterBase
{
    protected override void ConvertRows(byte[] source, int srcOffset, int byteCount, int width, int height, byte[] destin, int destOffset, int destLineOffset)
    {
        for (int i = 0; i < height; i++)
        {
            int lineIdx = i * m_bmpLineWidth + srcOffset;
            int srcIdx;
            int dstIdx = i * destLineOffset + destOffset;
            for (int j = 0; j < width; j++)
            {
                srcIdx = j * 4 + lineIdx;
                // Each byte is inverted here, and the RGB formula below inverts it again. So red
                // is 255 × (C byte/255) × (K byte/255): bytes 255 and 255 give red 255, and bytes
                // 128 and 255 give about 128.
                double cyan = 1.0 - (double)source[srcIdx++] / 255;
                double magenta = 1.0 - (double)source[srcIdx++] / 255;
                double yellow = 1.0 - (double)source[srcIdx++] / 255;
                double k = 1.0 - (double)source[srcIdx++] / 255;

                double red = Math.Max(0, Math.Min(255, 255 * (1 - cyan) * (1 - k))); //R = 255×(1-C)×(1-K)
                double green = Math.Max(0, Math.Min(255, 255 * (1 - magenta) * (1 - k)));//G = 255×(1-M)×(1-K)
                double blue = Math.Max(0, Math.Min(255, 255 * (1 - yellow) * (1 - k))); //B = 255×(1-Y)×(1-K)
                // The weighted sum is at most 255, so the byte cast truncates the value and never
                // wraps.
                destin[dstIdx++] = (byte)(0.2126 * red + 0.7152 * green + 0.0722 * blue);
            }
        }
    }
}
