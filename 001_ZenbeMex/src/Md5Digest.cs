/*
 * Computes an MD5 digest on top of the BlockHasher base. ProcessBlock gathers 32-bit words into a
 * 16-word buffer and runs the compression in ProcessFinalBlock whenever the buffer fills.
 * ProcessLength places a 64-bit length in the last two words. ReadBlock calls Pad, writes the
 * 16-byte result and then resets the instance. The four state registers and the word buffer are
 * the state this class adds to the base; Close reloads them to their starting values, and Clone or
 * CopyFrom duplicate them along with the base state.
 */
using System;

/// <summary>
/// Managed implementation of the MD5 message digest.
/// </summary>
internal sealed class Md5Digest : BlockHasher
{
    /// <summary>
    /// stateA to stateD are the chaining registers carried from block to block; ReadBlock writes
    /// them out in this order as the digest.
    /// </summary>
    private uint stateA;

    private uint stateB;

    private uint stateC;

    private uint stateD;

    /// <summary>
    /// Count of words already stored in buffer for the current block, from 0 to 15; reaching 16
    /// triggers compression.
    /// </summary>
    private int bufferOffset;

    /// <summary>
    /// One 64-byte block as sixteen words; the field initializer gives every instance, copies
    /// included, its own array.
    /// </summary>
    private uint[] buffer = new uint[16];

    /// <summary>
    /// Close is what loads the MD5 starting values, so a new instance is ready without further
    /// setup.
    /// </summary>
    public Md5Digest()
    {
        Close();
    }

    /// <summary>
    /// The base constructor copies the base state and UnsafeAssign then copies this class's
    /// registers and buffer.
    /// </summary>
    public Md5Digest(Md5Digest src)
        : base(src)
    {
        this.UnsafeAssign(src);
    }

    //number of rotate left bits for each operation
    private static readonly int S11 = 7;

    private static readonly int S12 = 12;

    private static readonly int S13 = 17;

    private static readonly int S14 = 22;


    /// <summary>
    /// Shift amounts for the second round, used with ProcessOp2.
    /// </summary>
    private static readonly int S21 = 5;

    private static readonly int S22 = 9;

    private static readonly int S23 = 14;

    private static readonly int S24 = 20;


    /// <summary>
    /// Shift amounts for the third round, used with ProcessOp3.
    /// </summary>
    private static readonly int S31 = 4;

    private static readonly int S32 = 11;

    private static readonly int S33 = 16;

    private static readonly int S34 = 23;


    /// <summary>
    /// Shift amounts for the fourth round, used with ProcessOp4.
    /// </summary>
    private static readonly int S41 = 6;

    private static readonly int S42 = 10;

    private static readonly int S43 = 15;

    private static readonly int S44 = 21;

    /// <summary>
    /// Copies base state, the four registers, all sixteen buffer words and the fill count;
    /// Array.Copy writes into this instance's own buffer, so the two digests stay independent
    /// afterwards.
    /// </summary>
    private void UnsafeAssign(Md5Digest src)
    {
        CopyStateFrom(src);

        this.stateA = src.stateA;
        this.stateB = src.stateB;
        this.stateC = src.stateC;
        this.stateD = src.stateD;

        Array.Copy(src.buffer, 0, this.buffer, 0, src.buffer.Length);
        this.bufferOffset = src.bufferOffset;
    }

    public override string Text
    {
        get { return StringTable.GetString(1247030866); }
    }

    /// <summary>
    /// Returns 16, the number of bytes ReadBlock writes.
    /// </summary>
    public override int Offset()
    {
        return 16;
    }

    internal override void ProcessBlock(byte[] buffer, int offset)
    {
        // Four bytes at offset become one word; after the sixteenth word the block is compressed
        // and the count restarts at 0.
        this.buffer[this.bufferOffset] = ByteWordConverter.ReadUInt32(buffer, offset); //read data block
        if (++this.bufferOffset == 16) ProcessFinalBlock();
    }

    internal override void ProcessLength(long value)
    {
        // Words 14 and 15 must hold the length, so a block already filled past word 13 cannot take
        // it. With 15 words filled, word 15 is zeroed and the block compressed; ProcessFinalBlock
        // resets the count to 0. With exactly 14 filled, the length fits directly.
        if (this.bufferOffset > 14)
        {
            if (this.bufferOffset == 15)
            {
                this.buffer[15] = 0;
            }

            ProcessFinalBlock();
        }

        // Zeroes the gap between the last data word and word 14; e.g. with 3 words filled, words 3
        // to 13 are cleared.
        for (int i = this.bufferOffset; i < 14; i++)
        {
            this.buffer[i] = 0;
        }

        //copy 64 bits into message buffer
        this.buffer[14] = (uint)value;
        // The upper 32 bits go into word 15, after the lower half in word 14.
        this.buffer[15] = (uint)(value >> 32);
    }

