/*
 * Decodes bits from a byte array with binary arithmetic decoding. The constructor seeds the range
 * at 255 and the bit counter at -16, and loads the first 24 bits as the current value. Each bit
 * decode first calls Normalize, which shifts the range and value and pulls in 16 more bits when
 * the counter allows. It then splits the range in proportion to a probability out of 256.
 * DecodeBits, DecodeSignedValue, DecodeTree, DecodeValueFromBytes and DecodeOffset are all built
 * from single-bit decodes, so the order of calls must match the order the data was encoded in.
 */
using System;
using System.IO;

internal sealed class ArithmeticDecoder3 : IDisposable
{
    private readonly BitReader5 reader;
    private readonly Stream stream;
    private int range;
    private int code;
    private long value;

    public ArithmeticDecoder3(byte[] data)
    {
        this.SetRange(255);
        this.SetCode(-16);
        this.stream = new MemoryStream(data);
        this.reader = new BitReader5(this.stream);
        this.SetValue(this.reader.ReadUInt24(true));
    }

    public int GetRange()
    {
        return this.range;
    }

    private void SetRange(int newRange)
    {
        this.range = newRange;
    }

    public int GetCode()
    {
        return this.code;
    }

    private void SetCode(int newCode)
    {
        this.code = newCode;
    }

    public long GetValue()
    {
        return this.value;
    }

    private void SetValue(long newValue)
    {
        this.value = newValue;
    }

    /// <summary>
    /// Decodes one bit for each probability in turn, most significant first, and stops at the first
    /// zero entry.
    /// </summary>
    public int DecodeValueFromBytes(byte[] probabilities)
    {
        int result = 0;
        foreach (byte probability in probabilities)
        {
            if (probability == 0)
            {
                break;
            }

            result = (result << 1) + this.DecodeBitWithProbability(probability);
        }

        return result;
    }

    public int DecodeOffset()
    {
        // The decoded value is seven bits doubled, with a zero result turned into 1. For example,
        // bits 0 give 1 and bits 5 give 10.
        int offset = this.DecodeBits(7) << 1;
        return offset + Convert.ToInt32(offset == 0);
    }

    public byte DecodeBitWithProbability(int probability)
    {
        long current = this.Normalize();
        // With range 255 and probability 128, split is 1 + (254*128 >> 8) = 128. A bit of 1 then
        // leaves range 127 and subtracts 128<<16 from the value.
        int split = 1 + ((this.GetRange() - 1) * probability >> 8);
        int bigSplit = split << 16;
        bool bit = current >= bigSplit;
        this.SetRange(bit ? this.GetRange() - split : split);
        this.SetValue(bit ? current - bigSplit : current);
        return Convert.ToByte(bit);
    }

    public byte DecodeEvenBit()
    {
        return this.DecodeBitWithProbability(128);
    }

    /// <summary>
    /// Uses the same arithmetic as DecodeBitWithProbability but returns an int.
    /// </summary>
    public int DecodeBool(int probability)
    {
        long current = this.Normalize();
        int split = 1 + ((this.GetRange() - 1) * probability >> 8);
        int bigSplit = split << 16;
        if (current >= bigSplit)
        {
            this.SetRange(this.GetRange() - split);
            this.SetValue(current - bigSplit);
            return 1;
        }

        this.SetRange(split);
        this.SetValue(current);
        return 0;
    }

    public int DecodeSignedValue(int bits)
    {
        if (this.DecodeEvenBit() == 0)
        {
            return 0;
        }

        int result = this.DecodeBits(bits);
        if (this.DecodeEvenBit() != 0)
        {
            result = -result;
        }

        return result;
    }

    public int DecodeTree(sbyte[][] tree, byte[] probabilities)
    {
        int index = 0;
        do
        {
            // Positive tree entries are the index of the next node. A zero or negative entry ends
            // the walk and holds the negated leaf value.
            index = tree[index][this.DecodeBitWithProbability(probabilities[index])];
        }
        while (index > 0);

        return -index;
    }

    public int DecodeBits(int count)
    {
        int result = 0;
        while (count-- > 0)
        {
            result = result << 1 | this.DecodeEvenBit();
        }

        return result;
    }

    public void Dispose()
    {
        this.stream.Dispose();
    }

    /// <summary>
    /// The shift amount is looked up by the current range. The counter rises by that shift, and
    /// once it reaches zero another 16 bits are read in at that bit position. At the end of the
    /// data no bits are read, so the value just shifts in zeros.
    /// </summary>
    private long Normalize()
    {
        int shift = CodecTables.HuffmanCodes[this.GetRange()];
        int bits = this.GetCode();
        long current = this.GetValue();
        this.SetRange(this.GetRange() << shift);
        current <<= shift;
        bits += shift;
        if (bits >= 0)
        {
            if (this.stream.Position < this.stream.Length)
            {
                current |= this.reader.ReadUInt16(true) << bits;
                bits -= 16;
            }
        }

        this.SetCode(bits);
        return current;
    }
}
