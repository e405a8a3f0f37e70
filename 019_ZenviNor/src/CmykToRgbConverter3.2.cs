/*
 * Converts a block of 4-channel CMYK bytes into 4-byte output pixels, row by row. Source rows
 * start at scanLine and are RowStride bytes apart. Destination rows start at offset and are
 * scanWidth bytes apart.
 */
using System;

internal sealed class CmykToRgbConverter3 : PixelConverterBase
{
    #region Methods

    protected override void ConvertCmykToRgb(byte[] data, int scanLine, int length, int width, int height, byte[] reposData, int offset,
                                             int scanWidth)
    {
        for (int r = 0; r < height; r++)
        {
            int rowSourceStart = scanLine + (this.RowStride * r);
            var destinationIndex = r * scanWidth + offset;
            for (int x = 0; x < width; x++)
            {
                // Only the first four channels of each source pixel are read, even when
                // ChannelsCount is larger.
                int index = x * ColorModelInfo.ChannelsCount + rowSourceStart;

                // 0-255 to 0-1
                double cv = 1.0 - ((data[index++]) / 255.0);
                double mv = 1.0 - ((data[index++]) / 255.0);
                double yv = 1.0 - ((data[index++]) / 255.0);
                double kv = 1.0 - ((data[index++]) / 255.0);

                // Each output channel works out to ink byte × K byte / 255. For example, C=128 and
                // K=255 gives 0.502 × 1.0 × 255 ≈ 128. The clamp keeps the value in 0..255, and
                // the byte cast then truncates it.
                reposData[destinationIndex++] = (byte)Math.Max(0, Math.Min(255, (255.0 * (1.0 - cv)) * (1.0 - kv)));
                reposData[destinationIndex++] = (byte)Math.Max(0, Math.Min(255, (255.0 * (1.0 - mv)) * (1.0 - kv)));
                reposData[destinationIndex++] = (byte)Math.Max(0, Math.Min(255, (255.0 * (1.0 - yv)) * (1.0 - kv)));
                // The fourth output byte of every pixel is fixed at 255.
                reposData[destinationIndex++] = 255;
            }
        }
    }

    #endregion Methods
}
