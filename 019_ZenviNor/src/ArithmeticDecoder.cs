using System;
using System.IO;

/// <summary>
/// Range decoder over an in-memory byte array. Range starts at 255 and the code value holds 16
/// fraction bits above the range, so a split is compared after shifting by 16.
/// </summary>
internal sealed class ArithmeticDecoder : IDisposable
{
    /// <summary>
    ///                 Bit reader over the underlying stream.
    /// </summary>
    private readonly BitStreamReader4 reader;

    /// <summary>
    ///                 Underlying stream.
    /// </summary>
    private readonly Stream stream;

    /// <summary>
    ///                 The 16 bits of the data register, which we're decoding.
    /// </summary>
    private int range;

    /// <summary>
    ///                 The number of bits of input available in the data register.
    /// </summary>
    private int bitCount;

    /// <summary>
    ///                 Current code value.
    /// </summary>
    private long codeValue;

    /// <summary>
    /// Starts with 24 bits loaded and bitCount at -16, so the first refill happens once 16 bits
    /// have been shifted out.
    /// </summary>
    public ArithmeticDecoder(byte[] data)
    {
        SetRange(0xff);
        SetBitCount(-16);
        this.stream = new MemoryStream(data);
        this.reader = new BitStreamReader4(this.stream);
        SetCodeValue(this.reader.ReadInt24(true));
    }

    /// <returns>The 16 bits of the data register, which we're decoding.</returns>
    public int GetRange()
    {
        return range;
    }

    /// <summary>
    ///                     Sets the <see cref='range'/> field
    ///                     The 16 bits of the data register, which we're decoding.
    /// </summary>
    private void SetRange(int value)
    {
        this.range = value;
    }

    /// <returns>
    ///                     The number of bits of input available in the data register.
    /// </returns>
    public int GetBitCount()
    {
        return bitCount;
    }

    /// <summary>
    ///                     Sets the <see cref='bitCount'/> field
    ///                     The number of bits of input available in the data register.
    /// </summary>
    private void SetBitCount(int value)
    {
        this.bitCount = value;
    }

    /// <returns>
    ///                     Current code value.
    /// </returns>
    public long GetCodeValue()
    {
        return codeValue;
    }

    /// <summary>
    ///                     Sets the <see cref='codeValue'/> field
    ///                     Current code value.
    /// </summary>
    private void SetCodeValue(long value)
    {
        this.codeValue = value;
    }

    /// <summary>
    ///                 Gets the integer equivalent from an array of bits.
    /// </summary>
    public int DecodeBitString(byte[] probabilities)
    {
        // Decodes bits most significant first until it reaches a zero probability or the end of
        // the array. Bits beyond 31 push earlier bits out of the int.
        int result = 0;
        foreach (byte probability in probabilities)
        {
            if (probability == 0)
            {
                // zero is the end of the array
                break;
            }

            result = (result << 1) | DecodeBit(probability);
        }

        return result;
    }

    /// <summary>
    ///                 Decodes a 7-bit value, doubled, where zero becomes one.
    /// </summary>
    public int DecodeDistance()
    {
        // Result is always even and at least 2. Example: decoded 0 gives 2, decoded 5 gives 10.
        int value = DecodeUnsignedValue(7) << 1;
        return value + Convert.ToInt32(value == 0);
    }

    /// <summary>
    ///                 Gets the next bit
    /// </summary>
    /// <param name="probability">Probability of the next bit.</param>
    public byte DecodeBit(int probability)
    {
        // Range decoder.
        long value = LoadNewBytes();
        // Split lies between 1 and range-1 for a probability of 1 to 255. Example: range 255 and
        // probability 128 give 1 + (254*128 >> 8) = 128.
        int split = 1 + (((GetRange() - 1) * probability) >> 8);
        int bigSplit = split << 16;
        bool bit = value >= bigSplit;
        SetRange(bit ? GetRange() - split : split);
        SetCodeValue(bit ? value - bigSplit : value);
        return Convert.ToByte(bit);
    }

    /// <summary>
    ///                 Gets the next bit with probability 128.
    /// </summary>
    public byte DecodeBit()
    {
        return DecodeBit(0x80);
    }

    /// <summary>
    ///                 Gets the next bit
    /// </summary>
    /// <param name="probability">Probability of the next bit.</param>
    public int DecodeBinaryFlag(int probability)
    {
        // Range decoder.
        long value = LoadNewBytes();
        int split = 1 + (((GetRange() - 1) * probability) >> 8);
        int bigSplit = split << 16;
        if (value >= bigSplit)
        {
            SetRange(GetRange() - split);
            SetCodeValue(value - bigSplit);
            return 1;
        }

        SetRange(split);
        SetCodeValue(value);
        return 0;
    }

    /// <summary>
    ///                 Gets a value in [-n,n].
    /// </summary>
    public int DecodeSignedValue(int bits)
    {
        // The first bit marks zero and the last bit is the sign, so a non-zero magnitude costs
        // bits + 2 decoded bits.
        if (DecodeBit() == 0)
        {
            return 0;
        }

        int value = DecodeUnsignedValue(bits);
        if (DecodeBit() != 0)
        {
            value = -value;
        }

        return value;
    }

    /// <summary>
    ///                 Reads tree.
    /// </summary>
    /// <param name="tree">probas of the tree.</param>
    /// <param name="probabilities">intra probas.</param>
    public int DecodeTreeValue(sbyte[][] tree, byte[] probabilities)
    {
        // current proba set.
        int index = 0;
        // A positive tree entry is the next node and zero or less is a leaf, so a leaf value comes
        // back negated. Reaching leaf 0 on the first step returns 0.
        do
        {
            index = tree[index][DecodeBit(probabilities[index])];
        }
        while (index > 0);

        return -index;
    }

    public int DecodeUnsignedValue(int bits)
    {
        int value = 0;
        while (bits > 0)
        {
            value = (value << 1) | DecodeBit();
            bits--;
        }

        return value;
    }

    /// <summary>
    ///                 Ends read.
    /// </summary>
    public void Dispose()
    {
        stream.Dispose();
    }

    /// <summary>
    /// Normalises the range back into the upper bits by a table-driven shift. Sixteen more input
    /// bits are added only while input remains; after the end, shifts fill with zeros.
    /// </summary>
    private long LoadNewBytes()
    {
        // Range decoder.
        int shift = CodecTables.Table01[GetRange()];
        int bits = GetBitCount();
        long value = GetCodeValue();
        SetRange(GetRange() << shift);
        value <<= shift;
        bits += shift;
        if (bits >= 0 && stream.Position < stream.Length)
        {
            // The int shift result is widened to long only after shifting, so bits near 31 can
            // change the sign before the OR.
            value |= reader.ReadInt16(true) << bits;
            bits -= 16;
        }

        SetBitCount(bits);
        return value;
    }
}
