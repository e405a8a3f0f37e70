/// <summary>
/// Skips a record's data by seeking DataSize bytes forward from the current position, which needs a
/// seekable stream; the record itself is left unchanged.
/// </summary>
internal sealed class SkipHandler : EmfPlusRecordSerializer
{
    public SkipHandler()
    {
    }

    public override bool ReadRecord(ref global::SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, global::System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        reader.BaseStream.Seek((long)record.DataSize, global::System.IO.SeekOrigin.Current);
        return true;
    }
}
