/*
 * Turns rows of 4-byte floats into three equal bytes per pixel.
 */
using System;

/// <summary>
/// Converts single-precision samples to gray RGB bytes.
/// </summary>
internal sealed class SingleToGrayConverter : PixelConverterBase
{
    public SingleToGrayConverter()
    {
    }

    /// <inheritdoc/>
    protected override void ConvertRow(byte[] source, int srcY, int srcX, int width, int height, byte[] destination, int dstY, int destinationStride)
    {
        int dst;
        for (int row = 0; row < height; row++)
        {
            // srcY and dstY act as byte offsets of the first row; each later row moves by
            // rowStride in the source and by destinationStride in the destination.
            int srcRow = srcY + (this.rowStride * row);
            dst = (row * destinationStride) + dstY;
            int srcColumn = srcRow;

            for (int column = 0; column < width; column++)
            {
                // Reads the float in machine byte order and drops the fraction, so 200.7 becomes
                // 200.
                byte value = (byte)BitConverter.ToSingle(source, srcColumn);
                destination[dst++] = value;                                           // R
                destination[dst++] = value;                                           // G
                destination[dst++] = value;                                           // B
                srcColumn += 4;                                                       // 4 bytes per value
            }
        }
    }
}
