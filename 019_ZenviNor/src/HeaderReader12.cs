/*
 * Reads a palette entity from the stream and wraps the incoming record in a HandleHolder5, which
 * replaces the ref argument on success; only a handle whose X equals 768 is accepted, and any
 * other value throws ReaderIoError.
 */
#pragma warning disable
internal sealed class HeaderReader12 : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, System.IO.Stream stream)
	{
		HandleHolder5 setPal = new HandleHolder5(record);
		System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
		setPal.SetHandle((PositionedItems)new ListRecordReader().ReadEntity(reader));
		if (setPal.GetHandle().GetX() != 768)
		{
			throw new ReaderIoError("Only standart palette is now supported.");
		}

		record = setPal;
		return true;
	}
}
