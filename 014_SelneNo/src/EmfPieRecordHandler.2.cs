/*
 * Reads and writes the body of an EMF pie record as a bounding rectangle, then a start point, then
 * an end point. Both methods use the same order.
 */
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPieRecordHandler : EmfRecordHandler2
{
    public EmfPieRecordHandler()
    {
    }

    public override bool ReadRecord(ref EmfRecord recordStruct, global::System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        // The generic record passed in by ref is replaced with an EmfPie built from it, so the
        // caller gets the typed record back.
        EmfPie rec = new EmfPie(recordStruct);
        rec.Box = RectangleSerializer.ReadRectangle(reader);
        rec.Start = PointIO.ReadPoint(reader);
        rec.End = PointIO.ReadPoint(reader);
        recordStruct = rec;
        return true;
    }

    public override void WriteRecord(EmfRecord recordStruct, global::System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        // The cast throws if the record passed in is not an EmfPie.
        EmfPie rec = (EmfPie)recordStruct;
        RectangleSerializer.WriteRectangle(writer, rec.Box);
        PointIO.WritePoint(writer, rec.Start);
        PointIO.WritePoint(writer, rec.End);
    }
}
