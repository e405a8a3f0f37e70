/*
 * Converts CMYK pixels to RGB through the color transform, taking pixel widths from the source and
 * destination formats. Each stored byte is inverted before the transform, so 255 becomes 0.0 and 0
 * becomes 1.0. The 0..1 outputs are scaled by 255 and truncated, and Bgr destinations receive the
 * channels in reverse order.
 */
using SelneNo;

internal sealed class InvertedCmykToRgbConverter : ColorTransformer
{
    protected override void ConvertPixels(byte[] data, int offset, int bitOffset, int width, int scanLinesCount, byte[] unpackedData, int unpackedOffset, int rowStride)
    {
        // Both buffers are reused for every pixel, and each transform call overwrites rgb.
        float[] cmyk = new float[4];
        float[] rgb = new float[3];
        // Stepping by channel counts instead of a fixed width skips any extra bytes; a 5-channel
        // source still reads only its first four.
        int sourceChannels = sourceFormat.ChannelsCount;
        int destinationChannels = destinationFormat.ChannelsCount;
        int sourceRowPosition = offset;
        int destinationRowPosition = unpackedOffset;
        bool isBgr = destinationFormat.PixelFormat == PixelFormat.Bgr;
        for (int row = 0; row < scanLinesCount; row++)
        {
            int position = sourceRowPosition;
            int destinationPosition = destinationRowPosition;
            for (int x = 0; x < width; x++)
            {
                cmyk[0] = (255 - data[position]) / 255f;
                cmyk[1] = (255 - data[position + 1]) / 255f;
                cmyk[2] = (255 - data[position + 2]) / 255f;
                cmyk[3] = (255 - data[position + 3]) / 255f;
                GetTransform().Invoke(cmyk, rgb);
                if (isBgr)
                {
                    unpackedData[destinationPosition] = (byte)(rgb[2] * 255f);
                    unpackedData[destinationPosition + 1] = (byte)(rgb[1] * 255f);
                    unpackedData[destinationPosition + 2] = (byte)(rgb[0] * 255f);
                }
                else
                {
                    unpackedData[destinationPosition] = (byte)(rgb[0] * 255f);
                    unpackedData[destinationPosition + 1] = (byte)(rgb[1] * 255f);
                    unpackedData[destinationPosition + 2] = (byte)(rgb[2] * 255f);
                }
                position += sourceChannels;
                destinationPosition += destinationChannels;
            }
            // Rows advance by the full strides, so padding after a row's last pixel is skipped.
            sourceRowPosition += sourceStride;
            destinationRowPosition += rowStride;
        }
    }
}
