/// <summary>
/// Reads and writes the stretch-mode record body as a single 32-bit integer, so reading and writing
/// each handle exactly four bytes.
/// </summary>
internal sealed class EmfSetStretchBltModeHandler : EmfRecordHandlerBase {
    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, ReadContext context) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetStrechBltMode typedRecord = new SelneNo.FileFormats.Emf.Emf.Records.EmfSetStrechBltMode(record);
        typedRecord.StretchMode = (SelneNo.FileFormats.Emf.Emf.Consts.EmfStretchMode)reader.ReadInt32();
        // The generic record is replaced through ref with the typed one, so the caller keeps the
        // parsed mode. Returning true reports success.
        record = typedRecord;
        return true;
    }
    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder context) {
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetStrechBltMode typedRecord = record as SelneNo.FileFormats.Emf.Emf.Records.EmfSetStrechBltMode;
        writer.Write((int)typedRecord.StretchMode);
    }
}
