/*
 * Reads and writes the payload of an EMF pie record, a bounding rectangle followed by start and
 * end points, replacing the caller's record through the ref parameter on read.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPieRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord rec, BinaryReader reader, ReadContext infoHolder)
    {
        var newRec = new EmfPie(rec);
        newRec.Box = RectangleIO.ReadRectangle(reader);
        newRec.Start = PointSerializer.ReadPoint(reader);
        newRec.End = PointSerializer.ReadPoint(reader);
        rec = newRec;
        return true;
    }

    /// <summary>
    /// Fields are written in the same order ReadRecord reads them. The direct cast throws
    /// InvalidCastException if the record is not an EmfPie.
    /// </summary>
    public override void WriteRecord(EmfRecord rec, BinaryWriter writer, ConfigHolder infoHolder)
    {
        var newRec = (EmfPie) rec;
        RectangleIO.WriteRectangle(writer, newRec.Box);
        PointSerializer.WritePoint(writer, newRec.Start);
        PointSerializer.WritePoint(writer, newRec.End);
    }

}
