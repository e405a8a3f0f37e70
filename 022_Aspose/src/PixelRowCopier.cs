using System;

/// <summary>
/// Copies pixel rows without changing their format.
/// </summary>
internal sealed class PixelRowCopier : PixelConverterBase
{
    /// <summary>
    /// Defines whether the rows may be copied as one block.
    /// </summary>
    private bool canCopyWhole;

    /// <summary>
    /// Initializes a new instance of the <see cref="PixelRowCopier"/> class.
    /// </summary>
    public PixelRowCopier()
    {
    }

    /// <summary>
    /// Initializes the format.
    /// </summary>
    protected override void InitializeFormat()
    {
        // When source and destination strides match, several rows can be copied as one contiguous
        // block.
        this.canCopyWhole = this.stride == this.rowStride;
    }

    /// <summary>
    /// Copies the rows.
    /// </summary>
    /// <param name="source">The source data.</param>
    /// <param name="sourceOffset">The source offset.</param>
    /// <param name="bitOffset">The bit offset of the first pixel.</param>
    /// <param name="width">The width in pixels.</param>
    /// <param name="rows">The number of rows.</param>
    /// <param name="destination">The destination data.</param>
    /// <param name="destinationOffset">The destination offset.</param>
    /// <param name="destinationStride">The destination stride.</param>
    protected override void ConvertRow(byte[] source, int sourceOffset, int bitOffset, int width, int rows, byte[] destination, int destinationOffset, int destinationStride)
    {
        // Index of the byte holding the last bit of the row; for example bit offset 4, 3 pixels at
        // 8 bits give (4 + 24 - 1) / 8 = 3.
        int lastByte = (bitOffset + (width * this.targetBitsPerPixel) - 1) / 8;
        int firstByte = bitOffset / 8;
        // One block copy needs matching strides, more than one row, and a span that covers every
        // byte of a row.
        bool wholeBlock = this.canCopyWhole && rows > 1 && firstByte == 0 && lastByte == this.lastByteIndex;
        if (wholeBlock)
        {
            // Copies stride times rows bytes, which includes the padding at the end of each row.
            Buffer.BlockCopy(source, sourceOffset, destination, destinationOffset, destinationStride * rows);
            return;
        }

        // Only the bytes that hold the requested pixels are copied per row; for the example above,
        // bytes 0 to 3 give 4.
        int count = lastByte - firstByte + 1;
        int offset = sourceOffset;
        for (int row = 0; row < rows; row++)
        {
            Buffer.BlockCopy(source, offset, destination, (row * destinationStride) + destinationOffset, count);
            offset += this.rowStride;
        }
    }
}
