/*
 * Reads and writes the body of an EMF set-text-justification record as two 32-bit integers,
 * NBreakExtra then NBreakCount. WriteRecord emits them in the same order, so reordering either
 * side breaks round trips. ReadRecord swaps the passed record for the typed one.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfSetTextJustificationHandler : EmfRecordHandler2
{
	public EmfSetTextJustificationHandler()
	{
	}

	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		EmfSetTextJustification justification = new EmfSetTextJustification(record);
		justification.NBreakExtra = reader.ReadInt32();
		justification.NBreakCount = reader.ReadInt32();
		record = justification;
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		EmfSetTextJustification justification = record as EmfSetTextJustification;
		writer.Write(justification.NBreakExtra);
		writer.Write(justification.NBreakCount);
	}
}
