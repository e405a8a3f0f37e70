/*
 * Converts 4-byte CMYK pixels to 4-byte RGB pixels with an alpha of 255, stepping through the
 * source by DestFormat.ChannelsCount bytes per pixel.
 */
using System;

/// <summary>
/// 8 bits per channel, CMYK
/// </summary>
internal sealed class CmykToRgbaConverter2 : PixelFormatConverter
{
    protected override void ConvertRows(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        for (int y = 0; y < height; y++)
        {
            // Get row offsets
            int srcY = offset + DestStride * y;
            int dstY = y * dstW + dstX;

            // The source step comes from DestFormat.ChannelsCount, yet four bytes are read per
            // pixel. Any step other than 4 skips bytes or overlaps pixels.
            int step = DestFormat.ChannelsCount;

            int currPtr = dstY;

            for (int x = 0; x < width; x++)
            {
                int currPxl;

                // Get input pixel
                currPxl = x * step + srcY;
                
                double c = 1.0 - (src[currPxl++] / 255.0);
                double m = 1.0 - (src[currPxl++] / 255.0);
                double y1 = 1.0 - (src[currPxl++] / 255.0);
                double k = 1.0 - (src[currPxl++] / 255.0);

                // Convert to RGB

                // Set output pixel
                dst[currPtr++] = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - c) * (1.0 - k)));
                dst[currPtr++] = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - m) * (1.0 - k)));
                dst[currPtr++] = (byte)Math.Max(0, Math.Min(255, 255 * (1.0 - y1) * (1.0 - k)));
                dst[currPtr++] = 255;
            }
        }
    }
}
