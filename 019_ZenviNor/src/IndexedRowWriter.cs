/// <summary>
/// Re-packs indexed pixels by running each source byte through byteLookup. A block of columns
/// pixels at pixelBits each, starting at bit startBit, spans byteCount bytes per row; for example,
/// startBit 4 with 3 columns of 4 bits covers bytes 0 through 1, so 2 bytes. Each looked-up value
/// is shifted right by shiftStep times its slot and ORed into the accumulatedByte field, which is
/// written and cleared after pixelsPerByte slots. Slots restart at startSlot each row. A partial
/// byte that is not written stays in the field for the next call.
/// </summary>
internal sealed class IndexedRowWriter : IndexedPaletteCodec
{
    protected override void UnpackIndexedRows(byte[] source, int sourceOffset, int startBit, int columns, int rows, byte[] destination, int destOffset, int destStride)
    {
        int bitCount = columns * pixelBits;
        int lastByte = (startBit + bitCount - 1) / 8;
        int firstByte = startBit / 8;
        int byteCount = lastByte - firstByte + 1;
        int pixelsPerByte = pixelBits / BitsPerPixel;
        int bitsPerGroup = pixelsPerByte * 8;
        int shiftStep = 8 / pixelsPerByte;
        int startSlot = startBit % bitsPerGroup / 8;
        int clipLastByte = (ClipRectangle.Right * pixelBits - 1) / 8;
        // A partly filled byte is written at row end when this block ends at the clip rectangle's
        // last byte or another row follows.
        bool isLastSegment = lastByte == clipLastByte;

        for (int row = 0; row < rows; row++)
        {
            int position = sourceOffset + TargetStride * row;
            int destPosition = row * destStride + destOffset;
            int slot = startSlot;

            for (int index = 0; index < byteCount; index++)
            {
                byte value = source[position++];
                byte bits = (byte)(byteLookup[value] >> (shiftStep * slot));
                accumulatedByte |= bits;
                slot++;
                if (slot == pixelsPerByte)
                {
                    slot = 0;
                    destination[destPosition++] = accumulatedByte;
                    accumulatedByte = 0;
                }
            }
            if ((isLastSegment || row < rows - 1) && slot > 0)
            {
                destination[destPosition] = accumulatedByte;
                accumulatedByte = 0;
            }
        }
    }
}
