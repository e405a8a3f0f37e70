/*
 * Decodes pixel values packed several to a byte, most significant bits first. Each packed field is
 * a delta added to a running value modulo 2^bitsPerPixel. EmitRun maps the running values to
 * colors through the colors lookup, while EmitRowBytes advances the same running value without
 * writing output. Both read and store accumulator, which BeginRow sets back to zero. So every row
 * starts from zero, and a row split across several calls carries on where the previous call
 * stopped.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#pragma warning disable HAA0601 // Value type to reference type conversion causing boxing allocation
#pragma warning disable HAA0504 // Implicit new array creation allocation
#pragma warning disable HAA0502 // Explicit new reference type allocation
#pragma warning disable HAA0301 // Closure allocation source
#pragma warning disable HAA0101 // Array allocation for params parameter

internal sealed class BitPackedCodec : PackedBitReader
{
    private byte accumulator;
    /// <summary>
    /// Low-bit mask for one value, e.g. 0x03 for 2 bits or 0xFF for 8; masking after each addition
    /// keeps the running value a valid index into colors.
    /// </summary>
    private readonly byte valueMask;
    private readonly int[] colors;

    public BitPackedCodec(int bitsPerPixel, int sampleCount, int rowLength, int[] colors, Aspose.PSD.Rectangle bounds) : base(bitsPerPixel, sampleCount, rowLength, bounds)
    {
        valueMask = (byte)((1 << bitsPerPixel) - 1);
        this.colors = colors;
    }

    protected override void EmitRun(object destination, ref int index, IList<byte> source, int sourceIndex, int bitOffset, int count)
    {
        byte value;
        int i, bitsPerPixel, runLength;
        byte mask;
        var output = (int[])destination;
        bitsPerPixel = GetBitsPerPixel();
        mask = valueMask;
        var lookup = colors;
        value = accumulator;
        while (count > 0) {
            // Only values that fit whole in the current byte are taken; the code moves to the next
            // source byte only when bitOffset reaches exactly 8.
            runLength = Math.Min(count, (8 - bitOffset) / bitsPerPixel);
            var current = source[sourceIndex];
            for (i = 1; i <= runLength; i++) {
                // With 2 bits per pixel, byte 0x9C and bitOffset 0, shifts of 6, 4, 2 and 0 give
                // deltas 2, 1, 3, 0. The running value goes 2, 3, 2, 2, so colors[2], colors[3],
                // colors[2], colors[2] are written.
                var delta = (byte)(current >> 8 - bitOffset - i * bitsPerPixel & mask);
                value += delta;
                value &= mask;
                output[index++] = lookup[value];
            }
            bitOffset += runLength * bitsPerPixel;
            if (bitOffset == 8) {
                bitOffset = 0;
                sourceIndex++;
            }
            count -= runLength;
        }
        accumulator = value;
    }

    protected override void BeginRow()
    {
        accumulator = 0;
    }

    protected override void EmitRowBytes(IList<byte> source, int sourceIndex, int bitOffset, int count)
    {
        byte value;
        int i;
        var bitsPerPixel = GetBitsPerPixel();
        int runLength;
        var mask = valueMask;
        value = accumulator;
        while (count > 0) {
            runLength = Math.Min(count, (8 - bitOffset) / bitsPerPixel);
            var current = source[sourceIndex];
            for (i = 1; i <= runLength; i++) {
                var delta = (byte)(current >> 8 - bitOffset - i * bitsPerPixel & mask);
                value += delta;
                value &= mask;
            }
            bitOffset += runLength * bitsPerPixel;
            if (bitOffset == 8) {
                bitOffset = 0;
                sourceIndex++;
            }
            count -= runLength;
        }
        accumulator = value;
    }
}
