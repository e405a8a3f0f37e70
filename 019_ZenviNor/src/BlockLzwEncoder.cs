/*
 * Packs LZW codes, most significant bit first, into 255-byte blocks handed to a DataBlockWriter.
 * WriteCodeBits shifts each code into bitBuffer and moves out whole bytes, flushing a full block
 * into a new array. Finish writes the code from GetEndCode, flushes, puts any leftover bits in a
 * final block, calls Complete and resets the bit state.
 */
using System;

internal sealed partial class BlockLzwEncoder : LzwEncoderBase
{
    public BlockLzwEncoder(DataBlockWriter writer, int initialCodeSize) : base(initialCodeSize, LzwBitOrder.MostSignificantFirst)
    {
        block = new byte[255];
        if (writer == null)
        {
            throw new ArgumentNullException(StringTable.GetString(879245549));
        }
        this.writer = writer;
    }

    public override void Finish(int code)
    {
        base.Finish(code);
        WriteCode(GetEndCode());
        if (blockLength > 0)
        {
            FlushBlock(blockLength);
        }
        blockLength = 0;
        if (bitCount > 0)
        {
            // Pending bits move to the top of the last byte, e.g. three pending bits 101 become
            // 10100000.
            block[blockLength++] = (byte)(bitBuffer << (8 - bitCount));
        }
        writer.WriteBlock(block, blockLength);
        writer.Complete(code);
        bitCount = 0;
        blockLength = 0;
        bitBuffer = 0;
    }

    protected override int GetCodeSizeThreshold(int limit)
    {
        return limit - 1;
    }

    protected override void WriteCodeBits(int code)
    {
        bitBuffer = bitBuffer << GetCodeSize() | code;
        bitCount += GetCodeSize();
        for (; bitCount >= 8; bitCount -= 8)
        {
            // Takes the oldest eight pending bits; higher leftovers in bitBuffer are dropped by
            // the byte cast.
            block[blockLength++] = (byte)(bitBuffer >> (bitCount - 8));
            if (blockLength == block.Length)
            {
                FlushBlock(blockLength);
                blockLength = 0;
            }
        }
    }

    private void FlushBlock(byte length)
    {
        writer.WriteBlock(block, length);
        // Each flushed block is replaced by a fresh array, so the writer may hold on to the old
        // one.
        block = new byte[255];
    }
}
