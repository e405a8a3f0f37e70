/*
 * Reads and writes the body of an EMF+ closed-curve draw record: a float tension, a 32-bit point
 * count, then the points in one of three encodings chosen by the record's flags. ReadRecord
 * replaces the passed record with the typed one and always returns true.
 */
using System.IO;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusDrawClosedCurveHandler : EmfPlusRecordSerializer
{
	public EmfPlusDrawClosedCurveHandler()
	{
	}

	public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		EmfPlusDrawClosedCurve curve = new EmfPlusDrawClosedCurve(record);
		curve.Tension = reader.ReadSingle();
		int count = reader.ReadInt32();
		// Relative is tested before Compressed, so a record with both flags set uses the relative
		// encoding; InitializeWrite keeps the same priority.
		if (curve.Relative)
		{
			curve.PointData = RelativePointSerializer.ReadPoints(count, reader);
		}
		else if (curve.Compressed)
		{
			curve.PointData = PointArraySerializer.ReadPoints(count, reader);
		}
		else
		{
			curve.PointData = PointFSerializer.ReadPointFArray(count, reader);
		}
		record = curve;
		return true;
	}

	public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		EmfPlusDrawClosedCurve curve = record as EmfPlusDrawClosedCurve;
		writer.Write((float)curve.Tension);
		// The count is taken from the array length, so it always matches the number of points
		// written below.
		writer.Write(curve.PointData.Length);
		if (curve.Relative)
		{
			RelativePointSerializer.WritePoints(curve.PointData, writer);
			return;
		}
		if (curve.Compressed)
		{
			PointArraySerializer.WritePoints(curve.PointData, writer);
			return;
		}
		PointFSerializer.WritePointFArray(curve.PointData, writer);
	}
}
