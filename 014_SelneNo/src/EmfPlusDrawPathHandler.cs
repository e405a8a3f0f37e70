/*
 * Reads and writes the body of an EMF+ DrawPath record, which here is only a 32-bit pen id. When
 * read, the generic record is replaced through the ref parameter by an EmfPlusDrawPath carrying
 * that id.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;
internal sealed class EmfPlusDrawPathHandler : EmfPlusRecordCodec
{
	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
	{
		EmfPlusDrawPath drawPath = new EmfPlusDrawPath(record);
		drawPath.PenId = reader.ReadInt32();
		record = drawPath;
		return true;
	}

	public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
	{
		EmfPlusDrawPath drawPath = record as EmfPlusDrawPath;
		writer.Write(drawPath.PenId);
	}
}
