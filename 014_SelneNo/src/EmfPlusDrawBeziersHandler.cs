/*
 * Reads and writes the point data of an EMF+ draw-beziers record. The data is a 32-bit point count
 * followed by the points in one of three encodings, chosen from the record's flags.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;

using System.IO;
using System.Runtime.CompilerServices;

internal sealed class EmfPlusDrawBeziersHandler : EmfPlusRecordSerializer
{
    //
    //  Reads the EmfPlus draw beziers record.
    //
    public override bool TryReadRecord(ref EmfPlusRecord pointRecord, BinaryReader reader, EmfPlusObjectState emfContext)
    {
        EmfPlusDrawBeziers record = new EmfPlusDrawBeziers(pointRecord);
        int lengthOfData = reader.ReadInt32();

        // Relative takes precedence, so Compressed is checked only when Relative is clear.
        // Compressed then selects the packed point form, and when neither flag is set the points
        // are PointF values.
        if (record.Relative)
            record.PointData = RelativePointSerializer.ReadPoints(lengthOfData, reader);
        else
        {
            if (record.Compressed)
                record.PointData = PointArraySerializer.ReadPoints(lengthOfData, reader);
            else
                record.PointData = PointFSerializer.ReadPointFArray(lengthOfData, reader);
        }

        // Replaces the caller's generic record with the typed one. Reading always reports success.
        pointRecord = record;

        return true;
    }
    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
    {
        EmfPlusDrawBeziers rectRecord = record as EmfPlusDrawBeziers;
        // Writes PointData.Length as the count, then uses the same flag precedence as reading, so
        // the encoding chosen on write matches the one chosen on read.
        writer.Write(rectRecord.PointData.Length);

        if (rectRecord.Relative)
            RelativePointSerializer.WritePoints(rectRecord.PointData, writer);
        else
        {
            if (rectRecord.Compressed)
                PointArraySerializer.WritePoints(rectRecord.PointData, writer);
            else
                PointFSerializer.WritePointFArray(rectRecord.PointData, writer);
        }
    }
}
