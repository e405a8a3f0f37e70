/*
 * Reads and writes a polygon-set record as a typed EmfPolyPolygon16. The fields are bounds, a
 * polygon count and a further 32-bit field, then per-polygon data that AlignmentHelper and PointIO
 * turn into APoints. WriteRecord emits them in the order ReadRecord consumes them.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPolyPolygon16Handler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader binaryReader, ReadContext context)
	{
		var emfRecord = new EmfPolyPolygon16(record);
        emfRecord.Bounds = RectangleIO.ReadRectangle(binaryReader);
		int polygonCount = binaryReader.ReadInt32();
		// This value is skipped on read; WriteRecord fills the same slot with
		// AlignmentHelper.SumOfArray of the point arrays.
		binaryReader.ReadInt32();
		Stream stream = binaryReader.BaseStream;
		// Each polygon needs at least four bytes for its count, so 40 bytes left in a seekable
		// stream allows at most 10 polygons.
		if (polygonCount < 0 || (stream.CanSeek && polygonCount > (stream.Length - stream.Position) / sizeof(int)))
		{
			throw new InvalidDataException("Invalid polygon count in EMR_POLYPOLYGON16 record.");
		}
		int[] pointCounts = AlignmentHelper.CreateArray(polygonCount, binaryReader);
		emfRecord.APoints = PointIO.ReadPointArrays(pointCounts, binaryReader);
		record = emfRecord;
		return true;
	}

    public override void WriteRecord(EmfRecord record, BinaryWriter binaryWriter, ConfigHolder config)
    {
        var rec = record as EmfPolyPolygon16;

        RectangleIO.WriteRectangle(binaryWriter, rec.Bounds);
        binaryWriter.Write(rec.APoints.Length);
        binaryWriter.Write(AlignmentHelper.SumOfArray(rec.APoints));
        AlignmentHelper.SaveArray(binaryWriter, rec.APoints);
        PointIO.WritePointArrays(binaryWriter, rec.APoints);
    }
}
