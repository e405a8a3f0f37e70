/*
 * Reads and writes an EMF 16-bit poly-polyline record: bounds, polyline count, a second 32-bit
 * count, per-polyline sizes through AlignmentHelper, then the point arrays, with write emitting
 * them in the order read consumes them.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPolyPolyline16Codec : EmfRecordHandlerBase
{
	public override bool ReadRecord(ref EmfRecord emfRecord, BinaryReader reader, ReadContext recordHeader)
	{
		EmfPolyPolyline16 emfPolyPolyline = new EmfPolyPolyline16(emfRecord);
		emfPolyPolyline.Bounds = RectangleIO.ReadRectangle(reader);
		int num = reader.ReadInt32();
		// The second count is only skipped here; on write it comes from AlignmentHelper.anfh.
		reader.ReadInt32();
		// Each size entry takes at least 4 bytes, so a seekable stream with 40 bytes left allows
		// at most 10 polylines; negative or larger counts throw before anything is allocated.
		if (num < 0 || (reader.BaseStream.CanSeek && num > (reader.BaseStream.Length - reader.BaseStream.Position) / 4))
		{
			throw new InvalidDataException();
		}
		int[] aNum = AlignmentHelper.anfg(num, reader);
		emfPolyPolyline.APoints = PointIO.ReadPointArrays(aNum, reader);
		emfRecord = emfPolyPolyline;
		return true;
	}

	public override void WriteRecord(EmfRecord emfRecord, BinaryWriter writer, ConfigHolder recordHeader)
	{
		EmfPolyPolyline16 emfPolyPolyline = emfRecord as EmfPolyPolyline16;
		RectangleIO.WriteRectangle(writer, emfPolyPolyline.Bounds);
		writer.Write(emfPolyPolyline.APoints.Length);
		writer.Write(AlignmentHelper.anfh(emfPolyPolyline.APoints));
		AlignmentHelper.anfi(writer, emfPolyPolyline.APoints);
		PointIO.WritePointArrays(writer, emfPolyPolyline.APoints);
	}
}