    /// <summary>Finalizes MD5.</summary>
    public override int ReadBlock(byte[] bits, int offset)
    {
        // Pad comes from the base class and must run before the registers are read, since it
        // completes the final block.
        Pad();

        //copy 16 bytes into output buffer
        ByteWordConverter.WriteUInt32(this.stateA, bits, offset);
        ByteWordConverter.WriteUInt32(this.stateB, bits, offset + 4);
        ByteWordConverter.WriteUInt32(this.stateC, bits, offset + 8);
        ByteWordConverter.WriteUInt32(this.stateD, bits, offset + 12);

        // Resetting after output lets the same instance start a new digest; the caller's array
        // needs 16 bytes free from offset.
        Close();
        return 16;
    }

    public override void Close()
    {
        // Base state is cleared first, then the registers are reloaded with the fixed MD5 starting
        // values and the buffer zeroed.
        base.Close();

        //reset registers
        this.stateA = 0x67452301;
        this.stateB = 0xEFCDAB89;
        this.stateC = 0x98BADCFE;
        this.stateD = 0x10325476;
        this.bufferOffset = 0;
        for (int i = 0; i != this.buffer.Length; i++)
        {
            this.buffer[i] = 0;
        }
    }


    // F(X,Y,Z) = XY v not(X) Z
    private static uint ProcessOp1(uint x, uint y, uint z)
    {
        // Bitwise choice: each result bit comes from y where x has a 1 and from z where x has a 0.
        return x & y | ~x & z;
    }

    // G(X,Y,Z) = XZ v Y not(Z)
    private static uint ProcessOp2(uint x, uint y, uint z)
    {
        return x & z | y & ~z;
    }

    // H(X,Y,Z) = X xor Y xor Z
    private static uint ProcessOp3(uint x, uint y, uint z)
    {
        return x ^ y ^ z;
    }

    // I(X,Y,Z) = Y xor (X v not(Z))
    private static uint ProcessOp4(uint x, uint y, uint z)
    {
        return y ^ (x | ~z);
    }


