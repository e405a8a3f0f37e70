/// <summary>
/// Reads and writes the body of an EMF ArcTo record: the bounding rectangle, then the start point,
/// then the end point. Both directions use the same order, so a written record reads back
/// unchanged. ReadRecord replaces the caller's record with an EmfArcTo built from it and always
/// returns true.
/// </summary>
internal sealed class EmfArcToHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, ReadContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfArcTo arcTo = new SelneNo.FileFormats.Emf.Emf.Records.EmfArcTo(record);
        arcTo.Box = RectangleIO.ReadRectangle(reader);
        arcTo.Start = PointSerializer.ReadPoint(reader);
        arcTo.End = PointSerializer.ReadPoint(reader);
        record = arcTo;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder config)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfArcTo arcTo = record as SelneNo.FileFormats.Emf.Emf.Records.EmfArcTo;
        RectangleIO.WriteRectangle(writer, arcTo.Box);
        PointSerializer.WritePoint(writer, arcTo.Start);
        PointSerializer.WritePoint(writer, arcTo.End);
    }
}
