/// <summary>
/// ReadRecord reads no bytes. It only replaces the generic record with a typed
/// EmfPlusSetTextContrast and returns true. InitializeWrite writes nothing.
/// </summary>
internal sealed class EmfPlusSetTextContrastHandler : EmfPlusRecordSerializer
{
	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
	{
		SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetTextContrast emfPlusSetTextContrast = new SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusSetTextContrast(record);
		record = emfPlusSetTextContrast;
		return true;
	}

	public override void InitializeWrite(SelneNo.FileFormats.Emf.EmfPlus.Records.EmfPlusRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
	{
	}
}
