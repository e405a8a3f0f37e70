/// <summary>
/// Reads and writes a clear record's data, which is one 32-bit integer kept in Argb32Color.
/// ReadRecord replaces the incoming record with an EmfPlusClear built from it and then sets the
/// color, and InitializeWrite writes the color back.
/// </summary>
internal sealed class EmfPlusClearHandler : EmfPlusRecordSerializer
{
    public EmfPlusClearHandler()
    {
    }

    public override bool ReadRecord(ref global::SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, global::System.IO.BinaryReader reader, EmfPlusObjectState state)
    {
        global::SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusClear clear = new global::SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusClear(record);
        clear.Argb32Color = Int32IO.ReadInt(reader);
        record = clear;
        return true;
    }

    public override void InitializeWrite(global::SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, global::System.IO.BinaryWriter writer, RecordWriteContext context)
    {
        Int32IO.WriteInt((record as global::SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusClear).Argb32Color, writer);
        return ;
    }
}
