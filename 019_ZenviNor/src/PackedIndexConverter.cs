/// <summary>
/// Packs source bytes into denser destination bytes row by row. Each source byte is mapped through
/// packedValues, shifted right by bitsPerValue times its slot index, and ORed into the currentByte
/// field, which is written out once valuesPerByte slots are full. A row reads the bytes spanned by
/// width times DestBitsPerPixel bits starting at bitOffset; for bitOffset 0, width 10 and 4 bits
/// that is (39 / 8) - 0 + 1 = 5 bytes. A partial byte at the end of the last row, short of the
/// Bounds right edge, stays in currentByte for the next call.
/// </summary>
internal sealed class PackedIndexConverter : PaletteDitherer2
{
    // Pack index values into bytes
    protected override void DitherRows(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destOffset, int destStride)
    {
        int bitIndex, x;
        int valuesInByte = width * DestBitsPerPixel;
        int minRowByteCount = (bitOffset + valuesInByte - 1) / 8;
        int minRowByteAlignedCount = bitOffset / 8;
        int readByteCount = minRowByteCount - minRowByteAlignedCount + 1;
        int valuesPerByte = DestBitsPerPixel / SourceBitsPerPixel;

        int bitsPerValue = 8 / valuesPerByte;
        int extraBits = (bitOffset % (valuesPerByte * 8)) / 8;
        int alignedBytesPerRowReadCount = (Bounds.Right * DestBitsPerPixel - 1) / 8;
        bool isAcquireOverread = minRowByteCount == alignedBytesPerRowReadCount;
        int readPtr, writePtr;

        for (int row = 0; row < height; row++)
        {
            readPtr = sourceOffset + DestStride * row;
            writePtr = row * destStride + destOffset;
            bitIndex = extraBits;
            for (x = 0; x < readByteCount; x++)
            {
                byte value = source[readPtr++];
                byte processedByte = (byte)(packedValues[value] >> (bitsPerValue * bitIndex));
                currentByte |= processedByte;
                bitIndex++;
                if (bitIndex == valuesPerByte)
                {
                    bitIndex = 0;
                    destination[writePtr++] = currentByte;
                    currentByte = 0;
                }
            }
            // A partial trailing byte is flushed when this row reaches the right edge of Bounds or
            // another row follows.
            if ((isAcquireOverread || row < height - 1) && bitIndex > 0)
            {
                destination[writePtr] = currentByte;
                currentByte = 0;
            }
        }
    }
}
