/*
 * Replaces the caller's record with a holder built from it and carrying a list entity read from
 * the stream.
 */
using System.IO;

internal sealed class DocumentReader : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		ImageDataHolder holder = new ImageDataHolder(record);
		BinaryReader reader = new BinaryReader(stream);
		ListRecordReader listReader = new ListRecordReader();
		holder.SetData((PositionedItems)(object)listReader.ReadEntity(reader));
		record = holder;
		return true;
	}
}
