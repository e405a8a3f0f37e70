/*
 * Packs variable-width codes into bytes, most significant bit first, collects them in 255-byte
 * blocks and passes each full block to the output view. The override that takes a code appends its
 * bits and writes a block whenever one fills. WriteCode ends a run: it emits the clear code,
 * writes the pending block, pads the leftover bits into one final byte, calls Resize on the output
 * and resets all buffer state, so the next code starts on a byte boundary.
 */
using System;

internal sealed partial class BlockBitWriter : LzwColorEncoder
{
    public BlockBitWriter(IPanelView stream, int initCodeSize)
        : base(initCodeSize, BitOrder.PixelValues)
    {
        block = new byte[255];
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923699735));
        }

        output = stream;
    }

    public override void WriteCode(int codesize)
    {
        base.WriteCode(codesize);
        EmitCode(GetClearCode());
        if (blockLength > 0)
        {
            WriteBlock(blockLength);
        }

        blockLength = 0;
        if (bitCount > 0)
        {
            // Subtraction binds before the shift, so leftover bits are left-aligned: with 3 bits
            // 101 pending, shifting by 5 gives 10100000.
            block[blockLength++] = (byte)(bitBuffer << 8 - bitCount);
        }

        output.__nc5aafe32e78245ac1f569a17(block, blockLength);
        output.Resize(codesize);
        bitCount = 0;
        blockLength = 0;
        bitBuffer = 0;
    }

    protected override int ComputeMaxCode(int size)
    {
        return size - 1;
    }

    protected override void __nbf22d352ad9ca62eb44abbf9(int flush)
    {
        bitBuffer = (bitBuffer << GetCodeBits()) | flush;
        bitCount += GetCodeBits();
        while (bitCount >= 8)
        {
            block[blockLength++] = (byte)(bitBuffer >> bitCount - 8);
            if (blockLength == block.Length)
            {
                WriteBlock(blockLength);
                blockLength = 0;
            }

            bitCount -= 8;
        }
    }

    private void WriteBlock(byte length)
    {
        output.__nc5aafe32e78245ac1f569a17(block, length);
        // Each written block is replaced by a fresh array, so the output may hold on to the old
        // one.
        block = new byte[255];
    }
}
