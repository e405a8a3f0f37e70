/*
 * Converts CMYK pixels into four-byte pixels written as blue, green, red, then alpha. Each colour
 * is computed like red = c·k/255.
 */
using System;

internal sealed class CmykToRgbConverter3 : RowConverterBase
{
    protected override void ConvertRows(
        byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight, byte[] dstBytes, int dstOffset,
        int dstStride)
    {
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            int dstRow;
            int rstRow = srcOffset + this._srcStrideInBytes * rowIndex;
            dstRow = rowIndex * dstStride + dstOffset;
            int localSrcChannel = rstRow;
            // A fifth source channel is copied out as alpha. With four channels the alpha written
            // is 255 and the source advances four bytes per pixel.
            bool srcContainsAlpha = this._srcPixelFormat.ChannelsCount == 5;
            for (int colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                double cyan = 1.0 - srcBytes[localSrcChannel++] / 255.0;
                double magenta = 1.0 - srcBytes[localSrcChannel++] / 255.0;
                double yellow = 1.0 - srcBytes[localSrcChannel++] / 255.0;
                double key = 1.0 - srcBytes[localSrcChannel++] / 255.0;

                // Yellow feeds the first output byte, so the order is blue, green, red. Source
                // bytes of 255 for both channel and key give 255.
                dstBytes[dstRow++] = (byte)(Math.Max(0d, Math.Min(255d, 255.0 * (1 - yellow) * (1 - key))));
                dstBytes[dstRow++] = (byte)(Math.Max(0d, Math.Min(255d, 255.0 * (1 - magenta) * (1 - key))));
                dstBytes[dstRow++] = (byte)(Math.Max(0d, Math.Min(255d, 255.0 * (1 - cyan) * (1 - key))));
                dstBytes[dstRow++] = srcContainsAlpha ? srcBytes[localSrcChannel++] : (byte)255;
            }
        }
    }
}
