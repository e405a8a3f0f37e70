/*
 * Reads and writes the body of an EMF+ fill-polygon record: a brush id, then a point count, then
 * the points. The points are stored either compressed or as floating-point pairs, depending on the
 * record's IsCompressed flag. ReadRecord swaps the caller's record for a filled
 * EmfPlusFillPolygon, and WriteRecord writes the same three parts in the same order.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class FillPolygonHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        var location = new EmfPlusFillPolygon(record);
        location.BrushId = reader.ReadInt32();
        // This count is used as the number of points for both decoders, and WriteRecord writes it
        // back from PointData.Length. A negative value is rejected at once.
        var length = reader.ReadInt32();
        if (length < 0)
        {
            throw new InvalidDataException();
        }

        Stream input = reader.BaseStream;
        // This check runs only on seekable streams: a count larger than the bytes left after the
        // header is rejected with EndOfStreamException.
        if (input.CanSeek && length > input.Length - input.Position)
        {
            throw new EndOfStreamException();
        }

        if (location.IsCompressed)
        {
            location.PointData = CompressedPointCodec.bitm(length, reader);
        }
        else
        {
            location.PointData = PointFSerializer.ReadPointFArray(length, reader);
        }

        // The caller's reference now points at the new subtype instance, which carries the
        // original record's data.
        record = location;
        return true;
    }
    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfPlusFillPolygon polygon = record as EmfPlusFillPolygon;
        writer.Write(polygon.BrushId);
        // Writes the element count read back by ReadRecord, so PointData's length must match what
        // the reader expects.
        writer.Write(polygon.PointData.Length);
        if (polygon.IsCompressed)
        {
            CompressedPointCodec.bitn(polygon.PointData, writer);
        }
        else
        {
            PointFSerializer.WritePointFArray(polygon.PointData, writer);
        }
    }
}
