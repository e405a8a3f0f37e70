/// <summary>
/// Reads an arc record body as a bounding rectangle, then a start point and an end point, and hands
/// the typed arc back through the ref parameter. WriteRecord emits the same three fields in the
/// same order.
/// </summary>
internal sealed class EmfArcRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfArc arc = new SelneNo.FileFormats.Emf.Emf.Records.EmfArc(record);
        arc.Box = RectangleIO.ReadRectangle(reader);
        arc.Start = PointSerializer.ReadPoint(reader);
        arc.End = PointSerializer.ReadPoint(reader);
        // Returning true reports that the record was read and replaced.
        record = arc;
        return true;
    }
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder config)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfArc arc = record as SelneNo.FileFormats.Emf.Emf.Records.EmfArc;
        RectangleIO.WriteRectangle(writer, arc.Box);
        PointSerializer.WritePoint(writer, arc.Start);
        PointSerializer.WritePoint(writer, arc.End);
    }
}
