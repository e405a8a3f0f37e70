/// <summary>
/// Computes the MD5 digest from 32-bit little-endian words given one at a time through HashCore.
/// HashCore fills a 16-word buffer and runs the 64-step compression when the buffer is full.
/// ProcessLength zero-pads the last block and writes the 64-bit message bit length into its final
/// two words. FinalizeHash first calls the base dmlm, then writes the four state words as 16
/// little-endian bytes and resets. All of these methods share the state words, the buffer and
/// wordOffset. Clone and RestoreState copy that full state, so a running hash can be snapshotted
/// and resumed.
/// </summary>
internal sealed class SystemRandomSource
    : BlockDigestBase
{
    /// <summary>
    /// Four 32-bit chaining values, updated after each block and written out in A, B, C, D order as
    /// the digest.
    /// </summary>
    private uint stateA;
    private uint stateB;
    private uint stateC;
    private uint stateD;
    /// <summary>
    /// Number of words buffered in the current block, 0..15 between calls; it goes back to 0 after
    /// each block transform.
    /// </summary>
    private int wordOffset = 0;
    /// <summary>
    /// Block buffer of 16 words (64 bytes). It is filled in place and cleared, never replaced.
    /// </summary>
    private uint[] words = new uint[16];
    public SystemRandomSource()
    {
        Reset();
    }
    /// <summary>
    /// The base copy runs first, then CopyFrom copies the base state again through dmlm along with
    /// this class's fields, so the clone can go on hashing on its own.
    /// </summary>
    public SystemRandomSource(SystemRandomSource other)
    : base((BlockDigestBase)other)
    {
        this.CopyFrom(other);
    }
    /// <summary>
    /// Left-rotation amounts per step: S1x for the F round, S2x for G, S3x for H and S4x for I,
    /// each round cycling through its four values.
    /// </summary>
    private static readonly int S11 = 7;
    private static readonly int S12 = 12;
    private static readonly int S13 = 17;
    private static readonly int S14 = 22;
    private static readonly int S21 = 5;
    private static readonly int S22 = 9;
    private static readonly int S23 = 14;
    private static readonly int S24 = 20;
    private static readonly int S31 = 4;
    private static readonly int S32 = 11;
    private static readonly int S33 = 16;
    private static readonly int S34 = 23;
    private static readonly int S41 = 6;
    private static readonly int S42 = 10;
    private static readonly int S43 = 15;
    private static readonly int S44 = 21;
    /// <summary>
    /// Copies the whole buffer and the offset as well as the state words, so a half-filled block
    /// carries over.
    /// </summary>
    private void CopyFrom(SystemRandomSource other)
    {
        dmlm((BlockDigestBase)other);
        stateA = other.stateA;
        stateB = other.stateB;
        stateC = other.stateC;
        stateD = other.stateD;
        System.Array.Copy((System.Array)other.words, 0, (System.Array)words, 0, other.words.Length);
        wordOffset = other.wordOffset;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string AlgorithmName()
    {
        return StringTable2.Lookup(-2076898273);
    }
    /// <summary>
    /// Digest length in bytes: four 32-bit words.
    /// </summary>
    public override int HashSize()
    {
        return 16;
    }
    internal override void HashCore(byte[] input, int offset)
    {
        // Four bytes at offset are read as one little-endian word. When the 16th word arrives
        // (offset goes from 15 to 16), the block is compressed and TransformBlock sets the offset
        // back to 0.
        words[wordOffset] = EndianBitConverter.ReadUInt32LittleEndianAt(input, offset);
        SystemRandomSource self = this;
        int next = wordOffset + 1;
        self.wordOffset = next;
        if (next == 16)
        {
            TransformBlock();
        }
    }
    internal override void ProcessLength(long bitLength)
    {
        // With wordOffset 15 there is no room for the two length words, so word 15 is zeroed and
        // the block is compressed first. Then words 0..13 of a fresh block are zeroed.
        if (wordOffset > 14)
        {
            if (wordOffset == 15)
            {
                words[15] = 0;
            }
            TransformBlock();
        }
        // For example, with wordOffset 3, words 3..13 are zeroed. The block with the length is not
        // compressed here.
        for (int i = wordOffset; i < 14; i++)
        {
            words[i] = 0;
        }
        // The length is stored low word first; for example, 448 bits gives words[14] = 448 and
        // words[15] = 0.
        words[14] = (uint)bitLength;
        words[15] = (uint)(bitLength >> 32);
    }
    public override int FinalizeHash(byte[] output, int offset)
    {
        // dmlm runs before the state is read, and output needs 16 bytes starting at offset.
        dmlm();
        EndianBitConverter.WriteUInt32LittleEndianAt(stateA, output, offset);
        EndianBitConverter.WriteUInt32LittleEndianAt(stateB, output, offset + 4);
        EndianBitConverter.WriteUInt32LittleEndianAt(stateC, output, offset + 8);
        EndianBitConverter.WriteUInt32LittleEndianAt(stateD, output, offset + 12);
        // The object is reset after output, so it can hash a new message with no separate Reset
        // call.
        Reset();
        return 16;
    }
    public override void Reset()
    {
        base.Reset();
        // Fixed starting state. The base state, the offset and the whole buffer are also cleared.
        stateA = 0x67452301;
        stateB = 0xefcdab89;
        stateC = 0x98badcfe;
        stateD = 0x10325476;
        wordOffset = 0;
        for (int i = 0; i != words.Length; i++)
        {
            words[i] = 0;
        }
    }
    private static uint F(uint x, uint y, uint z)
    {
        // Takes y's bits where x is 1 and z's bits where x is 0; for example, x=1100, y=1010,
        // z=0110 gives 1010.
        return (x & y) | ((~x) & z);
    }
    private static uint G(uint x, uint y, uint z)
    {
        // Takes x's bits where z is 1 and y's bits where z is 0.
        return (x & z) | (y & (~z));
    }
    private static uint H(uint x, uint y, uint z)
    {
        // Bitwise parity of the three inputs.
        return x ^ y ^ z;
    }
    private static uint I(uint x, uint y, uint z)
    {
        // Exclusive-or of y with (x OR NOT z).
        return y ^ (x | (~z));
    }
    internal override void TransformBlock()
    {
        // Runs four rounds of 16 steps. Each step adds a round function of three registers, one
        // message word and a constant, rotates left by the round's shift, and adds the next
        // register. Words are read in order 0..15 in round F, then (1+5i), (5+3i) and (7i) mod 16
        // in rounds G, H and I.
        uint a = stateA;
        uint b = stateB;
        uint c = stateC;
        uint d = stateD;
        // uint addition wraps modulo 2^32 as the digest needs; in a checked context these lines
        // would throw on overflow.
        a = BitOperations.RotateLeft(a + F(b, c, d) + words[0] + 0xd76aa478, S11) + b;
        d = BitOperations.RotateLeft(d + F(a, b, c) + words[1] + 0xe8c7b756, S12) + a;
        c = BitOperations.RotateLeft(c + F(d, a, b) + words[2] + 0x242070db, S13) + d;
        b = BitOperations.RotateLeft(b + F(c, d, a) + words[3] + 0xc1bdceee, S14) + c;
        a = BitOperations.RotateLeft(a + F(b, c, d) + words[4] + 0xf57c0faf, S11) + b;
        d = BitOperations.RotateLeft(d + F(a, b, c) + words[5] + 0x4787c62a, S12) + a;
        c = BitOperations.RotateLeft(c + F(d, a, b) + words[6] + 0xa8304613, S13) + d;
        b = BitOperations.RotateLeft(b + F(c, d, a) + words[7] + 0xfd469501, S14) + c;
        a = BitOperations.RotateLeft(a + F(b, c, d) + words[8] + 0x698098d8, S11) + b;
        d = BitOperations.RotateLeft(d + F(a, b, c) + words[9] + 0x8b44f7af, S12) + a;
        c = BitOperations.RotateLeft(c + F(d, a, b) + words[10] + 0xffff5bb1, S13) + d;
        b = BitOperations.RotateLeft(b + F(c, d, a) + words[11] + 0x895cd7be, S14) + c;
        a = BitOperations.RotateLeft(a + F(b, c, d) + words[12] + 0x6b901122, S11) + b;
        d = BitOperations.RotateLeft(d + F(a, b, c) + words[13] + 0xfd987193, S12) + a;
        c = BitOperations.RotateLeft(c + F(d, a, b) + words[14] + 0xa679438e, S13) + d;
        b = BitOperations.RotateLeft(b + F(c, d, a) + words[15] + 0x49b40821, S14) + c;
        a = BitOperations.RotateLeft(a + G(b, c, d) + words[1] + 0xf61e2562, S21) + b;
        d = BitOperations.RotateLeft(d + G(a, b, c) + words[6] + 0xc040b340, S22) + a;
        c = BitOperations.RotateLeft(c + G(d, a, b) + words[11] + 0x265e5a51, S23) + d;
        b = BitOperations.RotateLeft(b + G(c, d, a) + words[0] + 0xe9b6c7aa, S24) + c;
        a = BitOperations.RotateLeft(a + G(b, c, d) + words[5] + 0xd62f105d, S21) + b;
        d = BitOperations.RotateLeft(d + G(a, b, c) + words[10] + 0x02441453, S22) + a;
        c = BitOperations.RotateLeft(c + G(d, a, b) + words[15] + 0xd8a1e681, S23) + d;
        b = BitOperations.RotateLeft(b + G(c, d, a) + words[4] + 0xe7d3fbc8, S24) + c;
        a = BitOperations.RotateLeft(a + G(b, c, d) + words[9] + 0x21e1cde6, S21) + b;
        d = BitOperations.RotateLeft(d + G(a, b, c) + words[14] + 0xc33707d6, S22) + a;
        c = BitOperations.RotateLeft(c + G(d, a, b) + words[3] + 0xf4d50d87, S23) + d;
        b = BitOperations.RotateLeft(b + G(c, d, a) + words[8] + 0x455a14ed, S24) + c;
        a = BitOperations.RotateLeft(a + G(b, c, d) + words[13] + 0xa9e3e905, S21) + b;
        d = BitOperations.RotateLeft(d + G(a, b, c) + words[2] + 0xfcefa3f8, S22) + a;
        c = BitOperations.RotateLeft(c + G(d, a, b) + words[7] + 0x676f02d9, S23) + d;
        b = BitOperations.RotateLeft(b + G(c, d, a) + words[12] + 0x8d2a4c8a, S24) + c;
        a = BitOperations.RotateLeft(a + H(b, c, d) + words[5] + 0xfffa3942, S31) + b;
        d = BitOperations.RotateLeft(d + H(a, b, c) + words[8] + 0x8771f681, S32) + a;
        c = BitOperations.RotateLeft(c + H(d, a, b) + words[11] + 0x6d9d6122, S33) + d;
        b = BitOperations.RotateLeft(b + H(c, d, a) + words[14] + 0xfde5380c, S34) + c;
        a = BitOperations.RotateLeft(a + H(b, c, d) + words[1] + 0xa4beea44, S31) + b;
        d = BitOperations.RotateLeft(d + H(a, b, c) + words[4] + 0x4bdecfa9, S32) + a;
        c = BitOperations.RotateLeft(c + H(d, a, b) + words[7] + 0xf6bb4b60, S33) + d;
        b = BitOperations.RotateLeft(b + H(c, d, a) + words[10] + 0xbebfbc70, S34) + c;
        a = BitOperations.RotateLeft(a + H(b, c, d) + words[13] + 0x289b7ec6, S31) + b;
        d = BitOperations.RotateLeft(d + H(a, b, c) + words[0] + 0xeaa127fa, S32) + a;
        c = BitOperations.RotateLeft(c + H(d, a, b) + words[3] + 0xd4ef3085, S33) + d;
        b = BitOperations.RotateLeft(b + H(c, d, a) + words[6] + 0x04881d05, S34) + c;
        a = BitOperations.RotateLeft(a + H(b, c, d) + words[9] + 0xd9d4d039, S31) + b;
        d = BitOperations.RotateLeft(d + H(a, b, c) + words[12] + 0xe6db99e5, S32) + a;
        c = BitOperations.RotateLeft(c + H(d, a, b) + words[15] + 0x1fa27cf8, S33) + d;
        b = BitOperations.RotateLeft(b + H(c, d, a) + words[2] + 0xc4ac5665, S34) + c;
        a = BitOperations.RotateLeft(a + I(b, c, d) + words[0] + 0xf4292244, S41) + b;
        d = BitOperations.RotateLeft(d + I(a, b, c) + words[7] + 0x432aff97, S42) + a;
        c = BitOperations.RotateLeft(c + I(d, a, b) + words[14] + 0xab9423a7, S43) + d;
        b = BitOperations.RotateLeft(b + I(c, d, a) + words[5] + 0xfc93a039, S44) + c;
        a = BitOperations.RotateLeft(a + I(b, c, d) + words[12] + 0x655b59c3, S41) + b;
        d = BitOperations.RotateLeft(d + I(a, b, c) + words[3] + 0x8f0ccc92, S42) + a;
        c = BitOperations.RotateLeft(c + I(d, a, b) + words[10] + 0xffeff47d, S43) + d;
        b = BitOperations.RotateLeft(b + I(c, d, a) + words[1] + 0x85845dd1, S44) + c;
        a = BitOperations.RotateLeft(a + I(b, c, d) + words[8] + 0x6fa87e4f, S41) + b;
        d = BitOperations.RotateLeft(d + I(a, b, c) + words[15] + 0xfe2ce6e0, S42) + a;
        c = BitOperations.RotateLeft(c + I(d, a, b) + words[6] + 0xa3014314, S43) + d;
        b = BitOperations.RotateLeft(b + I(c, d, a) + words[13] + 0x4e0811a1, S44) + c;
        a = BitOperations.RotateLeft(a + I(b, c, d) + words[4] + 0xf7537e82, S41) + b;
        d = BitOperations.RotateLeft(d + I(a, b, c) + words[11] + 0xbd3af235, S42) + a;
        c = BitOperations.RotateLeft(c + I(d, a, b) + words[2] + 0x2ad7d2bb, S43) + d;
        b = BitOperations.RotateLeft(b + I(c, d, a) + words[9] + 0xeb86d391, S44) + c;
        // Feed-forward: the block's result is added to the previous state, not put in its place.
        stateA += a;
        stateB += b;
        stateC += c;
        stateD += d;
        // Only the offset is reset here. Old words stay in the buffer until new words overwrite
        // them or ProcessLength zero-fills them.
        wordOffset = 0;
    }
    public override INodeCloner Clone()
    {
        // Returns an independent snapshot made by the copy constructor.
        return new SystemRandomSource(this);
    }
    public override void RestoreState(INodeCloner other)
    {
        // The cast requires other to be a SystemRandomSource, whose full state then replaces this
        // one's.
        SystemRandomSource source = (SystemRandomSource)other;
        this.CopyFrom(source);
    }
}
