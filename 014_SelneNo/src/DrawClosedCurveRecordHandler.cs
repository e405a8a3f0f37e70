/*
 * Reads and writes the EMF+ closed-curve drawing record: a float tension, a point count, then
 * points in one of three encodings chosen by the record's Relative and Compressed flags.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class DrawClosedCurveRecordHandler : EmfPlusRecordCodec
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader r, ReadContext p)
    {
        var poly = new EmfPlusDrawClosedCurve(record);
        poly.Tension = r.ReadSingle();
        var nPts = r.ReadInt32();
        // The count may not exceed the data size minus the 8 bytes of tension and count; for
        // example, DataSize 40 allows at most 32.
        if (nPts < 0 || nPts > (long)record.DataSize - 8)
        {
            throw new InvalidDataException("Invalid point count in closed curve record.");
        }

        // Relative is tested before Compressed, so a record with both flags is read as relative
        // points; WriteRecord follows the same order.
        if (poly.Relative)
        {
            poly.PointData = PathPointCodec.ReadPoints(nPts, r);
        }
        else if( poly.Compressed)
        {
            poly.PointData = CompressedPointCodec.ReadPoints(nPts, r);
        }
        else
        {
            poly.PointData = PointFSerializer.ReadPointFArray(nPts, r);
        }

        record = poly;
        return true;
    }

    public override void WriteRecord(EmfPlusRecord record, BinaryWriter w, ConfigHolder p)
    {
        var poly = record as EmfPlusDrawClosedCurve;
        w.Write((Single)poly.Tension);
        w.Write(poly.PointData.Length);
        if (poly.Relative)
        {
            PathPointCodec.WritePoints(poly.PointData, w);
        }
        else if (poly.Compressed)
        {
            CompressedPointCodec.WritePoints(poly.PointData, w);
        }
        else
        {
            PointFSerializer.WritePointFArray(poly.PointData, w);
        }
    }
}
