/*
 * Decodes palette-indexed rows by passing each source byte through oer().R0iFv and writing one int
 * per sample. Destination rows are packed back to back, while each source row is read from its own
 * stride offset.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class LookupSampleDecoder : IndexedDecoder
{
    public LookupSampleDecoder(SurfaceOwner owner, ByteBuffer buffer, ColorTable colorTable, DecodeOptions3 options)
        : base(owner, buffer, colorTable, options)
    {
    }

    [SpecialName]
    public override bool RequiresFullRow()
    {
        return false;
    }

    public override void DecodeSamples(int[] destination, byte[] source, IntRect area, int stride)
    {
        // Fails up front when oer() is null, because every sample goes through it.
        if (oer() == null)
        {
            throw new NotSupportedException(ResourceCache.Lookup(596820103));
        }
        int row;
        int column;
        int destinationIndex = 0;
        int sourceIndex;
        int width = area.GetWidth();
        int height = area.GetHeight();
        for (row = 0; row < height; ++row)
        {
            // Each row starts at stride * row, so with width 3 and stride 4, row 1 reads
            // source[4..6] into destination[3..5]; the bytes past the width are skipped.
            sourceIndex = stride * row;
            for (column = 0; column < width; ++column)
            {
                destination[destinationIndex++] = oer().R0iFv(source[sourceIndex++]);
            }
        }
    }
}
