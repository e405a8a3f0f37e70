/*
 * Converts rows of single-precision floats, four bytes per pixel read with BitConverter, into
 * four-byte output pixels. The output holds three equal colour bytes followed by an alpha byte.
 * Each float is scaled by 1/255. Alpha is that value capped at 1, and the colour comes from the
 * excess above alpha. Example: 127.5 gives 0.5, so alpha is 0.5, the colour is (0.5 − 0.5)/0.5 =
 * 0, and the bytes written are 0, 0, 0, 127.
 */
using System;

internal sealed class FloatToGrayscaleConverter : FloatConverterBase
{

    protected override void ConvertRows(byte[] source, int srcOffset, int byteCount, int width, int height, byte[] destin, int destOffset, int destLineOffset)
    {
        int dstIdx;
        for (int i = 0; i < height; i++)
        {
            int lineIdx = srcOffset + i * m_bmpLineWidth;
            dstIdx = i * destLineOffset + destOffset;
            for (int j = 0; j < width; j++)
            {
                int srcIdx = j * sizeof(float) + lineIdx;
                double gray = (double)BitConverter.ToSingle(source, srcIdx);
                gray = gray / 255;
                double alpha = Math.Min(1, gray);
                // Alpha near 1 would make the divisor 1 − alpha near zero, so that case sets the
                // colour to 0 directly.
                if (Math.Abs(alpha - 1) < 0.001)
                {
                    gray = 0;
                }
                else
                {
                    gray = (gray - alpha) / (1 - alpha);
                }
                var pixelByte = (byte)Math.Max(0, Math.Min(255, 255 * gray));
                destin[dstIdx++] = pixelByte;
                destin[dstIdx++] = pixelByte;
                destin[dstIdx++] = pixelByte;
                destin[dstIdx++] = (byte)Math.Max(0, Math.Min(255, 255 * alpha));
            }
        }
    }
}
