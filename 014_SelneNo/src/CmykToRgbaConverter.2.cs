/*
 * Reduces four-byte CMYK pixels to two-byte gray-plus-alpha pixels. RGB is first recovered as
 * c·k/255 per channel, then weighted with the Rec. 709 luma coefficients.
 */
using System;

internal sealed class CmykToRgbaConverter : RowConverterBase
{
    protected override void ConvertRows(
        byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight, byte[] dstBytes, int dstOffset,
        int dstStride)
    {
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            int rstRow = srcOffset + this._srcStrideInBytes * rowIndex;
            int dstRow = rowIndex * dstStride + dstOffset;
            int localSrcChannel = rstRow;

            for (int colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                double cyan = 1.0 - srcBytes[localSrcChannel++] / 255.0;
                double magenta = 1.0 - srcBytes[localSrcChannel++] / 255.0;
                double yellow = 1.0 - srcBytes[localSrcChannel++] / 255.0;
                double key = 1.0 - srcBytes[localSrcChannel++] / 255.0;

                double r = Math.Max(0d, Math.Min(255d, 255.0 * (1 - cyan) * (1 - key)));
                double g = Math.Max(0d, Math.Min(255d, 255.0 * (1 - magenta) * (1 - key)));
                double b = Math.Max(0d, Math.Min(255d, 255.0 * (1 - yellow) * (1 - key)));

                // The weights sum to 1, so white stays 255. The cast truncates, so a pure red of
                // 255 gives 54.
                dstBytes[dstRow++] = (byte)(0.2126d * r + 0.7152d * g + 0.0722d * b);
                // Alpha is always written opaque; no source alpha is read.
                dstBytes[dstRow++] = 255;
            }
        }
    }
}
