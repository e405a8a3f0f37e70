/// <summary>
/// Computes a 16-byte digest with the MD4 round structure: four 32-bit state words, a 16-word
/// message block, and three rounds of sixteen steps that use the F, G and H mixing functions.
/// ProcessBlock takes message bytes four at a time, packs them little-endian into the block, and
/// runs Complete whenever the block fills. ProcessLength puts the 64-bit bit count into the last
/// two words. CopyTo finishes through the inherited PadMessage, writes the state words out
/// little-endian and resets through Flush. GetNext and SetNext clone and restore the full state, so
/// a partial hash can be saved and resumed.
/// </summary>
internal sealed class HashDigest : BlockDigestBase
{
    /// <summary>
    /// The four running chaining words. Flush seeds them, and each Complete adds its block result
    /// into them, so they carry the hash from one block to the next.
    /// </summary>
    private int stateA;
    private int stateB;
    private int stateC;
    private int stateD;

    /// <summary>
    /// Index of the next free slot in words, from 0 to 15. Reaching 16 triggers Complete, which
    /// sets it back to 0.
    /// </summary>
    private int wordOffset;
    /// <summary>
    /// The current 16-word block. Slots not yet filled stay zero because Flush and Complete clear
    /// the whole array, and the length step depends on that.
    /// </summary>
    private int[] words = new int[16];

    public HashDigest()
    {
        this.Flush();
    }

    /// <summary>
    /// Copies another digest in mid-stream: the inherited part goes through the base constructor,
    /// and CopyState then takes the state words, the block and the offset.
    /// </summary>
    public HashDigest(HashDigest other)
        : base(other)
    {
        this.CopyState(other);
    }

    /// <summary>
    /// Copies into this instance's own words array, element by element, so later updates to either
    /// digest leave the other unchanged.
    /// </summary>
    private void CopyState(HashDigest other)
    {
        this.CopyFrom(other);
        this.stateA = other.stateA;
        this.stateB = other.stateB;
        this.stateC = other.stateC;
        this.stateD = other.stateD;
        global::System.Array.Copy(other.words, 0, this.words, 0, other.words.Length);
        this.wordOffset = other.wordOffset;
    }

    public override string Description()
    {
        return StringPool.Lookup(-188288938);
    }

    public override int Length()
    {
        return 16;
    }

    internal override void ProcessBlock(byte[] input, int offset)
    {
        // Packs four bytes little-endian: the bytes 01 02 03 04 become the word 0x04030201.
        this.words[this.wordOffset++] = (((int)input[offset] & 255) | (((int)input[offset + 1] & 255) << 8) | (((int)input[offset + 2] & 255) << 16) | (((int)input[offset + 3] & 255) << 24));
        if (this.wordOffset == 16)
        {
            this.Complete();
        }
    }

    internal override void ProcessLength(long bitLength)
    {
        // The count needs words 14 and 15. At offset 15, word 14 is already taken, so the block is
        // processed first and the count goes into the freshly cleared block; at offsets 0 to 14
        // both slots are still free.
        if (this.wordOffset > 14)
        {
            this.Complete();
        }
        // The int cast keeps the low 32 bits and the unsigned shift supplies the high 32 bits. A
        // count of 0x100000008 stores 8 in word 14 and 1 in word 15.
        this.words[14] = (int)(bitLength & (long)(-1));
        this.words[15] = (int)((long)((ulong)bitLength >> 32));
    }

    private void UnpackWord(int word, byte[] output, int offset)
    {
        output[offset] = (byte)word;
        output[offset + 1] = (byte)((uint)word >> 8);
        output[offset + 2] = (byte)((uint)word >> 16);
        output[offset + 3] = (byte)((uint)word >> 24);
    }

    public override int CopyTo(byte[] output, int offset)
    {
        // The state words are read only after PadMessage returns, so the output includes any final
        // blocks it processes.
        this.PadMessage();
        // Writes 16 bytes from offset, state A first and each word low byte first, so output needs
        // 16 free bytes there.
        this.UnpackWord(this.stateA, output, offset);
        this.UnpackWord(this.stateB, output, offset + 4);
        this.UnpackWord(this.stateC, output, offset + 8);
        this.UnpackWord(this.stateD, output, offset + 12);
        // The reset means the next input starts a new message rather than extending this one.
        this.Flush();
        return 16;
    }

    public override void Flush()
    {
        base.Flush();
        this.stateA = 1732584193;
        this.stateB = -271733879;
        this.stateC = -1732584194;
        this.stateD = 271733878;
        this.wordOffset = 0;
        for (int i = 0; i != this.words.Length; i++)
        {
            this.words[i] = 0;
        }
    }

    private int RotateLeft(int value, int shift)
    {
        // Rotates left by shift bits, for shift from 1 to 31. The uint cast makes the right shift
        // fill with zeros rather than copies of the sign bit; 0x80000001 rotated by 3 gives
        // 0x0000000C.
        return value << shift | (int)((uint)value >> 32 - shift);
    }

    private int F(int x, int y, int z)
    {
        // Bitwise choice: each result bit comes from y where x has a 1 and from z where x has a 0.
        return (x & y) | (~x & z);
    }

    private int G(int x, int y, int z)
    {
        // Bitwise majority: a result bit is 1 where at least two of x, y and z have a 1.
        return (x & y) | (x & z) | (y & z);
    }

    private int H(int x, int y, int z)
    {
        // Bitwise parity: a result bit is 1 where an odd number of the inputs have a 1.
        return x ^ y ^ z;
    }

