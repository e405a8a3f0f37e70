/// <summary>
/// Repacks indexed source bytes into destination bytes holding several indices each.
/// </summary>
internal sealed class BitPacker : PackedIndexedConverter
{
    private byte pendingByte;

    public BitPacker()
    {
    }

    protected override void WriteIndexedRowsPacked(byte[] source, int sourceOffset, int bitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int rowBits = width * SourceBitsPerPixel;
        int lastByte = (bitOffset + rowBits - 1) / 8;
        int firstByte = bitOffset / 8;
        int byteCount = lastByte - firstByte + 1;
        // This converter needs the source width to be a multiple of the destination width. For
        // example, 8 source bits to 4 destination bits gives 2 source bytes per output byte and a
        // step of 4 bits.
        int sourceBytesPerDestinationByte = SourceBitsPerPixel / BitsPerPixel;
        int bitsPerGroup = sourceBytesPerDestinationByte * 8;
        int shiftStep = 8 / sourceBytesPerDestinationByte;
        int startSlot = bitOffset % bitsPerGroup / 8;
        int boundsLastByte = (Bounds.Right * SourceBitsPerPixel - 1) / 8;
        bool reachesRightEdge = lastByte == boundsLastByte;

        for (int row = 0; row < height; row++)
        {
            int sourceIndex = sourceOffset + SourceStride * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int slot = startSlot;

            for (int i = 0; i < byteCount; i++)
            {
                byte value = source[sourceIndex++];
                // The lookup value is shifted right by one step for each slot, so the first source
                // byte fills the highest bits.
                byte shifted = (byte)(PaletteLookup[(int)value] >> shiftStep * slot);
                pendingByte |= shifted;
                slot++;

                if (slot == sourceBytesPerDestinationByte)
                {
                    slot = 0;
                    destination[destinationIndex++] = pendingByte;
                    pendingByte = 0;
                }
            }

            // A trailing partial byte is written when the row reaches the right edge of the bounds
            // or another row follows. Otherwise it stays pending for the next call.
            if ((reachesRightEdge || row < height - 1) && slot > 0)
            {
                destination[destinationIndex] = pendingByte;
                pendingByte = 0;
            }
        }
    }
}
