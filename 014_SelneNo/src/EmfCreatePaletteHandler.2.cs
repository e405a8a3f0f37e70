/// <summary>
/// Reads and writes the body of an EMF create-palette record: an int32 IhPal value followed by a
/// logical palette handled by EmfLogPaletteSerializer. ReadRecord replaces the caller's generic
/// record with the typed EmfCreatePalette, and WriteRecord writes the same two fields in the same
/// order.
/// </summary>
internal sealed class EmfCreatePaletteHandler : EmfRecordHandler2
{
	public EmfCreatePaletteHandler()
	{
	}

	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
	{
		SelneNo.FileFormats.Emf.Emf.Records.EmfCreatePalette emfCreatePalette = new SelneNo.FileFormats.Emf.Emf.Records.EmfCreatePalette(record);
		emfCreatePalette.IhPal = reader.ReadInt32();
		emfCreatePalette.LogPalette = EmfLogPaletteSerializer.ReadLogPalette(reader);
		record = emfCreatePalette;
		return true;
	}

	public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
	{
		SelneNo.FileFormats.Emf.Emf.Records.EmfCreatePalette emfCreatePalette = new SelneNo.FileFormats.Emf.Emf.Records.EmfCreatePalette(record);
		writer.Write(emfCreatePalette.IhPal);
		EmfLogPaletteSerializer.WriteLogPalette(writer, emfCreatePalette.LogPalette);
	}
}
