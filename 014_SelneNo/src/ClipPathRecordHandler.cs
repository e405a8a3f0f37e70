/// <summary>
/// Turns a generic EMF+ record into an EmfPlusSetClipPath while reading, without consuming any
/// bytes from the reader, and reports success. Writing adds nothing.
/// </summary>
internal sealed class ClipPathRecordHandler : EmfPlusRecordSerializer
{
    public ClipPathRecordHandler()
    {
    }

    public override bool pml(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetClipPath clipPath = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetClipPath(record);
        record = clipPath;
        return true;
    }

    public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
    }
}
