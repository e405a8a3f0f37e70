/*
 * Decodes a binary arithmetic-coded bit stream held in a byte array. Every decode call goes
 * through Normalize, which rescales the shared range and code value and pulls in 16 more input
 * bits once the bit counter reaches zero. The range is then split by an 8-bit probability.
 * DecodeBit is the primitive step, and the other Decode methods build multi-bit values from it,
 * most significant bit first.
 */
using System;
using System.IO;

internal sealed class ArithmeticDecoder : IDisposable
{
    private readonly BitStreamReader3 reader;
    private readonly Stream stream;
    /// <summary>
    /// Current interval width. It starts at 255 and also indexes
    /// ArithmeticTables.NormalizationShifts in Normalize.
    /// </summary>
    private int range;
    /// <summary>
    /// Refill point for the next 16 input bits: a refill happens once this is zero or more, and it
    /// starts at -16.
    /// </summary>
    private int bitCount;
    private long codeValue;

    public ArithmeticDecoder(byte[] data)
    {
        this.SetRange(255);
        this.SetBitCount(-16);
        this.stream = new MemoryStream(data);
        this.reader = new BitStreamReader3(this.stream);
        this.SetCodeValue(this.reader.ReadUInt24(true));
    }

    public int GetRange()
    {
        return this.range;
    }

    private void SetRange(int value)
    {
        this.range = value;
    }

    public int GetBitCount()
    {
        return this.bitCount;
    }

    private void SetBitCount(int value)
    {
        this.bitCount = value;
    }

    public long GetCodeValue()
    {
        return this.codeValue;
    }

    private void SetCodeValue(long value)
    {
        this.codeValue = value;
    }

    public int DecodeSymbolBits(byte[] probabilities)
    {
        int value = 0;
        foreach (byte probability in probabilities)
        {
            // A zero probability ends the field early, so shorter fields can pad the array with
            // zeros.
            if (probability == 0)
            {
                break;
            }

            value = (value << 1) + this.DecodeBit(probability);
        }

        return value;
    }

    /// <summary>
    /// Doubles a 7-bit equiprobable value and maps 0 to 1: bits 5 give 10 and bits 0 give 1, so the
    /// result is 1 or an even number up to 254.
    /// </summary>
    public int DecodeCountValue()
    {
        int value = this.DecodeFixedBits(7) << 1;
        return value + Convert.ToInt32(value == 0);
    }

    public byte DecodeBit(int probability)
    {
        long value = this.Normalize();
        // Example: range 255 and probability 128 give a split of 1 + (254 * 128 >> 8) = 128. The
        // code value is compared with 128 << 16 because it carries 16 extra low bits. Larger
        // probabilities widen the zero branch.
        int split = 1 + ((this.GetRange() - 1) * probability >> 8);
        int bigSplit = split << 16;
        bool bit = value >= bigSplit;
        this.SetRange(bit ? this.GetRange() - split : split);
        this.SetCodeValue(bit ? value - bigSplit : value);
        return Convert.ToByte(bit);
    }

    public byte DecodeBit()
    {
        return this.DecodeBit(128);
    }

    public int TryDecodeBit(int probability)
    {
        long value = this.Normalize();
        int split = 1 + ((this.GetRange() - 1) * probability >> 8);
        int bigSplit = split << 16;
        if (value >= bigSplit)
        {
            this.SetRange(this.GetRange() - split);
            this.SetCodeValue(value - bigSplit);
            return 1;
        }

        this.SetRange(split);
        this.SetCodeValue(value);
        return 0;
    }

    /// <summary>
    /// A zero flag bit yields 0. Otherwise a magnitude of the given width follows, and a set sign
    /// bit negates it.
    /// </summary>
    public int DecodeSignedValue(int bits)
    {
        if (this.DecodeBit() == 0)
        {
            return 0;
        }

        int value = this.DecodeFixedBits(bits);
        if (this.DecodeBit() != 0)
        {
            value = -value;
        }

        return value;
    }

    /// <summary>
    /// The walk starts at node 0, which also picks the probability slot. A positive entry names the
    /// next node; a zero or negative entry ends the walk, and its negation is returned.
    /// </summary>
    public int DecodeTree(sbyte[][] tree, byte[] probabilities)
    {
        int index = 0;
        do
        {
            index = tree[index][this.DecodeBit(probabilities[index])];
        }
        while (index > 0);

        return -index;
    }

    public int DecodeFixedBits(int count)
    {
        int value = 0;
        while (count-- > 0)
        {
            value = value << 1 | this.DecodeBit();
        }

        return value;
    }

    public void Dispose()
    {
        this.stream.Dispose();
    }

    private long Normalize()
    {
        int shift = ArithmeticTables.NormalizationShifts[this.GetRange()];
        int bits = this.GetBitCount();
        long value = this.GetCodeValue();
        this.SetRange(this.GetRange() << shift);
        value <<= shift;
        bits += shift;
        // Once the input is exhausted no more bits are read, so the code value only shifts in
        // zeros.
        if (bits >= 0 && this.stream.Position < this.stream.Length)
        {
            value |= this.reader.ReadUInt16(true) << bits;
            bits -= 16;
        }

        this.SetBitCount(bits);
        return value;
    }
}
