/// <summary>
/// Copies pixel rows without changing their format.
/// </summary>
internal sealed partial class RawCopyConverter : PixelFormatConverter
{
    protected override void OnInitialized()
    {
        // When a source row is exactly DestStride bytes long, rows lie back to back and can be
        // copied as one block.
        this.isContiguous = this.SourceRowLength == this.DestStride;
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int startBit, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        // These are the indices of the first and last byte touched by the row's bits. For example,
        // startBit 0, width 10 and 8 bits per pixel give lastByte (0 + 80 - 1) / 8 = 9.
        int lastByte = (startBit + width * this.DestBitsPerPixel - 1) / 8;
        int firstByte = startBit / 8;
        // One BlockCopy of destinationStride * height bytes is used only when rows are contiguous,
        // there are several of them, and each row spans byte 0 through DestLastByte.
        if (this.isContiguous && height > 1 && firstByte == 0 && lastByte == this.DestLastByte)
        {
            System.Buffer.BlockCopy(source, sourceOffset, destination, destinationOffset, destinationStride * height);
            return;
        }

        // Otherwise rowLength bytes are copied per row, with the source advancing by DestStride.
        int rowLength = lastByte - firstByte + 1;
        int sourceIndex = sourceOffset;
        for (int row = 0; row < height; row++)
        {
            System.Buffer.BlockCopy(source, sourceIndex, destination, row * destinationStride + destinationOffset, rowLength);
            sourceIndex += this.DestStride;
        }
    }
}
