/*
 * Buffers input bytes into the inherited dlqp array at position dlqq and rejects writes past 64
 * bytes. On DoFinal, it writes 32 bytes to the output through BlockHashBase.dlqr and then calls
 * this.dlqr(). The constructor only copies dlqn from another instance.
 */
using System;

internal sealed class Sha256Digest : BlockHashBase
{
    public Sha256Digest(BlockHashBase other)
    {
        dlqn = other.dlqn;
    }

    public string AlgorithmName()
    {
        return StringTable2.Lookup(-2077813512);
    }

    public int GetDigestSize()
    {
        return 32;
    }

    public void Update(byte input)
    {
        // Throws once dlqq exceeds 63, so at most 64 single bytes fit before DoFinal.
        if (dlqq > 63)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077999271));
        }
        dlqp[dlqq++] = input;
    }

    public void BlockUpdate(byte[] input, int offset, int length)
    {
        // Rejects a block when dlqq plus length would pass 64. For example, with 60 bytes
        // buffered, a length of 4 fits and a length of 5 throws.
        if (dlqq > 64 - length)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077999271));
        }
        Array.Copy(input, offset, dlqp, dlqq, length);
        dlqq += length;
    }

    public int DoFinal(byte[] output, int offset)
    {
        byte[] block = new byte[64];
        this.dlqr(block);
        // The output offsets offset, offset + 8 and offset + 24, paired with 8, 16 and 8, together
        // span the 32 bytes the method reports.
        BlockHashBase.dlqr(block, 8, dlqp, 8, output, offset, 8);
        BlockHashBase.dlqr(block, 24, dlqp, 24, output, offset + 8, 16);
        BlockHashBase.dlqr(block, 48, dlqp, 48, output, offset + 24, 8);
        this.dlqr();
        return 32;
    }
}
