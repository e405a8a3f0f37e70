/*
 * Decodes pixels in place: each pixel's components are packed most-significant bit first at the
 * widths in componentBits. Each component is scaled, added with byte wraparound to the previous
 * value of that component in the row, and written back into its own bit slot. OnRowStart resets
 * the running values and the bit position. OnPixelsSkipped runs the same sums without writing, so
 * later pixels still add to the right values.
 */
using System;

internal sealed class BitPackedEncoder : PackedPixelDecoder
{
    private readonly ushort[] componentBits;

    private readonly double[] componentScales;

    /// <summary>
    /// Running value per component for the current row, so each decoded component is stored as an
    /// offset from the one before it.
    /// </summary>
    private readonly byte[] previousValues;

    /// <summary>
    /// How many bits in bitBuffer are still unread; they sit at its low end.
    /// </summary>
    private int bitCount;

    private int bitBuffer;

    /// <summary>
    /// Bit position inside the current byte where the last ProcessBits call stopped; CopyPixels
    /// resumes from it.
    /// </summary>
    private int bitOffset;

    public BitPackedEncoder(ushort[] componentBits, double[] componentScales, int width, int height, SelneNo.Rectangle bounds)
        : base(SumBits(componentBits), width, height, bounds)
    {
        // ProcessBits indexes both arrays by the same component number, so their lengths must
        // agree.
        if (componentBits.Length != componentScales.Length)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312880428));
        }
        this.componentBits = componentBits;
        this.componentScales = componentScales;
        previousValues = new byte[componentBits.Length];
    }

    protected override void CopyPixels(ref int processed, byte[] data, int offset, int length, int pixelCount)
    {
        for (int i = 0; i < pixelCount; i++)
        {
            ProcessBits(data, ref offset, bitOffset, 1, writeData: true);
        }
        processed += pixelCount;
    }

    protected override void OnRowStart()
    {
        Array.Clear(previousValues, 0, previousValues.Length);
        bitCount = 0;
        bitBuffer = 0;
        bitOffset = 0;
    }

    protected override void OnPixelsSkipped(byte[] data, int offset, int bitShift, int pixelCount)
    {
        ProcessBits(data, ref offset, bitShift, pixelCount, writeData: false);
    }

    private static int SumBits(ushort[] bits)
    {
        int num = 0;
        for (int i = 0; i < bits.Length; i++)
        {
            num += bits[i];
        }
        return num;
    }

    private void ProcessBits(byte[] data, ref int offset, int bitShift, int pixelCount, bool writeData)
    {
        int component, bits, targetBit, taken, remaining;
        int mask = (1 << 8 - bitShift) - 1;
        remaining = (int)((long)pixelCount * (long)GetBitsPerSample());
        while (remaining > 0)
        {
            component = 0;
            while (component < componentBits.Length)
            {
                bits = componentBits[component];
                // Decoded bits are written back where they started, which is the current read
                // position minus the bits still buffered.
                long startBit = (long)offset * 8 + bitShift - bitCount;
                int targetOffset = (int)(startBit / 8);
                targetBit = (int)(startBit % 8);
                while (bitCount < bits)
                {
                    bitBuffer <<= 8 - bitShift;
                    bitBuffer |= (data[offset] & mask);
                    // Takes the rest of the byte unless fewer bits are left to read; the shift
                    // below then drops the byte's trailing bits that belong to later input.
                    taken = Math.Min(8 - bitShift, remaining);
                    if (bitShift + taken < 8)
                    {
                        bitBuffer >>= 8 - bitShift - taken;
                    }
                    bitCount += taken;
                    remaining -= taken;
                    bitShift += taken;
                    if (bitShift == 8)
                    {
                        bitShift = 0;
                        mask = 255;
                        offset++;
                    }
                    else
                    {
                        mask = (1 << 8 - bitShift) - 1;
                    }
                }
                // Example with widths {5, 3} from bit 0: one full byte is buffered, the first
                // value is its top five bits written at target bit 0, and the second is its low
                // three bits written at target bit 5.
                while (bitCount >= bits)
                {
                    int value = (bitBuffer >> bitCount - bits) & ((1 << bits) - 1);
                    // Rounds the scaled value, then the byte cast wraps the sum: a previous value
                    // of 250 plus 10 stores 4.
                    value = (int)(componentScales[component] * (double)value + 0.5);
                    byte result = (byte)(value + previousValues[component]);
                    previousValues[component] = result;
                    if (writeData)
                    {
                        WriteBits(data, targetOffset, targetBit, bits, result);
                    }
                    component++;
                    bitCount -= bits;
                    targetBit += bits;
                    if (targetBit > 7)
                    {
                        targetOffset += targetBit / 8;
                        targetBit %= 8;
                    }
                    if (component == componentBits.Length)
                    {
                        break;
                    }
                    bits = componentBits[component];
                }
            }
        }
        bitOffset = bitShift;
    }

    private static void WriteBits(byte[] data, int offset, int bitShift, int bitLength, int value)
    {
        int remaining = bitLength;
        while (remaining > 0)
        {
            int count = Math.Min(remaining, 8 - bitShift);
            // Example: bit 6 with length 5 writes the value's top two bits into the byte's two low
            // bits, then the other three into the next byte's top three bits.
            int mask = ((1 << count) - 1) << (8 - bitShift - count);
            byte bits = (byte)((value >> remaining - count) & ((1 << count) - 1));
            bits = (byte)(bits << (8 - bitShift - count));
            data[offset] &= (byte)((uint)mask ^ 0xFFu);
            data[offset] |= (byte)(bits & mask);
            remaining -= count;
            bitShift = 0;
            offset++;
        }
    }
}
