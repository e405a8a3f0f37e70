/// <summary>
/// Reads groups of bit-packed samples, most significant bit first, with one width per sample, and
/// scales each raw value by a factor for that sample. UnpackBytes returns one group at a time. Bits
/// left over from a partly read byte stay in bitData and bitCount, and rowOffset records where in
/// the current byte the next read starts, so calls must run in order after Reset or SetBitOffset.
/// GetPrediction and SetPrediction are hooks that let a subclass add a running prediction to each
/// value.
/// </summary>
internal class PackedBitReader : ByteSource3
{
    private readonly ushort[] subsampling;
    private readonly double[] fill;
    /// <summary>
    /// Sum of all sample widths, the number of bits in one group.
    /// </summary>
    private readonly int totalRowBits;
    private int bitCount = 0;
    private int bitData = 0;
    private int rowOffset = 0;
    /// <summary>
    /// Reused for every UnpackBytes result, so each call overwrites the array the previous call
    /// returned.
    /// </summary>
    private readonly byte[] singleResult;

    public PackedBitReader(ushort[] bitsPerSample, double[] fill)
    {
        // Widths and scale factors pair up by index, so their lengths must match.
        if (bitsPerSample.Length != fill.Length)
        {
            throw new System.ArgumentException(ResourceCache.Lookup(596809221));
        }

        this.subsampling = bitsPerSample;
        this.fill = fill;

        for (int index = 0; index < bitsPerSample.Length; index++)
        {
            totalRowBits += bitsPerSample[index];
        }

        this.singleResult = new byte[bitsPerSample.Length];
    }

    public ushort[] BitWidths
    {
        get
        {
            return this.subsampling;
        }
    }

    public virtual void Reset()
    {
        this.bitCount = 0;
        this.bitData = 0;
        this.rowOffset = 0;
    }

    public byte[] UnpackBytes(byte[] buffer, ref int startIndex)
    {
        byte[] result = this.singleResult;
        this.UnpackBits(result, buffer, ref startIndex, this.rowOffset, 1);
        return result;
    }

    public virtual void SetBitOffset(byte[] buffer, int startIndex, int offsetX, int offsetY)
    {
        // Keeps only the bit position within a byte: widths summing to 12 with offsetY 3 and
        // offsetX 0 give 36 % 8 = 4.
        this.rowOffset = (int)(((long)offsetY * (long)totalRowBits + offsetX) % 8);
    }

    protected virtual int GetPrediction(int bitsIndex)
    {
        return 0;
    }

    protected virtual void SetPrediction(int bitsIndex, byte adjust)
    {
    }

    /// <summary>
    /// Example with widths {4,4,4}, start bit 0 and bytes 0xAB 0xCD: the first byte yields 0xA and
    /// 0xB, then only 4 bits of 0xCD are taken, giving 0xC; index stays on 0xCD and rowOffset ends
    /// at 4.
    /// </summary>
    protected void UnpackBits(byte[] ptr, byte[] buffer, ref int index, int startBit, int maxRows)
    {
        int bits, bound, extracted;
        // Keeps the bits of the current byte not yet consumed, e.g. 0x0F for startBit 4.
        int mask = (1 << 8 - startBit) - 1;
        int remaining = (int)((long)maxRows * (long)this.totalRowBits);

        while (remaining > 0)
        {
            bits = 0;
            while (bits < this.subsampling.Length)
            {
                bound = this.subsampling[bits];
                while (this.bitCount < bound)
                {
                    this.bitData <<= 8 - startBit;
                    this.bitData |= buffer[index] & mask;

                    // Near the end of the request only the bits still needed are taken, and the
                    // unwanted low bits are shifted away just below.
                    extracted = System.Math.Min(8 - startBit, remaining);
                    if (startBit + extracted < 8)
                    {
                        this.bitData >>= 8 - startBit - extracted;
                    }

                    this.bitCount += extracted;
                    remaining -= extracted;
                    startBit += extracted;
                    if (startBit == 8)
                    {
                        startBit = 0;
                        mask = 0xff;
                        index++;
                    }
                    else
                    {
                        mask = (1 << 8 - startBit) - 1;
                    }
                }

                while (this.bitCount >= bound)
                {
                    // Takes the top bound bits of the bitCount valid ones; older high bits left in
                    // bitData are masked off.
                    int value = this.bitData >> bitCount - bound & (1 << bound) - 1;
                    // Scales and rounds half up for non-negative values, e.g. 10 * 17 + 0.5
                    // truncates to 170.
                    value = (int)((double)this.fill[bits] * value + 0.5);

                    // The byte cast wraps, so a sum above 255 keeps only its low 8 bits.
                    byte adjustment = (byte)(value + this.GetPrediction(bits));
                    this.SetPrediction(bits, adjustment);

                    if (ptr != null)
                    {
                        ptr[bits] = adjustment;
                    }

                    bits++;
                    this.bitCount -= bound;
                    if (bits == this.subsampling.Length)
                    {
                        break;
                    }
                    bound = this.subsampling[bits];
                }
            }
        }
        // Saved so the next UnpackBytes resumes mid-byte; index has moved only past bytes fully
        // read.
        this.rowOffset = startBit;
    }
}
