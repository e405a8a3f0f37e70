/*
 * Reads and writes an EMF+ DrawDriverString record: brush id, option flags, a matrix-present
 * value, glyph count, the glyph array, glyph positions, and a transform matrix only when the
 * matrix-present value is 1. ReadRecord replaces the incoming record with the parsed one and
 * always returns true; WriteRecord emits the same fields in the same order.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class DrawDriverStringHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        EmfPlusDrawDriverString drawDriverString = new EmfPlusDrawDriverString(record);
        drawDriverString.BrushId = reader.ReadInt32();
        drawDriverString.DriverStringOptionsFlags = (EmfPlusDriverStringOptionsFlags)reader.ReadInt32();
        drawDriverString.MatrixPresent = reader.ReadInt32();
        drawDriverString.GlyphCount = reader.ReadInt32();
        drawDriverString.Glyphs = AlignmentHelper.ReadGlyphArray(drawDriverString.GlyphCount, reader);
        // With the RealizedAdvance flag set, only one position is read; otherwise there is one
        // position per glyph, so 5 glyphs give 5 points.
        int positionCount = 1;
        if ((drawDriverString.DriverStringOptionsFlags & EmfPlusDriverStringOptionsFlags.DriverStringOptionsRealizedAdvance) != EmfPlusDriverStringOptionsFlags.DriverStringOptionsRealizedAdvance)
        {
            positionCount = drawDriverString.GlyphCount;
        }
        drawDriverString.GlyphPos = PointFSerializer.ReadPointFArray(positionCount, reader);
        if (drawDriverString.MatrixPresent == 1)
        {
            drawDriverString.TransformMatrix = MatrixIO2.ReadMatrix(reader);
        }
        record = drawDriverString;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPlusDrawDriverString drawDriverString = record as EmfPlusDrawDriverString;
        writer.Write(drawDriverString.BrushId);
        writer.Write((int)drawDriverString.DriverStringOptionsFlags);
        writer.Write(drawDriverString.MatrixPresent);
        writer.Write(drawDriverString.GlyphCount);
        AlignmentHelper.WriteGlyphArray(drawDriverString.Glyphs, writer);
        // All of GlyphPos is written, so its length must match what the flags will tell the reader
        // to expect.
        PointFSerializer.WritePointFArray(drawDriverString.GlyphPos, writer);
        if (drawDriverString.MatrixPresent == 1)
        {
            MatrixIO2.WriteMatrix(drawDriverString.TransformMatrix, writer);
        }
    }
}
