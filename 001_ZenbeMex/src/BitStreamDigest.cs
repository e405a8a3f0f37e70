/*
 * Wraps the Keccak sponge from KeccakDigest as an extendable-output digest that only accepts 128
 * or 256 bits, with 128 as the default. Each constructor checks the length before the base class
 * sees it. Finishing absorbs a four-bit pad of ones (value 15), unless epso is set or the pad is
 * merged with caller bits in AppendPaddedBits, and then squeezes the requested number of bytes.
 * FinishHash and AppendPaddedBits call Close afterwards; ProcessFinal leaves that to its caller.
 */
using System;

internal class BitStreamDigest : KeccakDigest, ExtendableDigest, ByteWriter3
{
    public BitStreamDigest()
        : this(128)
    {
    }

    public BitStreamDigest(int bitLength)
        : base(CheckBitLength(bitLength))
    {
    }

    public BitStreamDigest(BitStreamDigest original)
        : base(original)
    {
    }

    private static int CheckBitLength(int bitLength)
    {
        if (bitLength == 128 || bitLength == 256)
            return bitLength;

        throw new ArgumentException(bitLength.ToString() + StringTable.cgza(1246038634),
            StringTable.cgza(1246038603));
    }

    public override string Text
    {
        get
        {
            return StringTable.cgza(1246038592) + digestBits.ToString();
        }
    }

    public override int Offset()
    {
        // The default output size in bytes is a quarter of digestBits, so 128 gives 32 bytes and
        // 256 gives 64.
        return digestBits >> 2;
    }

    public override int ReadBlock(byte[] buffer, int offset)
    {
        return this.FinishHash(buffer, offset, Offset());
    }

    public virtual int FinishHash(byte[] buffer, int offset, int length)
    {
        ArgumentChecker.efmf(buffer, offset, length, StringTable.cgza(1246040810));

        int totalBytesConsumed = this.ProcessFinal(buffer, offset, length);
        this.Close();

        return totalBytesConsumed;
    }

    public virtual int ProcessFinal(
        byte[] buffer, int offset, int length)
    {
        ArgumentChecker.efmf(buffer, offset, length, StringTable.cgza(1246040810));

        if (!epso)
            this.AbsorbBits(15, 4);

        // Squeeze takes a count of bits. The byte length is widened to long before the shift so
        // that large lengths do not overflow int.
        this.Squeeze(buffer, offset, (long)length << 3);

        return length;
    }

    protected override int DoFinalWithBits(byte[] buffer, int offset, byte mode, int currentBits)
    {
        return AppendPaddedBits(buffer, offset, Offset(), mode, currentBits);
    }

    protected virtual int AppendPaddedBits(
        byte[] buffer, int offset, int length, byte mode, int currentBits)
    {
        if (currentBits < 0 || currentBits > 7)
            throw new ArgumentException(
                StringTable.cgza(1246038864), StringTable.cgza(1246038588));

        // Keeps the low currentBits of mode and puts the four pad bits above them. With
        // currentBits 3 and mode 5 this gives 5 | 120 = 125 over 7 bits, all absorbed by
        // AbsorbBits. With currentBits 6 it gives 10 bits, so the low byte goes through AbsorbByte
        // and the remaining 2 bits follow.
        int modeBits = (mode & ((1 << currentBits) - 1))
            | (15 << currentBits);
        int totalBitLen = currentBits + 4;

        if (totalBitLen >= 8)
        {
            this.AbsorbByte((byte)modeBits);
            totalBitLen -= 8;
            modeBits >>= 8;
        }

        if (totalBitLen > 0)
            this.AbsorbBits(modeBits, totalBitLen);

        this.Squeeze(buffer, offset, (long)length << 3);

        this.Close();

        return length;
    }

    public override IChainable Clone()
    {
        return new BitStreamDigest(this);
    }
}
