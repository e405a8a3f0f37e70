/*
 * Reads and writes the point list of a draw-lines record: a 32-bit count, then the points in one
 * of three encodings chosen by the record's Relative and Compressed flags.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using System.IO;

internal sealed class EmfPlusDrawLinesHandler : EmfPlusRecordCodec
{
	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, ReadContext context)
	{
		EmfPlusDrawLines emfPlusDrawLines = new EmfPlusDrawLines(record);
		int length = reader.ReadInt32();
		// Relative is checked before Compressed, so a record with both flags set is treated as
		// relative; WriteRecord checks them in the same order.
		if (emfPlusDrawLines.Relative)
		{
			emfPlusDrawLines.PointData = PathPointCodec.ReadPoints(length, reader);
		}
		else if (emfPlusDrawLines.Compressed)
		{
			emfPlusDrawLines.PointData = CompressedPointCodec.ReadPoints(length, reader);
		}
		else
		{
			emfPlusDrawLines.PointData = PointFSerializer.ReadPointFArray(length, reader);
		}
		record = emfPlusDrawLines;
		return true;
	}

	public override void WriteRecord(EmfPlusRecord record, BinaryWriter writer, ConfigHolder config)
	{
		EmfPlusDrawLines emfPlusDrawLines = record as EmfPlusDrawLines;
		// The count comes from the array length, so it always matches the number of points written
		// after it.
		writer.Write(emfPlusDrawLines.PointData.Length);
		if (emfPlusDrawLines.Relative)
		{
			PathPointCodec.WritePoints(emfPlusDrawLines.PointData, writer);
		}
		else if (emfPlusDrawLines.Compressed)
		{
			CompressedPointCodec.WritePoints(emfPlusDrawLines.PointData, writer);
		}
		else
		{
			PointFSerializer.WritePointFArray(emfPlusDrawLines.PointData, writer);
		}
	}
}
