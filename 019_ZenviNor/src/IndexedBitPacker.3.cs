internal sealed partial class IndexedBitPacker : BitPackedPaletteConverter
{
    public IndexedBitPacker()
    {
    }

    protected override void ConvertPixels(
      byte[] source,
      int sourceOffset,
      int startBit,
      int width,
      int height,
      byte[] destination,
      int destinationOffset,
      int destinationStride)
    {
        // Counts the bytes a row's run spans. With startBit 4, width 3 and ctpz 4 there are 12
        // bits, the first byte is 0 and the last is (4 + 12 - 1)/8 = 1, so each row reads 2 bytes.
        int bitCount = width * this.ctpz;
        int lastByte = (startBit + bitCount - 1) / 8;
        int firstByte = startBit / 8;
        int byteCount = lastByte - firstByte + 1;
        // Several source bytes fill one destination byte. With ctpz 8 and ctps 4 there are 2 slots
        // with a shift step of 4, and startSlot is where startBit falls inside such a 16-bit
        // group.
        int slotsPerByte = this.ctpz / this.ctps;
        int groupBits = slotsPerByte * 8;
        int shiftStep = 8 / slotsPerByte;
        int startSlot = startBit % groupBits / 8;
        int rightmostByte = (this.ctpn.Right * this.ctpz - 1) / 8;
        bool reachesRightEdge = lastByte == rightmostByte;
        for (int row = 0; row < height; ++row)
        {
            int sourceIndex = sourceOffset + this.ctpw * row;
            int destinationIndex = row * destinationStride + destinationOffset;
            int slot = startSlot;
            for (int i = 0; i < byteCount; ++i)
            {
                int value = (int) source[sourceIndex++];
                // The deay entry is shifted right by shiftStep times slot, so each later slot
                // takes higher bits of the table value down into the low bits.
                byte bits = (byte) ((uint) this.deay[value] >> shiftStep * slot);
                // ayeq is a field, so bits still held at the end of a call go into the first
                // destination byte of the next call.
                this.ayeq |= bits;
                ++slot;
                if (slot == slotsPerByte)
                {
                    slot = 0;
                    destination[destinationIndex++] = this.ayeq;
                    this.ayeq = (byte) 0;
                }
            }
            // A partial byte is written when the span reaches the image's right edge or another
            // row follows. Otherwise its bits stay in ayeq.
            if ((reachesRightEdge || row < height - 1) && slot > 0)
            {
                destination[destinationIndex] = this.ayeq;
                this.ayeq = (byte) 0;
            }
        }
    }
}
