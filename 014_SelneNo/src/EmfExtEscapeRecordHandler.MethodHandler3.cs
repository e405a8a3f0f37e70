/// <summary>
/// Reads and writes an extended escape record as an int32 escape code, an int32 byte count and that
/// many data bytes. Reading replaces the caller's record reference with the richer EmfExtEscape.
/// </summary>
internal sealed class EmfExtEscapeHandler : EmfRecordHandlerBase
{
	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, ReadContext context)
	{
		SelneNo.FileFormats.Emf.Emf.Records.EmfExtEscape escape = new SelneNo.FileFormats.Emf.Emf.Records.EmfExtEscape(record);
		escape.IEscape = (SelneNo.FileFormats.Wmf.Consts.WmfMetafileEscapes)reader.ReadInt32();
		escape.CjIn = reader.ReadInt32();
		escape.Data = reader.ReadBytes(escape.CjIn);
		record = escape;
		return true;
	}
	public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, ConfigHolder config)
	{
		SelneNo.FileFormats.Emf.Emf.Records.EmfExtEscape escape = record as SelneNo.FileFormats.Emf.Emf.Records.EmfExtEscape;
		writer.Write((int)escape.IEscape);
		// The count comes from Data.Length, not CjIn, so the written count always matches the
		// bytes that follow.
		writer.Write(escape.Data.Length);
		writer.Write(escape.Data);
	}
}
