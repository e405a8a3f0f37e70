/// <summary>
/// Computes a 16-byte digest by buffering 32-bit words and running a three-pass, 48-step
/// compression over each full block of 16 words. ProcessBlock stores one word per call and calls
/// ProcessFinalBlock once 16 are held. ProcessLength places the 64-bit length in the last two word
/// slots. ReadBlock calls the inherited Pad, writes the four state words and resets everything
/// through Close. The four state words, the word buffer and its fill count are the shared state.
/// Clone and CopyFrom duplicate them together with the inherited state, so a copy can go on hashing
/// on its own.
/// </summary>
internal sealed class BlockHashDigest : BlockHasher
{
    private int stateA;
    private int stateB;
    private int stateC;
    private int stateD;
    /// <summary>
    /// Number of words already stored in words, 0 to 15 between calls; reaching 16 triggers
    /// compression and resets it to 0.
    /// </summary>
    private int wordOffset;
    /// <summary>
    /// Message block of 16 words being filled; slots 14 and 15 also receive the bit length.
    /// </summary>
    private int[] words = new int[16];
    public BlockHashDigest()
    {
        // Sets the initial state words and empties the buffer, the same reset ReadBlock performs
        // after output.
        Close();
    }
    public BlockHashDigest(BlockHashDigest source) : base(source)
    {
        CopyDigestState(source);
    }
    private void CopyDigestState(BlockHashDigest source)
    {
        // Copies the inherited state first, then the digest's own fields; both buffers hold 16
        // words, so copying source.words.Length fills the target exactly.
        CopyStateFrom(source);
        stateA = source.stateA;
        stateB = source.stateB;
        stateC = source.stateC;
        stateD = source.stateD;
        System.Array.Copy(source.words, 0, words, 0, source.words.Length);
        wordOffset = source.wordOffset;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string Text()
    {
        return StringTable.cgza(1247363214);
    }
    public override int Offset()
    {
        // Matches the 16 bytes ReadBlock writes.
        return 16;
    }
    internal override void ProcessBlock(byte[] input, int offset)
    {
        // Each call consumes the four bytes at offset as one word, not a whole block; the 16th
        // call completes the block and compresses it.
        words[wordOffset++] = (int)ByteWordConverter.bxnm(input, offset);
        if (wordOffset == 16)
        {
            ProcessFinalBlock();
        }
    }
    internal override void ProcessLength(long bitLength)
    {
        // Words 14 and 15 must stay free for the length, so a block with 15 words already filled
        // is compressed first and the length goes into a fresh, zeroed block.
        if (wordOffset > 14)
        {
            ProcessFinalBlock();
        }
        // Low half first, then high half: for bitLength 0x100000008 this stores 8 in words[14] and
        // 1 in words[15]. The block is not compressed here.
        words[14] = (int)(bitLength & 0xffffffffL);
        words[15] = (int)(bitLength >> 32);
    }
    public override int ReadBlock(byte[] output, int offset)
    {
        Pad();
        // After Pad, the four state words are written at offset, offset + 4, offset + 8 and offset
        // + 12.
        ByteWordConverter.bxni((uint)stateA, output, offset);
        ByteWordConverter.bxni((uint)stateB, output, offset + 4);
        ByteWordConverter.bxni((uint)stateC, output, offset + 8);
        ByteWordConverter.bxni((uint)stateD, output, offset + 12);
        // Resetting after output lets the same instance start a new digest without a separate
        // Close call.
        Close();
        return 16;
    }
    public override void Close()
    {
        base.Close();
        // Fixed starting values for the four state words; the two above 0x7FFFFFFF need unchecked
        // casts to fit in int.
        stateA = 1732584193;
        stateB = unchecked((int)(0xefcdab89));
        stateC = unchecked((int)(0x98badcfe));
        stateD = 271733878;
        wordOffset = 0;
        for (int i = 0; i != words.Length; i++)
        {
            words[i] = 0;
        }
    }
    private int RoundF(int u, int v, int w)
    {
        // Per bit, u selects v where u is 1 and w where u is 0: u=1100, v=1010, w=0110 gives
        // 1000|0010 = 1010.
        return (u & v) | (~u & w);
    }
    private int RoundG(int u, int v, int w)
    {
        // Per-bit majority of the three inputs: with the same inputs, 1000|0100|0010 = 1110.
        return (u & v) | (u & w) | (v & w);
    }
    private int RoundH(int u, int v, int w)
    {
        // Per-bit parity: 1100^1010^0110 = 0000.
        return (u ^ v ^ w);
    }
    internal override void ProcessFinalBlock()
    {
        // Works on copies so the state words are combined with the results only at the end.
        int va = stateA;
        int vb = stateB;
        int vc = stateC;
        int vd = stateD;
        // First pass: RoundF, words in order 0 to 15, rotations cycling 3, 7, 11, 19, no added
        // constant; the target rotates through va, vd, vc, vb each step.
        va = BitOperations.RotateLeft(va + RoundF(vb, vc, vd) + words[0], 3);
        vd = BitOperations.RotateLeft(vd + RoundF(va, vb, vc) + words[1], 7);
        vc = BitOperations.RotateLeft(vc + RoundF(vd, va, vb) + words[2], 11);
        vb = BitOperations.RotateLeft(vb + RoundF(vc, vd, va) + words[3], 19);
        va = BitOperations.RotateLeft(va + RoundF(vb, vc, vd) + words[4], 3);
        vd = BitOperations.RotateLeft(vd + RoundF(va, vb, vc) + words[5], 7);
        vc = BitOperations.RotateLeft(vc + RoundF(vd, va, vb) + words[6], 11);
        vb = BitOperations.RotateLeft(vb + RoundF(vc, vd, va) + words[7], 19);
        va = BitOperations.RotateLeft(va + RoundF(vb, vc, vd) + words[8], 3);
        vd = BitOperations.RotateLeft(vd + RoundF(va, vb, vc) + words[9], 7);
        vc = BitOperations.RotateLeft(vc + RoundF(vd, va, vb) + words[10], 11);
        vb = BitOperations.RotateLeft(vb + RoundF(vc, vd, va) + words[11], 19);
        va = BitOperations.RotateLeft(va + RoundF(vb, vc, vd) + words[12], 3);
        vd = BitOperations.RotateLeft(vd + RoundF(va, vb, vc) + words[13], 7);
        vc = BitOperations.RotateLeft(vc + RoundF(vd, va, vb) + words[14], 11);
        vb = BitOperations.RotateLeft(vb + RoundF(vc, vd, va) + words[15], 19);
        // Second pass: RoundG plus constant 1518500249, words taken column-wise (0, 4, 8, 12, 1,
        // 5, ...), rotations 3, 5, 9, 13.
        va = BitOperations.RotateLeft(va + RoundG(vb, vc, vd) + words[0] + 1518500249, 3);
        vd = BitOperations.RotateLeft(vd + RoundG(va, vb, vc) + words[4] + 1518500249, 5);
        vc = BitOperations.RotateLeft(vc + RoundG(vd, va, vb) + words[8] + 1518500249, 9);
        vb = BitOperations.RotateLeft(vb + RoundG(vc, vd, va) + words[12] + 1518500249, 13);
        va = BitOperations.RotateLeft(va + RoundG(vb, vc, vd) + words[1] + 1518500249, 3);
        vd = BitOperations.RotateLeft(vd + RoundG(va, vb, vc) + words[5] + 1518500249, 5);
        vc = BitOperations.RotateLeft(vc + RoundG(vd, va, vb) + words[9] + 1518500249, 9);
        vb = BitOperations.RotateLeft(vb + RoundG(vc, vd, va) + words[13] + 1518500249, 13);
        va = BitOperations.RotateLeft(va + RoundG(vb, vc, vd) + words[2] + 1518500249, 3);
        vd = BitOperations.RotateLeft(vd + RoundG(va, vb, vc) + words[6] + 1518500249, 5);
        vc = BitOperations.RotateLeft(vc + RoundG(vd, va, vb) + words[10] + 1518500249, 9);
        vb = BitOperations.RotateLeft(vb + RoundG(vc, vd, va) + words[14] + 1518500249, 13);
        va = BitOperations.RotateLeft(va + RoundG(vb, vc, vd) + words[3] + 1518500249, 3);
        vd = BitOperations.RotateLeft(vd + RoundG(va, vb, vc) + words[7] + 1518500249, 5);
        vc = BitOperations.RotateLeft(vc + RoundG(vd, va, vb) + words[11] + 1518500249, 9);
        vb = BitOperations.RotateLeft(vb + RoundG(vc, vd, va) + words[15] + 1518500249, 13);
        // Third pass: RoundH plus constant 1859775393, words in order 0, 8, 4, 12, 2, 10, 6, 14,
        // 1, 9, 5, 13, 3, 11, 7, 15, rotations 3, 9, 11, 15.
        va = BitOperations.RotateLeft(va + RoundH(vb, vc, vd) + words[0] + 1859775393, 3);
        vd = BitOperations.RotateLeft(vd + RoundH(va, vb, vc) + words[8] + 1859775393, 9);
        vc = BitOperations.RotateLeft(vc + RoundH(vd, va, vb) + words[4] + 1859775393, 11);
        vb = BitOperations.RotateLeft(vb + RoundH(vc, vd, va) + words[12] + 1859775393, 15);
        va = BitOperations.RotateLeft(va + RoundH(vb, vc, vd) + words[2] + 1859775393, 3);
        vd = BitOperations.RotateLeft(vd + RoundH(va, vb, vc) + words[10] + 1859775393, 9);
        vc = BitOperations.RotateLeft(vc + RoundH(vd, va, vb) + words[6] + 1859775393, 11);
        vb = BitOperations.RotateLeft(vb + RoundH(vc, vd, va) + words[14] + 1859775393, 15);
        va = BitOperations.RotateLeft(va + RoundH(vb, vc, vd) + words[1] + 1859775393, 3);
        vd = BitOperations.RotateLeft(vd + RoundH(va, vb, vc) + words[9] + 1859775393, 9);
        vc = BitOperations.RotateLeft(vc + RoundH(vd, va, vb) + words[5] + 1859775393, 11);
        vb = BitOperations.RotateLeft(vb + RoundH(vc, vd, va) + words[13] + 1859775393, 15);
        va = BitOperations.RotateLeft(va + RoundH(vb, vc, vd) + words[3] + 1859775393, 3);
        vd = BitOperations.RotateLeft(vd + RoundH(va, vb, vc) + words[11] + 1859775393, 9);
        vc = BitOperations.RotateLeft(vc + RoundH(vd, va, vb) + words[7] + 1859775393, 11);
        vb = BitOperations.RotateLeft(vb + RoundH(vc, vd, va) + words[15] + 1859775393, 15);
        // Adds the pass results into the state, wrapping at 32 bits, so each block builds on all
        // earlier ones.
        stateA += va;
        stateB += vb;
        stateC += vc;
        stateD += vd;
        // Clearing keeps old words out of the next block, whose unfilled slots, including 14 and
        // 15, must start at zero.
        wordOffset = 0;
        for (int i = 0; i != words.Length; i++)
        {
            words[i] = 0;
        }
    }
    public override IChainable Clone()
    {
        return new BlockHashDigest(this);
    }
    public override void CopyFrom(IChainable other)
    {
        // A non-null argument of another IChainable type makes this cast throw
        // InvalidCastException.
        BlockHashDigest source = (BlockHashDigest) other;
        CopyDigestState(source);
    }
}
