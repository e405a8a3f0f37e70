/*
 * Accumulates up to 32 bytes in the inherited buffer dlqp, with dlqq as the fill count.
 * FinalizeBlock fills a fresh 32-byte array through dlqs, passes it with dlqp to the base dlqr to
 * write output, then calls dlqr.
 */
using System;
using System.Linq;

internal sealed class BlockBuffer3 : BlockHashBase
{
    public BlockBuffer3(HashState2 state)
    {
        dlqo = state.dlqo;
    }

    public string AlgorithmName()
    {
        return StringTable2.Lookup(-2077813558);
    }

    public int BlockSize()
    {
        return 32;
    }

    public void WriteByte(byte value)
    {
        if (dlqq > 31)
            throw new System.ArgumentException(StringTable2.Lookup(-2077999953));

        dlqp[dlqq++] = value;
    }

    public void WriteBytes(byte[] buffer, int offset, int length)
    {
        // Example: dlqq 30 with length 3 throws, since 30 > 29; length 2 fills the block exactly.
        if (dlqq > (32 - length))
            throw new System.ArgumentException(StringTable2.Lookup(-2077999953));

        System.Array.Copy(buffer, offset, dlqp, dlqq, length);
        dlqq += length;
    }

    public int FinalizeBlock(byte[] output, int outputOffset)
    {
        byte[] length = new byte[32];
        dlqs(length);

        BlockHashBase.dlqr(length, 0, dlqp, 0, output, outputOffset, 32);

        dlqr();

        return 32;
    }
}
