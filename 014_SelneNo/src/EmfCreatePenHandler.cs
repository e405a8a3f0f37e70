/*
 * Reads and writes the body of an EMF create-pen record: a 32-bit pen handle followed by the
 * logical pen, in the same order in both directions.
 */
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class EmfCreatePenHandler : EmfRecordHandler2
{
	public EmfCreatePenHandler()
	{
	}

	public override bool pml(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		EmfCreatePen pen = new EmfCreatePen(record);
		pen.IhPen = reader.ReadInt32();
		pen.LogPen = EmfLogPenSerializer2.ReadLogPen(reader);
		// Swaps the caller's generic record for the typed one through the ref parameter.
		record = pen;
		return true;
	}

	public override void pmm(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		EmfCreatePen pen = record as EmfCreatePen;
		writer.Write(pen.IhPen);
		EmfLogPenSerializer2.WriteLogPen(writer, pen.LogPen);
	}
}
