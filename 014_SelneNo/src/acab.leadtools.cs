/// <summary>
/// Reads and writes the record that sets the ICM mode, a single 32-bit value cast to and from
/// EmfIcmMode.
/// </summary>
internal sealed class EmfSetIcmModeHandler : EmfRecordHandler2
{
    public EmfSetIcmModeHandler()
    {
    }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetIcmMode setIcmMode =
            new SelneNo.FileFormats.Emf.Emf.Records.EmfSetIcmMode(record);
        // A C# enum cast does not check range, so unknown values pass through unchanged.
        setIcmMode.IcmMode = (SelneNo.FileFormats.Emf.Emf.Consts.EmfIcmMode) reader.ReadInt32();
        record = setIcmMode;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetIcmMode setIcmMode =
            record as SelneNo.FileFormats.Emf.Emf.Records.EmfSetIcmMode;
        writer.Write((int) setIcmMode.IcmMode);
    }
}
