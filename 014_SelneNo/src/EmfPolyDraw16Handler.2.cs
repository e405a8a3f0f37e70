/// <summary>
/// Reads and writes the body of an EMF PolyDraw16 record in stored order: the bounds rectangle, the
/// point count, the 16-bit points, and then one type byte per point.
/// </summary>
internal sealed class EmfPolyDraw16Handler : EmfRecordHandler2
{
	public EmfPolyDraw16Handler()
	{
	}

	public override bool ReadRecord(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryReader reader, EmfPlusObjectState state)
	{
		SelneNo.FileFormats.Emf.Emf.Records.EmfPolyDraw16 emfPolyDraw = new SelneNo.FileFormats.Emf.Emf.Records.EmfPolyDraw16(record);
		emfPolyDraw.Bounds = RectangleSerializer.ReadRectangle(reader);
		int count = reader.ReadInt32();
		// The count is clamped to what the record size can hold. 28 bytes come before the point
		// data and each point needs 5 (4 for the point and 1 for its type), so a Size of 78 allows
		// at most 10 points, whatever count is stored.
		count = System.Math.Min(count, (emfPolyDraw.Size - 28) / 5);
		emfPolyDraw.APoints = PointSerializer.ReadPoints(count, reader);
		emfPolyDraw.AbTypes = ReadPointTypes(count, reader);
		record = emfPolyDraw;
		return true;
	}

	public static SelneNo.FileFormats.Emf.Emf.Consts.EmfPointEnum[] ReadPointTypes(int count, System.IO.BinaryReader reader)
	{
		SelneNo.FileFormats.Emf.Emf.Consts.EmfPointEnum[] types = new SelneNo.FileFormats.Emf.Emf.Consts.EmfPointEnum[count];
		for (int i = 0; i < count; i++)
		{
			byte value = reader.ReadByte();
			// Each byte is cast to EmfPointEnum unchecked, so values with no named member are kept
			// as they are.
			types[i] = (SelneNo.FileFormats.Emf.Emf.Consts.EmfPointEnum)value;
		}
		return types;
	}

	public override void WriteRecord(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord record, System.IO.BinaryWriter writer, RecordWriteContext context)
	{
		SelneNo.FileFormats.Emf.Emf.Records.EmfPolyDraw16 emfPolyDraw = record as SelneNo.FileFormats.Emf.Emf.Records.EmfPolyDraw16;
		RectangleSerializer.WriteRectangle(writer, emfPolyDraw.Bounds);
		// The count written is the length of the point array, and AbTypes is written in full, so
		// both arrays must be the same length for the record to read back consistently.
		writer.Write(emfPolyDraw.APoints.Length);
		PointSerializer.WritePoints(writer, emfPolyDraw.APoints);
		byte[] types = new byte[emfPolyDraw.AbTypes.Length];
		for (int i = 0; i < types.Length; i++)
		{
			types[i] = (byte)emfPolyDraw.AbTypes[i];
		}
		writer.Write(types, 0, types.Length);
	}
}
