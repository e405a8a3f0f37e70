/*
 * Reads and writes a PolylineTo16 EMF record as a bounds rectangle, a 32-bit point count and the
 * points.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPolylineTo16Handler : EmfRecordHandler2
{
    public EmfPolylineTo16Handler()
    {
    }

    public override bool ReadRecord(ref EmfRecord aRecord, BinaryReader aReader, EmfPlusObjectState aMetadata)
    {
        EmfPolylineTo16 emfPolylineTo = new EmfPolylineTo16(aRecord);
        emfPolylineTo.Bounds = RectangleSerializer.ReadRectangle(aReader);
        int num = aReader.ReadInt32();
        // Header, bounds and count take 28 bytes and each 16-bit point 4, so Size 44 leaves room
        // for 4 points; a larger stored count is cut to that.
        int num2 = (emfPolylineTo.Size - 28) / 4;
        num = Math.Min(num, num2);
        emfPolylineTo.APoints = PointSerializer.ReadPoints(num, aReader);
        aRecord = emfPolylineTo;
        return true;
    }

    public override void WriteRecord(EmfRecord aRecord, BinaryWriter aWriter, RecordWriteContext aRenderer)
    {
        EmfPolylineTo16 obj = aRecord as EmfPolylineTo16;
        RectangleSerializer.WriteRectangle(aWriter, obj.Bounds);
        // Writes the actual array length as the count.
        aWriter.Write(obj.APoints.Length);
        PointSerializer.WritePoints(aWriter, obj.APoints);
    }
}
