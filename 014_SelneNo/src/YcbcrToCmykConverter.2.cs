/*
 * Converts YCbCr samples into four output bytes per pixel, either from interleaved 3-byte triplets
 * or from three separate planes. Both methods turn each sample into red, green and blue, then
 * derive cyan, magenta, yellow and black, with black as the smallest. Each ink is written as (1 -
 * ink) times (1 - black), scaled to 255. That product cancels the black removal, so up to float
 * rounding the first three bytes give red, green and blue clamped to 0..255, and the fourth gives
 * the largest of them.
 */
using System;
using SelneNo;

internal sealed class YcbcrToCmykConverter : CmykConverterBase
{
    /// <summary>
    /// Walks width by height 3-byte YCbCr triplets, reading each row at the source offset plus the
    /// row times the source stride and writing it at the destination offset plus the row times the
    /// destination stride.
    /// </summary>
    protected override void ConvertRowsYcbcrToCmyk(byte[] source, int sourceOffset, int sourceLength, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + amwt * row;
            int destinationIndex = destinationOffset + row * destinationStride;
            for (int column = 0; column < width; column++, sourceIndex += 3)
            {
                short luma = source[sourceIndex];
                short cb = source[sourceIndex + 1];
                short cr = source[sourceIndex + 2];
                // With Cb and Cr at 128 the offsets vanish and all three channels equal luma; Y
                // 100, Cb 128, Cr 200 gives red about 200.9, green about 48.6 and blue 100.
                float red = (float)(luma + 1.402 * (cr - 128));
                float green = (float)(luma - 0.34414 * (cb - 128) - 0.71414 * (cr - 128));
                float blue = (float)(luma + 1.772 * (cb - 128));
                float cyan = 1f - red / 255f;
                float magenta = 1f - green / 255f;
                float yellow = 1f - blue / 255f;
                // Black is capped at 1 because a channel below 0 makes its ink exceed 1, as when Y
                // 0 with Cr 0 gives red about -179.5.
                float black = Math.Min(Math.Min(Math.Min(1f, cyan), magenta), yellow);
                // When black is about 1, the inks are zeroed instead of divided by 1 - black,
                // which is at or near 0; a pixel whose channels are all 0 then writes 0 to all
                // four bytes.
                if (Math.Abs(black - 1f) < 0.001)
                {
                    cyan = 0f;
                    magenta = 0f;
                    yellow = 0f;
                }
                else
                {
                    cyan = (cyan - black) / (1f - black);
                    magenta = (magenta - black) / (1f - black);
                    yellow = (yellow - black) / (1f - black);
                }

                destination[destinationIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - cyan) * (1f - black)));
                destination[destinationIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - magenta) * (1f - black)));
                destination[destinationIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - yellow) * (1f - black)));
                destination[destinationIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - black)));
            }
        }
    }

    protected override void ConvertRegionYcbcrToCmyk(Rectangle region, byte[][] planes, int planeOffset, int sampleWidth, int sampleHeight, int componentCount, byte[] destination, int destinationOffset, int destinationStride, int planeStride)
    {
        // One index addresses all three planes, moving one byte per pixel and then skipping
        // rowGap, so each row restarts at region.Left; planeStride 64 with width 16 gives a gap of
        // 48.
        int rowGap = planeStride - region.Width;
        int index = planeOffset + region.Left + region.Top * planeStride;
        int rangeLimitOffset = bhqt.SampleRangeLimitOffset;
        byte[] rangeLimitTable = bhqt.Table;
        byte[] lumaPlane = planes[0];
        byte[] cbPlane = planes[1];
        byte[] crPlane = planes[2];
        for (int row = 0; row < region.Height; row++)
        {
            int destinationIndex = destinationOffset + row * destinationStride;
            for (int x = region.Left; x < region.Right; x++)
            {
                byte luma = lumaPlane[index];
                byte cb = cbPlane[index];
                byte cr = crPlane[index];
                // Each channel is read from rangeLimitTable at luma plus rangeLimitOffset plus an
                // offset looked up from Cb or Cr; for green, two lookups are summed and only the
                // bits above 16 are kept.
                int limitIndex = luma + rangeLimitOffset;
                byte red = rangeLimitTable[limitIndex + bhqs[cr]];
                byte green = rangeLimitTable[limitIndex + ((bhqq[cb] + bhqr[cr]) >> 16)];
                byte blue = rangeLimitTable[limitIndex + bhqp[cb]];
                float cyan = 1f - red / 255f;
                float magenta = 1f - green / 255f;
                float yellow = 1f - blue / 255f;
                float black = Math.Min(Math.Min(Math.Min(1f, cyan), magenta), yellow);
                if (Math.Abs(black - 1f) < 0.001)
                {
                    cyan = 0f;
                    magenta = 0f;
                    yellow = 0f;
                }
                else
                {
                    cyan = (cyan - black) / (1f - black);
                    magenta = (magenta - black) / (1f - black);
                    yellow = (yellow - black) / (1f - black);
                }

                destination[destinationIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - cyan) * (1f - black)));
                destination[destinationIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - magenta) * (1f - black)));
                destination[destinationIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - yellow) * (1f - black)));
                destination[destinationIndex++] = (byte)Math.Max(0f, Math.Min(255f, 255f * (1f - black)));
                index++;
            }

            index += rowGap;
        }
    }
}
