/*
 * Serializes a layer-state entity to a binary stream: a header, the layer table, four range
 * integers, a raster op code, flags, depth, palette statistics, a transform, the style and four
 * colors. It then finishes with a block entry built from the start position, the revision and the
 * same colors and style.
 */
using System.IO;

sealed class BinaryCadEntityWriter : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey a, BinaryWriter b)
    {
        // Taken before the header is written so the closing block entry can record where this
        // entity's bytes begin.
        long c = b.BaseStream.Position;

        WriteHeader(a, b);

        // The cast throws InvalidCastException for any key that is not a LayerState2.
        LayerState2 d = (LayerState2)a;

        new BrushWriter2().WriteTo(b, d.GetLayerTable());

        b.Write(d.GetRowCount());
        b.Write(d.GetColumnCount());
        b.Write(d.GetStartIndex());
        b.Write(d.GetEndIndex());
        b.Write(RasterOpCodes.GetCode(d.GetBrush()));
        b.Write(d.GetFlags());
        b.Write(d.GetDepth());

        new StatisticsWriter().WriteBinary(b, d.GetPalette());
        new QuadWriter().WriteTo(b, d.GetTransform());

        b.Write((uint)d.GetStyle());
        b.Write(d.GetColorA());
        b.Write(d.GetColorB());
        b.Write(d.GetColorC());
        b.Write(d.GetColorD());

        BlockEntry e = new BlockEntry(c, d.GetRevision(), d.GetColorA(), d.GetColorB(), d.GetColorC(), d.GetColorD(), (ParameterMode)(ushort)(uint)d.GetStyle());

        e.WriteEntry(b, d.GetBounds());

        return true;
    }
}
