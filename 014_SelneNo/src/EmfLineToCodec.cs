/*
 * Reads and writes the payload of an EMF line-to record as two 32-bit integers, X then Y. Reading
 * replaces the passed record with an EmfLineTo built from it.
 */
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Records;
using System.IO;

internal sealed class EmfLineToCodec : EmfRecordHandlerBase
{
	public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext info)
	{
		EmfLineTo emfLineTo = new EmfLineTo(record);
		// C# evaluates arguments left to right, so the first Int32 read is X.
		emfLineTo.Point = new Point(reader.ReadInt32(), reader.ReadInt32());
		record = emfLineTo;
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder info)
	{
		EmfLineTo emfLineTo = record as EmfLineTo;
		Point point;
		point = emfLineTo.Point;
		writer.Write(point.X);
		point = emfLineTo.Point;
		writer.Write(point.Y);
	}
}
