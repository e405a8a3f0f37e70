/*
 * Packs remapped source bytes into destination bytes row by row, combining several source bytes
 * into each output byte. The pendingByte field carries a partly filled output byte from one call
 * to the next.
 */
using Aspose.PSD.FileFormats.Psd.Layers.SmartObjects;

internal sealed class LowBitDepthRowDecoder : IndexedPixelConverter
{
    /// <summary>
    /// Segment Buffer
    /// </summary>
    private byte pendingByte;

    /// <summary>
    /// Initializes a new instance of the <see cref="LowBitDepthRowDecoder" /> class.
    /// </summary>
    public LowBitDepthRowDecoder()
    {
    }

    /// <inheritdoc />
    protected override void ConvertRow(byte[] source, int sourceOffset, int startBit, int pixelCount, int rowCount, byte[] destination, int destinationOffset, int destinationStride)
    {
        int sampleIndex, row, samplesPerByte, destinationIndex, byteIndex, lastByte, sourceIndex;
        int bitCount = pixelCount * bitsPerPixel;
        // Byte span covered by the requested bits. For example, startBit 4 with 3 pixels of 4 bits
        // gives bitCount 12, lastByte 1, firstByte 0 and byteCount 2.
        lastByte = (startBit + bitCount - 1) / 8;
        int firstByte = startBit / 8;
        int byteCount = lastByte - firstByte + 1;
        samplesPerByte = bitsPerPixel / outputBitsPerPixel;
        int bitsPerGroup = samplesPerByte * 8;
        int shiftStep = 8 / samplesPerByte;
        // Slot that the first source byte fills within its output byte; startBit 8 with
        // bitsPerGroup 16 gives slot 1.
        int startSample = (startBit % bitsPerGroup) / 8;
        int boundsLastByte = (bounds.Right * bitsPerPixel - 1) / 8;
        bool isLastSegment = lastByte == boundsLastByte;
        for (row = 0; row < rowCount; row++)
        {
            sourceIndex = sourceOffset + (rowStride * row);
            destinationIndex = row * destinationStride + destinationOffset;
            sampleIndex = startSample;
            for (byteIndex = 0; byteIndex < byteCount; byteIndex++)
            {
                byte sourceByte = source[sourceIndex++];
                // Each remapped byte is shifted right by shiftStep for each slot and ORed in. With
                // two samples per byte, slot 0 shifts by 0 and slot 1 by 4.
                byte shifted = (byte)(remapTable[sourceByte] >> (shiftStep * sampleIndex));
                pendingByte |= shifted;
                sampleIndex++;

                if (sampleIndex == samplesPerByte)
                {
                    sampleIndex = 0;
                    destination[destinationIndex++] = (pendingByte);
                    pendingByte = (0x00);
                }
            }

            // On every row but the last, a partial byte is written without advancing. On the last
            // row it is flushed only when this segment reaches the right edge of the bounds;
            // otherwise it stays in pendingByte.
            if ((isLastSegment || row < rowCount - 1) && (sampleIndex > 0))
            {
                destination[destinationIndex] = (pendingByte);
                pendingByte = (0x00);
            }
        }
    }
}
