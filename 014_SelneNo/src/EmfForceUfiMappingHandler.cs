/// <summary>
/// ReadRecord turns the generic record into an EmfForceUfiMapping and fills its Ufi from the reader
/// through EmfUniversalFontIdSerializer. WriteRecord writes no bytes and only sets the write
/// context's ColorMode to Indexed.
/// </summary>
internal sealed class EmfForceUfiMappingHandler : EmfRecordHandler2
{
	public EmfForceUfiMappingHandler()
	{
	}

	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
	{
		SelneNo.FileFormats.Emf.Emf.Records.EmfForceUfiMapping emfForceUfiMapping = new SelneNo.FileFormats.Emf.Emf.Records.EmfForceUfiMapping(record);
		emfForceUfiMapping.Ufi = EmfUniversalFontIdSerializer.ReadUniversalFontId(reader);
		record = emfForceUfiMapping;
		return true;
	}

	public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
	{
		context.ColorMode = BitmapStorageKind.Indexed;
	}
}
