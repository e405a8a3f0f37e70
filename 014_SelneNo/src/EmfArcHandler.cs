/// <summary>
/// Handles the body of an EMF arc record: a bounding rectangle followed by a start point and an end
/// point, in the same order for reading and writing. ReadRecord wraps the generic record in a new
/// EmfArc, fills those three fields from the reader, replaces the caller's reference through ref,
/// and always returns true. WriteRecord casts the record with as and serializes the same three
/// fields.
/// </summary>
internal sealed class EmfArcHandler : EmfRecordHandler2
{
    public EmfArcHandler()
    {
    }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfArc arc = new SelneNo.FileFormats.Emf.Emf.Records.EmfArc(record);
        arc.Box = RectangleSerializer.ReadRectangle(reader);
        arc.Start = PointIO.ReadPoint(reader);
        arc.End = PointIO.ReadPoint(reader);
        record = arc;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfArc emfArc = record as SelneNo.FileFormats.Emf.Emf.Records.EmfArc;
        RectangleSerializer.WriteRectangle(writer, emfArc.Box);
        PointIO.WritePoint(writer, emfArc.Start);
        PointIO.WritePoint(writer, emfArc.End);
    }
}
