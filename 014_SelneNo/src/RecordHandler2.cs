/// <summary>
/// EMF+ record serializer. On read, it replaces the record with an EmfPlusResetClip built from it
/// and reports success. Write initialization does nothing.
/// </summary>
internal sealed class RecordHandler2 : EmfPlusRecordSerializer
{

    public RecordHandler2()
    {
    }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        // Nothing is read from reader. The new record is built from the existing record alone.
        SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusResetClip resetClip = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusResetClip(record);
        record = resetClip;
        return true;
    }

    public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
    }

}
