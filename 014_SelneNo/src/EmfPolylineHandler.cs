/*
 * Reads and writes a polyline record as a bounds rectangle, a 32-bit point count, then the points.
 * Reading replaces the passed record with the new EmfPolyline.
 */
using System.IO;

using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPolylineHandler : EmfRecordHandler2
{
	public EmfPolylineHandler()
		: base()
	{
	}

	public override bool ReadRecord(ref EmfRecord record, BinaryReader streamReader, EmfPlusObjectState loader)
	{
		var polyline = new EmfPolyline(record);

		polyline.Bounds = RectangleSerializer.ReadRectangle(streamReader);
		int numberOfPoints = streamReader.ReadInt32();
		// A negative count is rejected before any point is read.
		if (numberOfPoints < 0)
		{
			throw new InvalidDataException();
		}

		Stream baseStream = streamReader.BaseStream;
		// Allows at most one point per 8 remaining bytes on seekable streams. With 80 bytes left,
		// 11 points throw. Non-seekable streams skip this check.
		if (baseStream.CanSeek && numberOfPoints > (baseStream.Length - baseStream.Position) / 8)
		{
			throw new InvalidDataException();
		}

		polyline.APoints = PointIO.ReadPoints(numberOfPoints, streamReader);

		record = polyline;
		return true;
	}

	public override void WriteRecord(EmfRecord record, BinaryWriter streamWriter, RecordWriteContext externalData)
	{
		var polyline = record as EmfPolyline;

		RectangleSerializer.WriteRectangle(streamWriter, polyline.Bounds);
		// The count is written from the array length, so it always matches the points that follow.
		streamWriter.Write(polyline.APoints.Length);
		PointIO.WritePoints(streamWriter, polyline.APoints);
	}
}
