/// <summary>
/// Reads and writes an EMF rectangle record whose only payload is the box handled by
/// RectangleSerializer. WriteRecord casts with as, so a record of another type gives null and fails
/// on the Box access.
/// </summary>
internal sealed class RectangleRecordHandler : EmfRecordHandler2
{
    public RectangleRecordHandler()
    {
    }
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        var rectangle = new SelneNo.FileFormats.Emf.Emf.Records.EmfRectangle(record);
        rectangle.Box = RectangleSerializer.ReadRectangle(reader);
        record = rectangle;
        return true;
    }
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        var rectangle = record as SelneNo.FileFormats.Emf.Emf.Records.EmfRectangle;
        RectangleSerializer.WriteRectangle(writer, rectangle.Box);
    }
}
