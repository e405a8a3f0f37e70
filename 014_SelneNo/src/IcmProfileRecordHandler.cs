/// <summary>
/// Reads an EMF set-ICM-profile record: three 32-bit fields for flags, name size and data size,
/// then one block of name plus data bytes stored in Data. Writing emits no bytes and only sets the
/// context's color mode.
/// </summary>
internal sealed class IcmProfileRecordHandler : EmfRecordHandler2
{
    public IcmProfileRecordHandler()
    {
    }

    public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader,
        EmfPlusObjectState state)
    {
        var profile = new SelneNo.FileFormats.Emf.Emf.Records.EmfSetIcmProfileW(record);
        profile.DwFlags = reader.ReadInt32();
        profile.CbName = reader.ReadInt32();
        profile.CbData = reader.ReadInt32();
        // Summed as long so two large sizes cannot overflow int; a total of zero or less reads
        // nothing.
        var length = (long)profile.CbName + profile.CbData;
        var stream = reader.BaseStream;
        if (length > 0 && stream.CanSeek)
        {
            length = System.Math.Min(length, System.Math.Max(0L, stream.Length - stream.Position));
        }

        if (length > 0 && length <= int.MaxValue)
        {
            profile.Data = reader.ReadBytes((int)length);
        }

        record = profile;
        return true;
    }

    public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer,
        RecordWriteContext context)
    {
        context.ColorMode = BitmapStorageKind.Enhanced;
    }
}
