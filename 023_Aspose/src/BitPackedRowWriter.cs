/*
 * Writes one bit per pixel, most significant bit first, into a byte buffer one row at a time.
 */
using System;
using System.Linq;

/// <summary>
/// Writes pixels as 1-bit packed rows.
/// </summary>
internal sealed class BitPackedRowWriter : SurfaceBase
{
    public BitPackedRowWriter(SurfaceOwner context, ByteBuffer baseStream, ColorTable pixelsCodec)
        : base(context, baseStream, pixelsCodec)
    {
    }

    protected override void rFiFd(byte[] buffer, int[] pixels, IntRect area, RegionBase.RegionLayout layout)
    {
        int row, bitPos, remaining, byteIndex;
        byte value;
        int i, bit, width, pixelIndex, count;
        int height = area.GetHeight();
        width = area.GetWidth();
        for (row = 0; row < height; row++)
        {
            pixelIndex = width * row;
            // Rows start layout.count bytes apart, and each row's first pixel goes to bit position
            // layout.remainder counted from the top bit; e.g. remainder 3 uses mask 16.
            byteIndex = layout.count * row;
            bitPos = layout.remainder;
            for (remaining = width; remaining > 0;)
            {
                count = Math.Min(remaining, 8 - bitPos);
                value = buffer[byteIndex];
                for (i = 0; i < count; ++i)
                {
                    // Only the low bit of each R0iFd result is used, and it is ORed in, so bits
                    // already set in the buffer stay set.
                    bit = this.v().R0iFd(pixels[pixelIndex++]);
                    bit = (bit & 1) << 7 - bitPos;
                    value |= (byte)bit;
                    bitPos++;
                }
                remaining -= count;
                buffer[byteIndex++] = value;
                // Every byte after a row's first one is filled from its top bit.
                bitPos = 0;
            }
        }
    }
}
