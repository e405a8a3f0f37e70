/*
 * Unpacks fixed-width bit fields, most significant bit first, into one byte per field, scaling
 * each raw value by its factor with round-half-up and adding GetOffset. The bit position within
 * the current byte carries over between calls in bitPosition, which Seek sets and Reset clears.
 */
using System;

internal class WeightedBitPacker : ColorTransform
{
    private readonly ushort[] bitWidths;
    private readonly double[]  scaleFactors;
    private readonly int       totalBits;
    private int   bitCount, bitBuffer, bitPosition;

    private readonly byte[]    values;

    public WeightedBitPacker(ushort[] widths, double[] factors)
    {
        if (widths.Length != factors.Length)
            throw new ArgumentException(StringDecoder.DecodeString(312880428));
        bitWidths = widths; scaleFactors = factors;
        for (int i = 0; i < widths.Length; i++)
            totalBits += widths[i];
        values = new byte[widths.Length];
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ushort[] BitWidths() { return this.bitWidths; }

    public virtual void Reset() { bitCount = 0; bitBuffer = 0; bitPosition = 0; }

    /// <summary>
    /// Returns the shared values array, so the next call overwrites the previous result.
    /// </summary>
    public byte[] Decode(byte[] data, ref int position) { var rv = values; Decode(rv, data, ref position, bitPosition, 1); return rv; }

    /// <summary>
    /// Only the bit offset within a byte is kept: widths 5, 6, 5 (16 bits), index 3 and bitOffset 4
    /// give (48 + 4) % 8 = 4.
    /// </summary>
    public virtual void Seek(byte[] data, int start, int bitOffset, int index) { bitPosition = (int)(((long)index * totalBits + bitOffset) % 8); }

    protected virtual int GetOffset(int index) { return 0; }
    protected virtual void OnValueDecoded(int index, byte value) { }

    protected void Decode(byte[] output, byte[] data, ref int position, int bitOffset, int count)
    {
        int mask = (1 << (8 - bitOffset)) - 1;
        int remaining = (int)((long)count * totalBits), taken;
        while (remaining > 0)
        {
            int i = 0;
            while (i < bitWidths.Length)
            {
                int numBits = bitWidths[i];
                // fill buffer until we have enough bits
                while (bitCount < numBits)
                {
                    // The mask drops bits of the current byte that were already consumed. With
                    // widths 3 and 5 and byte 0xB3 read from offset 0, all 8 bits load, and the
                    // fields come out as 5 and 19.
                    bitBuffer <<= 8 - bitOffset; bitBuffer |= data[position] & mask;
                    taken = Math.Min(8 - bitOffset, remaining);
                    // When fewer bits remain than the byte holds, this shift keeps only the needed
                    // high bits.
                    if (bitOffset + taken < 8) bitBuffer >>= (8 - bitOffset - taken);
                    bitCount += taken; remaining -= taken; bitOffset += taken;
                    if (bitOffset == 8) { bitOffset = 0; mask = 255; position++; }
                    else mask = (1 << (8 - bitOffset)) - 1;
                }
                while (bitCount >= numBits)
                {
                    int u = (bitBuffer >> (bitCount - numBits)) & ((1 << numBits) - 1);
                    // With a factor of 2.5, a raw 3 gives 7.5 + 0.5, which is stored as 8.
                    u = (int)(scaleFactors[i] * u + 0.5);
                    byte r = (byte)(u + GetOffset(i));
                    OnValueDecoded(i, r);
                    if (output != null) output[i] = r;
                    i++; bitCount -= numBits;
                    if (i == bitWidths.Length) break;
                    numBits = bitWidths[i];
                }
            }
        }
        bitPosition = bitOffset;
    }
}
