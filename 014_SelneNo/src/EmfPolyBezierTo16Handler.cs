/*
 * Reads and writes the body of an EMF PolyBezierTo16 record, which holds a bounds rectangle, a
 * point count and that many points of 4 bytes each.
 */
using System;
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPolyBezierTo16Handler : EmfRecordHandler2
{
	public EmfPolyBezierTo16Handler()
	{
	}

	public override bool ReadRecord(ref EmfRecord result, BinaryReader reader, EmfPlusObjectState state)
	{
		EmfPolyBezierTo16 emfPolyBezierTo = new EmfPolyBezierTo16(result);
		emfPolyBezierTo.Bounds = RectangleSerializer.ReadRectangle(reader);
		int count = reader.ReadInt32();
		// The record's type, size, bounds and count take 28 bytes, and each point takes 4. For
		// example, Size 40 allows (40 - 28) / 4 = 3 points, so a larger stored count is cut to 3.
		int maxCount = (emfPolyBezierTo.Size - 28) / 4;
		count = Math.Min(count, maxCount);
		emfPolyBezierTo.APoints = PointSerializer.ReadPoints(count, reader);
		result = emfPolyBezierTo;
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		EmfPolyBezierTo16 emfPolyBezierTo = record as EmfPolyBezierTo16;
		RectangleSerializer.WriteRectangle(writer, emfPolyBezierTo.Bounds);
		writer.Write(emfPolyBezierTo.APoints.Length);
		PointSerializer.WritePoints(writer, emfPolyBezierTo.APoints);
	}
}
