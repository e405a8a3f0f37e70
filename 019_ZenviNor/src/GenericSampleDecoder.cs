/*
 * Complements every sample of each pixel in place in a bit-packed raster row. The per-sample bit
 * widths are summed to give the base writer's bits per pixel. InvertSamples gathers each sample's
 * bits across byte boundaries into an accumulator and writes (1 << bits) - 1 - value back at the
 * sample's start. The bit offset within the current byte carries over between pixels in bitOffset,
 * and OnRowStart resets it for each row.
 */
using System;
using System.Collections.Generic;

internal sealed class GenericSampleDecoder : RasterRowWriter {
    private readonly ushort[] sampleBits;
    private int pendingBits;
    private int accumulator;
    private int bitOffset;
    public GenericSampleDecoder(ushort[] bits, int width, int height, ZenviNor.Rectangle bounds) : base(SumBits(bits), width, height, bounds) {
        sampleBits = bits;
    }
    protected override void WritePixels(ref int count, IList<byte> data, int position, int line, int pixels) {
        for (int j = 0; j < pixels; j++) {
            InvertSamples(data, ref position, bitOffset, 1);
            continue;
        }
        count = count + pixels;
    }
    protected override void OnRowStart() {
        pendingBits = 0;
        accumulator = 0;
        bitOffset = 0;
    }
    /// <summary>
    /// Adds up the widths; for example, {5, 6, 5} gives 16 bits per pixel.
    /// </summary>
    private static int SumBits(ushort[] bits) {
        int sum = 0;
        {
            int index = 0;
            while (index < bits.Length) {
                sum += bits[index];
                index++;
            }
        }
        return sum;
    }
    private void InvertSamples(IList<byte> data, ref int position, int offset, int count) {
        int bits, writeOffset, index, mask;
        // Total number of bits to consume for count pixels. The product is taken in long before
        // narrowing to int.
        int remaining = (int)((long)count * (long)GetBitsPerPixel());
        while (remaining > 0) {
            index = 0;
            while (index < sampleBits.Length) {
                bits = sampleBits[index];
                int writePosition = position;
                writeOffset = offset;
                int shift, taken, value;
                while (pendingBits < bits) {
                    // Takes no more than the bits this sample still needs and no more than remain
                    // in the current byte.
                    int available = Math.Min(bits - pendingBits, 8 - offset);
                    mask = 0;
                    for (shift = 0; shift < available; shift++) {
                        mask = mask << 1 | 1;
                    }
                    mask <<= offset;
                    accumulator <<= available;
                    accumulator |= (data[position] & mask) >> offset;
                    taken = Math.Min(available, remaining);
                    pendingBits += taken;
                    remaining -= taken;
                    offset += taken;
                    if (offset == 8) {
                        offset = 0;
                        position = position + 1;
                    }
                }
                while (pendingBits >= bits) {
                    value = accumulator;
                    // Complements the sample within its width; for example, a 4-bit value of 3
                    // becomes 15 - 3 = 12.
                    value = (1 << bits) - 1 - value;
                    WriteBits(data, writePosition, writeOffset, bits, value);
                    index++;
                    pendingBits -= bits;
                    writeOffset += bits;
                    if (writeOffset > 7) {
                        writePosition += writeOffset / 8;
                        writeOffset %= 8;
                    }
                    if (index == sampleBits.Length) {
                        break;
                    }
                    bits = sampleBits[index];
                }
            }
        }
        bitOffset = offset;
    }
    /// <summary>
    /// Writes the low bits of value, most significant first, starting at the given bit offset and
    /// spilling into the following bytes while keeping the other bits of each byte. For example,
    /// with bits 4 at offset 6, the top two bits go to bits 6-7 of the first byte and the bottom
    /// two go to bits 0-1 of the next.
    /// </summary>
    private void WriteBits(IList<byte> data, int position, int offset, int bits, int value) {
        int left = bits;
        while (left > 0) {
            int chunk = Math.Min(left, 8 - offset);
            byte part;
            int mask = (1 << chunk) - 1 << offset;
            part = (byte)(value >> left - chunk & (1 << chunk) - 1);
            part <<= offset;
            data[position] &= (byte)(mask ^ 255);
            data[position] |= (byte)(part & mask);
            left -= chunk;
            offset = 0;
            position++;
        }
    }
}
