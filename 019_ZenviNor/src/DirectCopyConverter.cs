/// <summary>
/// Copies pixel bytes unchanged, either as one block or row by row.
/// </summary>
internal sealed class DirectCopyConverter : FloatConverterBase
{
    public DirectCopyConverter()
    {
    }

    protected override void Initialize()
    {
        // Stored so that ConvertRows can tell whether source and destination rows are equally
        // spaced.
        StridesMatch = DestinationStride == SourceStride;
    }

    protected override void ConvertRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        // Gives the byte span covered by the row's bits. With bitOffset 0, width 10 and 4 bits per
        // pixel, lastByte is (40 - 1) / 8 = 4 and firstByte is 0, so each row is 5 bytes.
        int lastByte = (bitOffset + width * BitsPerPixel - 1) / 8;
        int firstByte = bitOffset / 8;
        // A single copy of stride × height bytes is used only when the strides match, there is
        // more than one row, and the span starts at the row's first byte and ends at
        // LastByteIndex.
        if (StridesMatch && height > 1 && firstByte == 0 && lastByte == LastByteIndex)
        {
            global::System.Buffer.BlockCopy(source, sourceOffset, destination, destinationOffset, destinationStride * height);
        }
        else
        {
            int rowLength = lastByte - firstByte + 1;
            int sourceIndex = sourceOffset;
            for (int row = 0; row < height; row++)
            {
                global::System.Buffer.BlockCopy(source, sourceIndex, destination, row * destinationStride + destinationOffset, rowLength);
                sourceIndex += SourceStride;
            }
        }
    }
}
