/// <summary>
/// Reads and writes the payload of a set-page-transform EMF+ record. The payload is a single float
/// page scale, present only when DataSize is positive.
/// </summary>
internal sealed class PageTransformRecordHandler : EmfPlusRecordSerializer
{
    public PageTransformRecordHandler()
    {
    }

    public override bool pml(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetPageTransform transform = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetPageTransform(record);
        // With DataSize 0, no bytes are consumed and PageScale keeps whatever the record
        // constructor gave it.
        if (transform.DataSize > 0)
        {
            transform.PageScale = (float)reader.ReadSingle();
        }

        record = transform;
        return true;
    }

    public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetPageTransform transform = (object)record as SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetPageTransform;
        // Mirrors the reader: the float is written only under the same DataSize condition.
        if (transform.DataSize > 0)
        {
            writer.Write((System.Single)transform.PageScale);
        }
    }
}
