/// <summary>
/// Decodes pixel data in which each pixel is a run of bit fields, one per component, read most
/// significant bit first with widths from bitWidths. Each field is multiplied by its scale and
/// rounded, then added to the previous result for the same component, wrapping to a byte. Unpack
/// reads bits through ProcessBits, and WritePadding runs the same loop with write-back, so each
/// accumulated byte overwrites its own field in place. The bit buffer, its fill count and the last
/// bit position carry over between calls until Reset clears them, so the calls for one stream must
/// come in order.
/// </summary>
internal sealed class BitPackingCodec : AdvancerBase
{
    private readonly ushort[] bitWidths;

    private readonly double[] scales;

    /// <summary>
    /// Last accumulated byte per component; each decoded field is added to it, and Reset sets it
    /// back to zero.
    /// </summary>
    private readonly byte[] previousValues;

    /// <summary>
    /// Bits in bitBuffer not yet consumed; it carries over between calls, so a field split across
    /// two calls resumes where it stopped.
    /// </summary>
    private int bufferedBits;

    private int bitBuffer;

    /// <summary>
    /// Bit position within the byte where the last ProcessBits call stopped; WritePadding starts
    /// each padding pixel from it.
    /// </summary>
    private int bitOffset;


    public BitPackingCodec(ushort[] bitWidths, double[] scales, int width, int height, ImageRegion region)
        : base(SumBitWidths(bitWidths), width, height, region)
    {
        // Every component needs exactly one scale.
        if (bitWidths.Length != scales.Length)
        {
            throw new System.ArgumentException(ResourceStrings.GetString(-1405851636));
        }

        this.bitWidths = bitWidths;
        this.scales = scales;
        this.previousValues = new byte[bitWidths.Length];
    }

    protected override void WritePadding(ref int position, System.Collections.Generic.IList<byte> data, int byteIndex, int bitPosition, int count)
    {
        // Processes count single pixels with write-back; byteIndex is passed by reference, so each
        // pixel starts where the previous one ended.
        for (int h = 0; h < count; h++)
        {
            this.ProcessBits(data, ref byteIndex, this.bitOffset, 1, true);
        }

        position += count;
    }

    protected override void Reset()
    {
        System.Array.Clear(this.previousValues, 0, this.previousValues.Length);
        this.bufferedBits = 0;
        this.bitBuffer = 0;
        this.bitOffset = 0;
    }

    protected override void Unpack(System.Collections.Generic.IList<byte> data, int byteIndex, int bitPosition, int pixelCount)
    {
        this.ProcessBits(data, ref byteIndex, bitPosition, pixelCount, false);
    }

    private static int SumBitWidths(ushort[] bitWidths)
    {
        int h = 0;
        for (int i = 0; i < bitWidths.Length; i++)
        {
            h += bitWidths[i];
        }

        return h;
    }

    private void ProcessBits(System.Collections.Generic.IList<byte> data, ref int byteIndex, int bitPosition, int pixelCount, bool writeBack)
    {
        int component;
        int width;
        int outputBit;
        int taken;
        int remaining;
        // Keeps only the bits at and after bitPosition, MSB first; for example, bitPosition 3
        // gives mask 0x1F.
        int mask = (1 << 8 - bitPosition) - 1;
        // Total bits to consume, multiplied in long before narrowing to int.
        remaining = (int)(pixelCount * (long)this.GetBitsPerPixel());
        while (remaining > 0)
        {
            component = 0;
            while (component < this.bitWidths.Length)
            {
                width = this.bitWidths[component];
                // Absolute bit index where the current field starts, found by stepping back over
                // bits already buffered; write-back targets this position.
                long firstBit = (long)byteIndex * 8 + bitPosition - this.bufferedBits;
                int outputByte = (int)(firstBit / 8);
                outputBit = (int)(firstBit % 8);
                // Appends bits from the current byte until a whole field is buffered.
                while (this.bufferedBits < width)
                {
                    this.bitBuffer <<= 8 - bitPosition;
                    this.bitBuffer |= data[byteIndex] & mask;
                    // Takes no more bits than remain; for a partial byte, the next step drops the
                    // unused low bits. Example: bitPosition 0 and remaining 3 shift in 8 bits,
                    // then shift right 5, keeping the top 3.
                    taken = System.Math.Min(8 - bitPosition, remaining);
                    if (bitPosition + taken < 8)
                    {
                        this.bitBuffer >>= 8 - bitPosition - taken;
                    }

                    this.bufferedBits += taken;
                    remaining -= taken;
                    bitPosition += taken;
                    if (bitPosition == 8)
                    {
                        bitPosition = 0;
                        mask = 255;
                        byteIndex++;
                    }
                    else
                    {
                        mask = (1 << 8 - bitPosition) - 1;
                    }
                }

                while (this.bufferedBits >= width)
                {
                    // The field is the top width bits of the buffered ones.
                    int value = this.bitBuffer >> this.bufferedBits - width & (1 << width) - 1;
                    // Scales the field and rounds half up for non-negative products.
                    value = (int)(this.scales[component] * value + 0.5);
                    // The byte cast wraps the sum modulo 256.
                    byte b = (byte)(value + this.previousValues[component]);
                    this.previousValues[component] = b;
                    if (writeBack)
                    {
                        this.WriteBits(data, outputByte, outputBit, width, (int)b);
                    }

                    component++;
                    this.bufferedBits -= width;
                    outputBit += width;
                    if (outputBit > 7)
                    {
                        outputByte += outputBit / 8;
                        outputBit %= 8;
                    }

                    // Stops after the last component, so the next pixel starts again at component
                    // 0 while leftover buffered bits stay in bitBuffer.
                    if (component == this.bitWidths.Length)
                    {
                        break;
                    }

                    width = this.bitWidths[component];
                }
            }
        }

        // Saves the stopping position for the next WritePadding.
        this.bitOffset = bitPosition;
    }

    /// <summary>
    /// Writes the low bitCount bits of value MSB first, starting at bitPosition and spanning bytes;
    /// each step clears the target bits and then ORs in the new ones. Example: bitPosition 6 and
    /// bitCount 4 put 2 bits under mask 0x03 in the first byte and 2 bits under mask 0xC0 in the
    /// next.
    /// </summary>
    private void WriteBits(System.Collections.Generic.IList<byte> data, int byteIndex, int bitPosition, int bitCount, int value)
    {
        int remaining = bitCount;
        while (remaining > 0)
        {
            int count = System.Math.Min(remaining, 8 - bitPosition);
            byte b;
            int mask = (1 << count) - 1 << 8 - bitPosition - count;
            b = (byte)(value >> remaining - count & (1 << count) - 1);
            b <<= 8 - bitPosition - count;
            data[byteIndex] &= (byte)(mask ^ 255);
            data[byteIndex] |= (byte)(b & mask);
            remaining -= count;
            bitPosition = 0;
            byteIndex++;
        }
    }
}
