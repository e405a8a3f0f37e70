/*
 * Reads and writes the body of an EmfSetBkMode record as one 32-bit integer, with no range check
 * on the mode read.
 */
#pragma warning disable
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

sealed class EmfSetBkModeHandler : EmfRecordHandlerBase
{
	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
	{
		EmfSetBkMode setBkMode = new EmfSetBkMode(record);
		setBkMode.BackgroundMode = (EmfBackgroundMode)reader.ReadInt32();
		record = setBkMode;
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
	{
		// Callers must pass an EmfSetBkMode; for any other record the cast gives null.
		EmfSetBkMode setBkMode = record as EmfSetBkMode;
		writer.Write((int)setBkMode.BackgroundMode);
	}
}
