internal sealed partial class PackedBitCopier : RowConverterBase
{
    protected override void EnsureNecessaryHelper()
    {
        rowLengthsEqual = sourceBytesPerRow == bytesPerRow;
    }

    protected override void ConvertRows(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        // columnCountToRead is treated as a bit offset. At 0 with width 10 and 1 bit per pixel,
        // the last byte is 9/8=1, so two bytes are copied per row.
        int lastByteToColumn = (columnCountToRead + width * bitsPerPixel - 1) / 8;

        int firstByteFromColumn = columnCountToRead / 8;

        // All rows go in one BlockCopy only when source and target rows have equal length and each
        // row is copied whole. Otherwise rows are copied one by one, bytesPerRow apart in the
        // source.
        bool copyWhole = rowLengthsEqual && height > 1 && firstByteFromColumn == 0 && lastByteToColumn == lastByteIndex;
        if (copyWhole)
        {
            System.Buffer.BlockCopy(bytes, byteOffset, pixels, graphicsOffset, byteCountToCopy * height);
        }
        else
        {
            int lengthToCopy = lastByteToColumn - firstByteFromColumn + 1;
            int sourceOffset = byteOffset;
            int row;
            for (row = 0; row < height; row++)
            {
                System.Buffer.BlockCopy(bytes, sourceOffset, pixels, (row * byteCountToCopy) + graphicsOffset, lengthToCopy);
                sourceOffset += bytesPerRow;
            }
        }
    }
}