    /// <summary>
    /// Runs four rounds of sixteen steps on working copies of the registers. Each step adds the
    /// round function, one buffer word and a fixed constant, rotates by the round's shift and adds
    /// the next register, with the roles cycling a, d, c, b. Additions wrap modulo 2^32 in the
    /// default unchecked context.
    /// </summary>
    internal override void ProcessFinalBlock()
    {
        uint a = this.stateA, b = this.stateB, c = this.stateC, d = this.stateD; //get registers

        a = BitOperations.RotateLeft(a + ProcessOp1(b, c, d) + this.buffer[0] + 0xD76AA478, S11) + b;
        d = BitOperations.RotateLeft(d + ProcessOp1(a, b, c) + this.buffer[1] + 0xE8C7B756, S12) + a;
        c = BitOperations.RotateLeft(c + ProcessOp1(d, a, b) + this.buffer[2] + 0x242070DB, S13) + d;
        b = BitOperations.RotateLeft(b + ProcessOp1(c, d, a) + this.buffer[3] + 0xC1BDCEEE, S14) + c;
        a = BitOperations.RotateLeft(a + ProcessOp1(b, c, d) + this.buffer[4] + 0xF57C0FAF, S11) + b;
        d = BitOperations.RotateLeft(d + ProcessOp1(a, b, c) + this.buffer[5] + 0x4787C62A, S12) + a;
        c = BitOperations.RotateLeft(c + ProcessOp1(d, a, b) + this.buffer[6] + 0xA8304613, S13) + d;
        b = BitOperations.RotateLeft(b + ProcessOp1(c, d, a) + this.buffer[7] + 0xFD469501, S14) + c;
        a = BitOperations.RotateLeft(a + ProcessOp1(b, c, d) + this.buffer[8] + 0x698098D8, S11) + b;
        d = BitOperations.RotateLeft(d + ProcessOp1(a, b, c) + this.buffer[9] + 0x8B44F7AF, S12) + a;
        c = BitOperations.RotateLeft(c + ProcessOp1(d, a, b) + this.buffer[10] + 0xFFFF5BB1, S13) + d;
        b = BitOperations.RotateLeft(b + ProcessOp1(c, d, a) + this.buffer[11] + 0x895CD7BE, S14) + c;
        a = BitOperations.RotateLeft(a + ProcessOp1(b, c, d) + this.buffer[12] + 0x6B901122, S11) + b;
        d = BitOperations.RotateLeft(d + ProcessOp1(a, b, c) + this.buffer[13] + 0xFD987193, S12) + a;
        c = BitOperations.RotateLeft(c + ProcessOp1(d, a, b) + this.buffer[14] + 0xA679438E, S13) + d;
        b = BitOperations.RotateLeft(b + ProcessOp1(c, d, a) + this.buffer[15] + 0x49B40821, S14) + c;

        // Round two visits words starting at 1 and stepping by 5 modulo 16: 1, 6, 11, 0, 5, and so
        // on.
        a = BitOperations.RotateLeft(a + ProcessOp2(b, c, d) + this.buffer[1] + 0xF61E2562, S21) + b;
        d = BitOperations.RotateLeft(d + ProcessOp2(a, b, c) + this.buffer[6] + 0xC040B340, S22) + a;
        c = BitOperations.RotateLeft(c + ProcessOp2(d, a, b) + this.buffer[11] + 0x265E5A51, S23) + d;
        b = BitOperations.RotateLeft(b + ProcessOp2(c, d, a) + this.buffer[0] + 0xE9B6C7AA, S24) + c;
        a = BitOperations.RotateLeft(a + ProcessOp2(b, c, d) + this.buffer[5] + 0xD62F105D, S21) + b;
        d = BitOperations.RotateLeft(d + ProcessOp2(a, b, c) + this.buffer[10] + 0x02441453, S22) + a;
        c = BitOperations.RotateLeft(c + ProcessOp2(d, a, b) + this.buffer[15] + 0xD8A1E681, S23) + d;
        b = BitOperations.RotateLeft(b + ProcessOp2(c, d, a) + this.buffer[4] + 0xE7D3FBC8, S24) + c;
        a = BitOperations.RotateLeft(a + ProcessOp2(b, c, d) + this.buffer[9] + 0x21E1CDE6, S21) + b;
        d = BitOperations.RotateLeft(d + ProcessOp2(a, b, c) + this.buffer[14] + 0xC33707D6, S22) + a;
        c = BitOperations.RotateLeft(c + ProcessOp2(d, a, b) + this.buffer[3] + 0xF4D50D87, S23) + d;
        b = BitOperations.RotateLeft(b + ProcessOp2(c, d, a) + this.buffer[8] + 0x455A14ED, S24) + c;
        a = BitOperations.RotateLeft(a + ProcessOp2(b, c, d) + this.buffer[13] + 0xA9E3E905, S21) + b;
        d = BitOperations.RotateLeft(d + ProcessOp2(a, b, c) + this.buffer[2] + 0xFCEFA3F8, S22) + a;
        c = BitOperations.RotateLeft(c + ProcessOp2(d, a, b) + this.buffer[7] + 0x676F02D9, S23) + d;
        b = BitOperations.RotateLeft(b + ProcessOp2(c, d, a) + this.buffer[12] + 0x8D2A4C8A, S24) + c;

        // Round three starts at word 5 and steps by 3 modulo 16: 5, 8, 11, 14, 1, and so on.
        a = BitOperations.RotateLeft(a + ProcessOp3(b, c, d) + this.buffer[5] + 0xFFFA3942, S31) + b;
        d = BitOperations.RotateLeft(d + ProcessOp3(a, b, c) + this.buffer[8] + 0x8771F681, S32) + a;
        c = BitOperations.RotateLeft(c + ProcessOp3(d, a, b) + this.buffer[11] + 0x6D9D6122, S33) + d;
        b = BitOperations.RotateLeft(b + ProcessOp3(c, d, a) + this.buffer[14] + 0xFDE5380C, S34) + c;
        a = BitOperations.RotateLeft(a + ProcessOp3(b, c, d) + this.buffer[1] + 0xA4BEEA44, S31) + b;
        d = BitOperations.RotateLeft(d + ProcessOp3(a, b, c) + this.buffer[4] + 0x4BDECFA9, S32) + a;
        c = BitOperations.RotateLeft(c + ProcessOp3(d, a, b) + this.buffer[7] + 0xF6BB4B60, S33) + d;
        b = BitOperations.RotateLeft(b + ProcessOp3(c, d, a) + this.buffer[10] + 0xBEBFBC70, S34) + c;
        a = BitOperations.RotateLeft(a + ProcessOp3(b, c, d) + this.buffer[13] + 0x289B7EC6, S31) + b;
        d = BitOperations.RotateLeft(d + ProcessOp3(a, b, c) + this.buffer[0] + 0xEAA127FA, S32) + a;
        c = BitOperations.RotateLeft(c + ProcessOp3(d, a, b) + this.buffer[3] + 0xD4EF3085, S33) + d;
        b = BitOperations.RotateLeft(b + ProcessOp3(c, d, a) + this.buffer[6] + 0x04881D05, S34) + c;
        a = BitOperations.RotateLeft(a + ProcessOp3(b, c, d) + this.buffer[9] + 0xD9D4D039, S31) + b;
        d = BitOperations.RotateLeft(d + ProcessOp3(a, b, c) + this.buffer[12] + 0xE6DB99E5, S32) + a;
        c = BitOperations.RotateLeft(c + ProcessOp3(d, a, b) + this.buffer[15] + 0x1FA27CF8, S33) + d;
        b = BitOperations.RotateLeft(b + ProcessOp3(c, d, a) + this.buffer[2] + 0xC4AC5665, S34) + c;

        // Round four starts at word 0 and steps by 7 modulo 16: 0, 7, 14, 5, 12, and so on.
        a = BitOperations.RotateLeft(a + ProcessOp4(b, c, d) + this.buffer[0] + 0xF4292244, S41) + b;
        d = BitOperations.RotateLeft(d + ProcessOp4(a, b, c) + this.buffer[7] + 0x432AFF97, S42) + a;
        c = BitOperations.RotateLeft(c + ProcessOp4(d, a, b) + this.buffer[14] + 0xAB9423A7, S43) + d;
        b = BitOperations.RotateLeft(b + ProcessOp4(c, d, a) + this.buffer[5] + 0xFC93A039, S44) + c;
        a = BitOperations.RotateLeft(a + ProcessOp4(b, c, d) + this.buffer[12] + 0x655B59C3, S41) + b;
        d = BitOperations.RotateLeft(d + ProcessOp4(a, b, c) + this.buffer[3] + 0x8F0CCC92, S42) + a;
        c = BitOperations.RotateLeft(c + ProcessOp4(d, a, b) + this.buffer[10] + 0xFFEFF47D, S43) + d;
        b = BitOperations.RotateLeft(b + ProcessOp4(c, d, a) + this.buffer[1] + 0x85845DD1, S44) + c;
        a = BitOperations.RotateLeft(a + ProcessOp4(b, c, d) + this.buffer[8] + 0x6FA87E4F, S41) + b;
        d = BitOperations.RotateLeft(d + ProcessOp4(a, b, c) + this.buffer[15] + 0xFE2CE6E0, S42) + a;
        c = BitOperations.RotateLeft(c + ProcessOp4(d, a, b) + this.buffer[6] + 0xA3014314, S43) + d;
        b = BitOperations.RotateLeft(b + ProcessOp4(c, d, a) + this.buffer[13] + 0x4E0811A1, S44) + c;
        a = BitOperations.RotateLeft(a + ProcessOp4(b, c, d) + this.buffer[4] + 0xF7537E82, S41) + b;
        d = BitOperations.RotateLeft(d + ProcessOp4(a, b, c) + this.buffer[11] + 0xBD3AF235, S42) + a;
        c = BitOperations.RotateLeft(c + ProcessOp4(d, a, b) + this.buffer[2] + 0x2AD7D2BB, S43) + d;
        b = BitOperations.RotateLeft(b + ProcessOp4(c, d, a) + this.buffer[9] + 0xEB86D391, S44) + c;

        //set registers
        this.stateA += a;
        // Adding the working values back into the saved state, rather than replacing it, is what
        // chains one block into the next.
        this.stateB += b;
        this.stateC += c;
        this.stateD += d;

        // The buffer words are not cleared here; the next blocks overwrite them, and ProcessLength
        // zeroes any it leaves unused.
        this.bufferOffset = 0;
    }

    /// <summary>Makes a deep copy of this instance.</summary>
    /// <returns>A deep copy of this instance.</returns>
    public override IChainable Clone()
    {
        return new Md5Digest(this);
    }

    public override void CopyFrom(IChainable src)
    {
        // The cast throws InvalidCastException when src is not an Md5Digest.
        Md5Digest key = (Md5Digest)src;

        this.UnsafeAssign(key);
    }
}
