/*
 * Turns CMYK pixels into three-byte pixels in two steps: it first recovers RGB, then mixes it
 * through the fixed-point _yccTable held by the base class. Each output byte is the sum of three
 * table lookups shifted right by 16.
 */
using System;

internal sealed class CmykLookupConverter : CmykConverterBase
{
    protected override void ConvertRows(
        byte[] srcBytes, int srcOffset, int srcBitOffset, int srcWidth, int srcHeight, byte[] dstBytes, int dstOffset,
        int dstStride)
    {
        for (int rowIndex = 0; rowIndex < srcHeight; rowIndex++)
        {
            int localSrcChannel;
            int dstRow;
            int rstRow = srcOffset + this._srcStrideInBytes * rowIndex;
            dstRow = rowIndex * dstStride + dstOffset;
            for (int colIndex = 0; colIndex < srcWidth; colIndex++)
            {
                // Pixels start ChannelsCount bytes apart, but only the first four channels of each
                // are read.
                localSrcChannel = colIndex * this._srcPixelFormat.ChannelsCount + rstRow;
                // A stored 255 means full intensity, so red works out to c·k/255. For example, c =
                // 128 and k = 255 give 128.
                double cyan = 1.0 - srcBytes[localSrcChannel] / 255.0;
                double magenta = 1.0 - srcBytes[localSrcChannel + 1] / 255.0;
                double yellow = 1.0 - srcBytes[localSrcChannel + 2] / 255.0;
                double key = 1.0 - srcBytes[localSrcChannel + 3] / 255.0;

                byte red = (byte)(Math.Max(0d, Math.Min(255d, 255.0 * (1 - cyan) * (1 - key))));
                byte green = (byte)(Math.Max(0d, Math.Min(255d, 255.0 * (1 - magenta) * (1 - key))));
                byte blue = (byte)(Math.Max(0d, Math.Min(255d, 255.0 * (1 - yellow) * (1 - key))));

                // Offsets 0/256/512, 768/1024/1280 and 1280/1536/1792 select the coefficient
                // blocks for the three outputs, so block 1280 feeds both the second and third
                // bytes.
                dstBytes[dstRow++] = (byte)((this._yccTable[red] + this._yccTable[green + 256] + this._yccTable[blue + 512]) >> 16);
                dstBytes[dstRow++] = (byte)((this._yccTable[red + 768] + this._yccTable[green + 1024] + this._yccTable[blue + 1280]) >> 16);
                dstBytes[dstRow++] = (byte)((this._yccTable[red + 1280] + this._yccTable[green + 1536] + this._yccTable[blue + 1792]) >> 16);
            }
        }
    }
}
