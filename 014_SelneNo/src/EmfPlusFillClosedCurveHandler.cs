/*
 * Reads and writes the body of an EMF+ fill-closed-curve record: brush id, tension, point count,
 * then the points. The points use one of three encodings, chosen by the record's Relative and
 * Compressed flags. ReadRecord replaces the passed record with the typed one. WriteRecord emits
 * the fields in the same order, so the two methods must stay in step.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusFillClosedCurveHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        EmfPlusFillClosedCurve fill = new EmfPlusFillClosedCurve(record);
        fill.BrushId = reader.ReadInt32();
        fill.Tension = reader.ReadSingle();
        int count = reader.ReadInt32();
        // A negative count is rejected before any point reading or allocation is attempted.
        if (count < 0)
        {
            throw new InvalidDataException();
        }

        Stream stream = reader.BaseStream;
        // On seekable streams, a count larger than the bytes left fails early instead of during
        // point decoding.
        if (stream.CanSeek && count > stream.Length - stream.Position)
        {
            throw new EndOfStreamException();
        }

        // Relative is tested before Compressed, so when both flags are set the relative encoding
        // wins, on read and on write alike.
        if (fill.Relative)
        {
            fill.PointData = PathPointCodec.ReadPoints(count, reader);
        }
        else if (fill.Compressed)
        {
            fill.PointData = CompressedPointCodec.ReadPoints(count, reader);
        }
        else
        {
            fill.PointData = PointFSerializer.ReadPointFArray(count, reader);
        }

        record = fill;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPlusFillClosedCurve fill = record as EmfPlusFillClosedCurve;
        writer.Write(fill.BrushId);
        writer.Write((float)fill.Tension);
        // The count comes from the array length, so it always matches the number of points written
        // below.
        writer.Write(fill.PointData.Length);
        if (fill.Relative)
        {
            PathPointCodec.WritePoints(fill.PointData, writer);
            return;
        }

        if (fill.Compressed)
        {
            CompressedPointCodec.WritePoints(fill.PointData, writer);
            return;
        }

        PointFSerializer.WritePointFArray(fill.PointData, writer);
    }
}
