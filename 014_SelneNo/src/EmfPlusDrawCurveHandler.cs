/*
 * Reads and writes a draw-curve EMF+ record: tension, an offset, a segment count and a point
 * count, followed by points in the form the Compressed flag selects.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusDrawCurveHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord r, BinaryReader reader, ReadContext parent)
    {
        var record = new EmfPlusDrawCurve(r);
        record.Tension = reader.ReadSingle();
        var offset = reader.ReadInt32();
        record.NumSegments = reader.ReadInt32();
        var dataSize = reader.ReadInt32();

        // The point count is checked in bytes before any points are read: 10 compressed points
        // need 40 bytes and 10 float points need 80. A negative count also throws
        // EndOfStreamException. On a stream that cannot seek, remaining is long.MaxValue, so only
        // the negative-count check can fail.
        var pointSize = record.Compressed ? 4L : 8L;
        var remaining = reader.BaseStream.CanSeek
            ? reader.BaseStream.Length - reader.BaseStream.Position
            : long.MaxValue;
        if (dataSize < 0 || dataSize * pointSize > remaining)
        {
            throw new EndOfStreamException();
        }

        if (record.Compressed)
        {
            record.PointData = CompressedPointCodec.ReadCompressedPoints(offset, dataSize, reader);
        }
        else
        {
            record.PointData = PointFSerializer.ReadPointFRange(offset, dataSize, reader);
        }
        r = record;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord r, BinaryWriter writer, ConfigHolder parent)
    {
        EmfPlusDrawCurve record = r as EmfPlusDrawCurve;

        writer.Write((float)record.Tension);
        // The offset is always written as 0, matching the 0 passed to WriteCompressedPoints, and
        // the point count is taken from PointData.Length.
        writer.Write(0);
        writer.Write(record.NumSegments);
        writer.Write(record.PointData.Length);
        if (record.Compressed)
        {
            CompressedPointCodec.WriteCompressedPoints(record.PointData, 0, writer);
            return;
        }
        PointFSerializer.WritePointFArray(record.PointData, writer);

    }
}
