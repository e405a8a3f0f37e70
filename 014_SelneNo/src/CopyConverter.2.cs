/*
 * Copies pixel values without changing them. Packed input is copied as a single block, while
 * planar input is interleaved channel by channel into packed destination rows.
 */
using System;
using SelneNo;

internal sealed class CopyConverter : PixelConverterBase
{
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceX, int width, int height,
        byte[] destination, int destinationOffset, int destinationStride)
    {
        // The copy is one contiguous run of destinationStride × height bytes. For example, stride
        // 12 and height 4 copy 48 bytes, whatever sourceX or width are.
        Array.Copy(source, sourceOffset, destination, destinationOffset, destinationStride * height);
    }

    /// <summary>
    /// Interleaves the planar channels pixel by pixel into a packed destination, starting at
    /// destinationOffset and advancing by destinationStride per row.
    /// </summary>
    protected override void ConvertRectangle(Rectangle area, byte[][] planes, int planeOffset, int startX, int width,
        int height, byte[] destination, int destinationOffset, int destinationStride, int planeStride)
    {
        int channelCount = amwv.ChannelsCount;
        for (int row = area.Top; row < area.Bottom; row++)
        {
            // The plane index for a pixel is row × planeStride plus the column.
            int rowOffset = row * planeStride;
            // The destination row is counted from area.Top, so the area's first row lands at
            // destinationOffset.
            int destinationIndex = destinationOffset + (row - area.Top) * destinationStride;
            for (int column = area.Left; column < area.Right; column++)
            {
                for (int channel = 0; channel < channelCount; channel++)
                {
                    destination[destinationIndex++] = planes[channel][rowOffset + column];
                }
            }
        }
    }
}
