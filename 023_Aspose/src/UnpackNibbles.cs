/*
 * Expands 4-bit palette indices into int values row by row. Each nibble is looked up through
 * oer(), and IsLsbFirst reports false.
 */
using System;

internal sealed class UnpackNibbles : IndexedDecoder
{
    public UnpackNibbles(SurfaceOwner owner, ByteBuffer buffer, ColorTable palette, DecodeOptions3 options)
        : base(owner, buffer, palette, options)
    {
    }

    public override bool IsLsbFirst()
    {
        return false;
    }

    public override void UnpackNibbles2(int[] destination, byte[] source, IntRect region, int stride)
    {
        // The method checks oer() before writing any destination value.
        if (oer() is null)
            throw new NotSupportedException(ResourceCache.Lookup(596820103));

        for (int row = 0, column, parity; row < region.GetHeight(); ++row)
        {
            // Destination rows are packed at region width, while source rows advance by the given
            // stride.
            int targetOffset = region.GetWidth() * row;
            int sourceOffset = stride * row;

            // parity is 1 when the region's left edge is odd, which shifts which nibble the first
            // column reads.
            for (column = 0, parity = region.GetLeft() % 2; column < region.GetWidth(); column++)
            {
                // With parity 0, column 0 gives shift 4 (high nibble) and column 1 gives shift 0.
                // With parity 1, column 0 gives shift 0, and a negative result wraps by adding 8.
                int shift = (1 - (column % 2) - parity) * 4;

                if (shift < 0)
                    shift += 8;

                int byteIndex = (column + parity) / 2;
                int nibble = (source[sourceOffset + byteIndex] >> shift) & 0xF;

                destination[targetOffset + column] = oer().R0iFv(nibble);
            }
        }
    }
}
