internal sealed partial class PackedBitConverter : IndexedPackingConverter
{
    public PackedBitConverter()
    {
    }

    /// <summary>
    /// Every source byte is expanded through ExpansionTable, shifted right by its slot's bit count
    /// and ORed into packedByte. A finished output byte is written once bytesPerOutput source bytes
    /// have been merged.
    /// </summary>
    protected override void ConvertPixels(byte[] source, int sourceOffset, int sourceBitOffset, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int slot;
        byte expanded;
        
        int bytesPerOutput;
        int lastByte;
        
        int bitCount = width * this.SourceBitsPerPixel;
        // firstByte and lastByte bound the bytes covered by width pixels from the bit offset. For
        // example, offset 4 with 12 bits spans bytes 0..1, so 2 bytes are read per row.
        lastByte = (sourceBitOffset + bitCount - 1) / 8;
        int firstByte = sourceBitOffset / 8;
        int byteCount = lastByte - firstByte + 1;
        // Example: an 8-bit source and a 2-bit target give bytesPerOutput 4 and bitsPerSlot 2, so
        // four source bytes fill one output byte at shifts 0, 2, 4 and 6. A bit offset of 16 then
        // starts at slot 2.
        bytesPerOutput = this.SourceBitsPerPixel / this.TargetBitsPerPixel;
        int bitsPerGroup = bytesPerOutput * 8;
        int bitsPerSlot = 8 / bytesPerOutput;
        int firstSlot = sourceBitOffset % bitsPerGroup / 8;
        int lastBoundsByte = (this.Bounds.Right * this.SourceBitsPerPixel - 1) / 8;
        bool endsAtBoundsEdge = lastByte == lastBoundsByte;
        
        int row = 0;
        
        while (row < height)
        {
            int destinationIndex;
            
            int sourceIndex = sourceOffset + this.SourceRowStride * row;
            destinationIndex = row * destinationStride + destinationOffset;
            slot = firstSlot;
            int index = 0;
            
            while (index < byteCount)
            {
                byte value = source[sourceIndex++];
                
                expanded = (byte)(this.ExpansionTable[(int)value] >> bitsPerSlot * slot);
                // packedByte is an instance field, so bits merged here remain pending across calls
                // until a full or trailing byte is written.
                this.packedByte |= expanded;
                slot++;
                if (slot == bytesPerOutput)
                {
                    slot = 0;
                    destination[destinationIndex++] = this.packedByte;
                    this.packedByte = 0;
                }
                
                index++;
            }
            
            // A partial trailing byte is written when the run reaches the right edge of bounds or
            // another row follows. Otherwise packedByte carries over into the next call.
            if ((endsAtBoundsEdge || row < height - 1) && slot > 0)
            {
                destination[destinationIndex] = this.packedByte;
                this.packedByte = 0;
            }
            
            row++;
        }
    }
}
