/*
 * Reads and writes the point list of an EMF+ DrawBeziers record: a 32-bit point count followed by
 * the points in one of three encodings chosen from the record's flags. Reading wraps the incoming
 * record in an EmfPlusDrawBeziers and hands it back through the ref parameter.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class DrawBeziersRecordHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
    {
        var drawBeziers = new EmfPlusDrawBeziers(record);

        int count = reader.ReadInt32();

        // Relative is tested before Compressed here and in WriteRecord, so a record with both
        // flags set uses the relative codec on both read and write.
        if (drawBeziers.Relative)
        {
            drawBeziers.PointData = PathPointCodec.ReadPoints(count, reader);
        }
        else if (drawBeziers.Compressed)
        {
            drawBeziers.PointData = CompressedPointCodec.bitm(count, reader);
        }
        else
        {
            drawBeziers.PointData = PointFSerializer.ReadPointFArray(count, reader);
        }

        record = drawBeziers;

        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
    {
        var drawBeziers = record as EmfPlusDrawBeziers;

        writer.Write(drawBeziers.PointData.Length);
        if (drawBeziers.Relative)
        {
            PathPointCodec.WritePoints(drawBeziers.PointData, writer);
            return;
        }
        if (drawBeziers.Compressed)
        {
            CompressedPointCodec.bitn(drawBeziers.PointData, writer);
            return;
        }
        PointFSerializer.WritePointFArray(drawBeziers.PointData, writer);
    }
}
