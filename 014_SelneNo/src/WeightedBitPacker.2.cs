/// <summary>
/// Walks packed pixels whose channels have given bit widths. Each channel field is scaled by its
/// weight with rounding, then added to the previous result for that channel, so values accumulate
/// along a row. Row segments only advance this running state, while WriteSegment also writes each
/// result back at the position its field came from. The running sums, buffered bits and bit offset
/// persist between calls and are cleared at each row start. The file also holds an interlace
/// lookup, a collection type and a three-string holder.
/// </summary>
internal sealed class WeightedBitPacker : ScanlineBitReader
{
    private readonly ushort[] channelBits;
    private readonly double[] channelWeights;
    private readonly byte[] previousValues;
    private int bufferedBits;
    private int accumulator;
    private int bitOffsetState;

    /// <summary>
    /// Widths and weights must have the same length, or ArgumentException is thrown. The base
    /// receives the total width, so widths 5, 6 and 5 give 16.
    /// </summary>
    public WeightedBitPacker(ushort[] bits, double[] weights, int width, int height, SelneNo.Rectangle bounds)
        : base(SumBits(bits), width, height, bounds)
    {
        if (bits.Length != weights.Length)
        {
            throw new System.ArgumentException(StringTable.GetString(1522757200));
        }
        channelBits = bits;
        channelWeights = weights;
        previousValues = new byte[bits.Length];
    }

    protected override void WriteSegment(ref int position, byte[] buffer, int offset, int unused, int count)
    {
        for (int index = 0; index < count; index++)
        {
            // Decodes one pixel per call, resuming from the bit offset the previous call left;
            // offset advances by reference.
            ProcessBits(buffer, ref offset, bitOffsetState, 1, true);
        }
        position += count;
    }

    protected override void OnRowStart()
    {
        System.Array.Clear(previousValues, 0, previousValues.Length);
        bufferedBits = 0;
        accumulator = 0;
        bitOffsetState = 0;
    }

    protected override void OnRowSegment(byte[] buffer, int offset, int bitOffset, int pixelCount)
    {
        ProcessBits(buffer, ref offset, bitOffset, pixelCount, false);
    }

    private static int SumBits(ushort[] bits)
    {
        int sum = 0;
        for (int i = 0; i < bits.Length; i++)
        {
            sum += bits[i];
        }
        return sum;
    }

    private void ProcessBits(byte[] buffer, ref int index, int bitOffset, int pixelCount, bool decode)
    {
        // Bits are read from the most significant end, and the mask keeps the bits from bitOffset
        // onward: offset 3 gives 31, the low five bits.
        int mask = (1 << 8 - bitOffset) - 1;
        int remaining = (int)((long)pixelCount * (long)GetBitsPerPixel());
        while (remaining > 0)
        {
            int channel = 0;
            while (channel < channelBits.Length)
            {
                int bits = channelBits[channel];
                // The field's start is the current bit position minus the bits already buffered,
                // so each result is written where its field began.
                long firstBit = (long)index * 8 + bitOffset - bufferedBits;
                int writeIndex = (int)(firstBit / 8);
                int writeBit = (int)(firstBit % 8);
                while (bufferedBits < bits)
                {
                    accumulator <<= 8 - bitOffset;
                    accumulator |= buffer[index] & mask;
                    int taken = System.Math.Min(8 - bitOffset, remaining);
                    if (bitOffset + taken < 8)
                    {
                        // When the byte is not used up, this drops its bits past the taken ones,
                        // so the accumulator ends on the last bit read.
                        accumulator >>= 8 - bitOffset - taken;
                    }
                    bufferedBits += taken;
                    remaining -= taken;
                    bitOffset += taken;
                    if (bitOffset == 8)
                    {
                        bitOffset = 0;
                        mask = 255;
                        index++;
                    }
                    else
                    {
                        mask = (1 << 8 - bitOffset) - 1;
                    }
                }
                while (bufferedBits >= bits)
                {
                    // With widths 4 and 4 and byte 0xA3 at offset 0, the whole byte is buffered
                    // and the two fields come out as 10 and 3.
                    int value = (accumulator >> bufferedBits - bits) & ((1 << bits) - 1);
                    // Rounds by adding 0.5 and truncating, and the sum below wraps modulo 256.
                    // Weight 1.5 on field 3 gives 5, and a previous 250 plus 10 gives 4.
                    value = (int)(channelWeights[channel] * value + 0.5);
                    byte result = (byte)(value + previousValues[channel]);
                    previousValues[channel] = result;
                    if (decode)
                    {
                        WriteBits(buffer, writeIndex, writeBit, bits, result);
                    }
                    channel++;
                    bufferedBits -= bits;
                    writeBit += bits;
                    if (writeBit > 7)
                    {
                        writeIndex += writeBit / 8;
                        writeBit %= 8;
                    }
                    if (channel == channelBits.Length)
                    {
                        break;
                    }
                    bits = channelBits[channel];
                }
            }
        }
        // Saved so that the next call starts mid-byte where this one stopped.
        bitOffsetState = bitOffset;
    }

    private static void WriteBits(byte[] buffer, int index, int bitOffset, int bitCount, int value)
    {
        int remaining = bitCount;
        while (remaining > 0)
        {
            int count = System.Math.Min(remaining, 8 - bitOffset);
            // Fills from the given bit offset downward from the most significant bit of each byte,
            // taking the most significant remaining bits of the value first.
            int mask = ((1 << count) - 1) << (8 - bitOffset - count);
            byte bits = (byte)((value >> remaining - count) & ((1 << count) - 1));
            bits <<= 8 - bitOffset - count;
            // Clears the target bits and then sets them, leaving other bits in the byte unchanged.
            // Only the low bitCount bits of the value are written, so a result of 170 in a 4-bit
            // field is stored as 10.
            buffer[index] &= (byte)(mask ^ 0xFF);
            buffer[index] |= (byte)(bits & mask);
            remaining -= count;
            bitOffset = 0;
            index++;
        }
    }
}
internal static class InterlaceHelper
{
    /// <summary>
    /// Returns a not-interlaced result for images that are not InterlacedImage.
    /// </summary>
    public static InterlaceHelper.InterlaceInfo GetInterlaceInfo(SelneNo.Image image)
    {
        InterlaceInfo result = default(InterlaceInfo);
        InterlacedImage interlacedImage = image as InterlacedImage;
        if (interlacedImage != null)
        {
            result.SetInterlaced(interlacedImage.IsInterlaced);
        }
        return result;
    }

    /// <summary>
    /// A struct, so it is copied on assignment and on return; setting a copy does not change the
    /// original.
    /// </summary>
    internal struct InterlaceInfo
    {
        private bool interlaced;
        public bool IsInterlaced()
        {
            return this.interlaced;
        }

        public void SetInterlaced(bool value)
        {
            this.interlaced = value;
        }
    }
}
internal sealed class EntityCollection : System.Collections.ObjectModel.Collection<ItemInfo>
{
    public EntityCollection()
    {
    }
}
internal sealed class TextTriple
{
    private string firstText;
    private string secondText;
    private string thirdText;
    private TextTriple(string first, string second, string third)
    {
        firstText = first;
        // A null second text is replaced by a fixed string-table entry. The first and third texts
        // are kept as given, including null.
        secondText = second ?? StringTable.GetString(1522940121);
        thirdText = third;
    }

    internal static TextTriple Create(string first, string second, string third)
    {
        return new TextTriple(first, second, third);
    }

    public string GetFirstText()
    {
        return firstText;
    }

    public string GetSecondText()
    {
        return secondText;
    }

    public string GetThirdText()
    {
        return thirdText;
    }
}
