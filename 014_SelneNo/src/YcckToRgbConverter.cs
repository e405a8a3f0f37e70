/*
 * Converts rows of 4-byte Y, Cb, Cr, K pixels into 4-byte pixels holding inverted R, G, B plus the
 * unchanged K byte. Source rows are amwt bytes apart, and output rows step by the last argument.
 */
using System;

internal sealed class YcckToRgbConverter : PixelConverterBase
{
    protected override void ConvertYcckRows(
        byte[] data,
        int rowIdx,
        int imageLeft,
        int imageWidth,
        int imageHeight,
        //destination 
        byte[] output,
        int outputRowIdx,
        int packedValuesPerByte)
    {
        for (int i = 0; i < imageHeight; i++)
        {
            int writeIdx = i * packedValuesPerByte + outputRowIdx; //row in output
            int dataRowIdx = rowIdx + amwt * i;
            int readIdx = dataRowIdx;
            for (int j = 0; j < imageWidth; j++)
            {
                byte y = data[readIdx++];
                byte cb = data[readIdx++];
                byte cr = data[readIdx++];
                byte k = data[readIdx++];
                // These are YCbCr-to-RGB formulas with the 128 chroma offset folded into the
                // constants (1.402 × 128 = 179.456). Each result is subtracted from 255. For
                // example, y = 255 with cb = cr = 128 gives r = 0.
                double r = 255 - (y + cr * 1.4020 - 179.456);
                double g = 255 - (y - 0.34414 * cb - 0.71414 * cr + 135.45984);
                double b = 255 - (y + 1.77180 * cb - 226.816);
                // Results can fall outside 0..255, so they are clamped before the byte cast.
                output[writeIdx++] = (byte)Math.Max(0, Math.Min(255, r));
                output[writeIdx++] = (byte)Math.Max(0, Math.Min(255, g));
                output[writeIdx++] = (byte)Math.Max(0, Math.Min(255, b));
                output[writeIdx++] = k;
            }
        }
    }
}
