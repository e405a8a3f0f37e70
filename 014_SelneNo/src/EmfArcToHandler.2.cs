/// <summary>
/// Reads and writes an arc-to record's data as a bounding rectangle followed by a start point and
/// an end point. ReadRecord swaps the incoming record for an EmfArcTo filled from the reader, and
/// WriteRecord writes the same three values in the same order.
/// </summary>
internal sealed class EmfArcToHandler : EmfRecordHandler2
{
    public EmfArcToHandler()
    {
    }

    public override bool ReadRecord(ref global::SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, global::System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        global::SelneNo.FileFormats.Emf.Emf.Records.EmfArcTo arcTo = new global::SelneNo.FileFormats.Emf.Emf.Records.EmfArcTo(record);
        arcTo.Box = RectangleSerializer.ReadRectangle(reader);
        arcTo.Start = PointIO.ReadPoint(reader);
        arcTo.End = PointIO.ReadPoint(reader);
        record = arcTo;
        return true;
    }

    public override void WriteRecord(global::SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, global::System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        global::SelneNo.FileFormats.Emf.Emf.Records.EmfArcTo arcTo = (record as global::SelneNo.FileFormats.Emf.Emf.Records.EmfArcTo);
        RectangleSerializer.WriteRectangle(writer, arcTo.Box);
        PointIO.WritePoint(writer, arcTo.Start);
        PointIO.WritePoint(writer, arcTo.End);
        return ;
    }
}