    /// <summary>
    /// Mixes the block into the state in 48 steps, updating a, d, c and b in turn. Round one takes
    /// the words in order with F. Round two takes them by column (0, 4, 8, 12, then 1, 5, 9, 13)
    /// with G and an added constant. Round three takes them in the order 0, 8, 4, 12, 2, 10, 6, 14,
    /// and so on, with H and another constant.
    /// </summary>
    internal override void Complete()
    {
        int a = this.stateA;
        int b = this.stateB;
        int c = this.stateC;
        int d = this.stateD;
        a = this.RotateLeft(a + this.F(b, c, d) + this.words[0], 3);
        d = this.RotateLeft(d + this.F(a, b, c) + this.words[1], 7);
        c = this.RotateLeft(c + this.F(d, a, b) + this.words[2], 11);
        b = this.RotateLeft(b + this.F(c, d, a) + this.words[3], 19);
        a = this.RotateLeft(a + this.F(b, c, d) + this.words[4], 3);
        d = this.RotateLeft(d + this.F(a, b, c) + this.words[5], 7);
        c = this.RotateLeft(c + this.F(d, a, b) + this.words[6], 11);
        b = this.RotateLeft(b + this.F(c, d, a) + this.words[7], 19);
        a = this.RotateLeft(a + this.F(b, c, d) + this.words[8], 3);
        d = this.RotateLeft(d + this.F(a, b, c) + this.words[9], 7);
        c = this.RotateLeft(c + this.F(d, a, b) + this.words[10], 11);
        b = this.RotateLeft(b + this.F(c, d, a) + this.words[11], 19);
        a = this.RotateLeft(a + this.F(b, c, d) + this.words[12], 3);
        d = this.RotateLeft(d + this.F(a, b, c) + this.words[13], 7);
        c = this.RotateLeft(c + this.F(d, a, b) + this.words[14], 11);
        b = this.RotateLeft(b + this.F(c, d, a) + this.words[15], 19);
        a = this.RotateLeft(a + this.G(b, c, d) + this.words[0] + 1518500249, 3);
        d = this.RotateLeft(d + this.G(a, b, c) + this.words[4] + 1518500249, 5);
        c = this.RotateLeft(c + this.G(d, a, b) + this.words[8] + 1518500249, 9);
        b = this.RotateLeft(b + this.G(c, d, a) + this.words[12] + 1518500249, 13);
        a = this.RotateLeft(a + this.G(b, c, d) + this.words[1] + 1518500249, 3);
        d = this.RotateLeft(d + this.G(a, b, c) + this.words[5] + 1518500249, 5);
        c = this.RotateLeft(c + this.G(d, a, b) + this.words[9] + 1518500249, 9);
        b = this.RotateLeft(b + this.G(c, d, a) + this.words[13] + 1518500249, 13);
        a = this.RotateLeft(a + this.G(b, c, d) + this.words[2] + 1518500249, 3);
        d = this.RotateLeft(d + this.G(a, b, c) + this.words[6] + 1518500249, 5);
        c = this.RotateLeft(c + this.G(d, a, b) + this.words[10] + 1518500249, 9);
        b = this.RotateLeft(b + this.G(c, d, a) + this.words[14] + 1518500249, 13);
        a = this.RotateLeft(a + this.G(b, c, d) + this.words[3] + 1518500249, 3);
        d = this.RotateLeft(d + this.G(a, b, c) + this.words[7] + 1518500249, 5);
        c = this.RotateLeft(c + this.G(d, a, b) + this.words[11] + 1518500249, 9);
        b = this.RotateLeft(b + this.G(c, d, a) + this.words[15] + 1518500249, 13);
        a = this.RotateLeft(a + this.H(b, c, d) + this.words[0] + 1859775393, 3);
        d = this.RotateLeft(d + this.H(a, b, c) + this.words[8] + 1859775393, 9);
        c = this.RotateLeft(c + this.H(d, a, b) + this.words[4] + 1859775393, 11);
        b = this.RotateLeft(b + this.H(c, d, a) + this.words[12] + 1859775393, 15);
        a = this.RotateLeft(a + this.H(b, c, d) + this.words[2] + 1859775393, 3);
        d = this.RotateLeft(d + this.H(a, b, c) + this.words[10] + 1859775393, 9);
        c = this.RotateLeft(c + this.H(d, a, b) + this.words[6] + 1859775393, 11);
        b = this.RotateLeft(b + this.H(c, d, a) + this.words[14] + 1859775393, 15);
        a = this.RotateLeft(a + this.H(b, c, d) + this.words[1] + 1859775393, 3);
        d = this.RotateLeft(d + this.H(a, b, c) + this.words[9] + 1859775393, 9);
        c = this.RotateLeft(c + this.H(d, a, b) + this.words[5] + 1859775393, 11);
        b = this.RotateLeft(b + this.H(c, d, a) + this.words[13] + 1859775393, 15);
        a = this.RotateLeft(a + this.H(b, c, d) + this.words[3] + 1859775393, 3);
        d = this.RotateLeft(d + this.H(a, b, c) + this.words[11] + 1859775393, 9);
        c = this.RotateLeft(c + this.H(d, a, b) + this.words[7] + 1859775393, 11);
        b = this.RotateLeft(b + this.H(c, d, a) + this.words[15] + 1859775393, 15);
        // The block result is added to the previous state rather than stored over it, so every
        // earlier block still affects the final value.
        this.stateA += a;
        this.stateB += b;
        this.stateC += c;
        this.stateD += d;
        this.wordOffset = 0;
        for (int i = 0; i != this.words.Length; i++)
        {
            this.words[i] = 0;
        }
    }

    public override IChainable GetNext()
    {
        return new HashDigest(this);
    }

    public override void SetNext(IChainable other)
    {
        // Throws InvalidCastException when other is not a HashDigest.
        HashDigest digest = (HashDigest)other;
        this.CopyState(digest);
    }
}
