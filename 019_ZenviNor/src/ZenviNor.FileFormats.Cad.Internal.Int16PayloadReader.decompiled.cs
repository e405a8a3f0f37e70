/*
 * Reads one little-endian Int16 from the stream into a ShortValueHolder3 built from the record,
 * replaces the record with it, and reports true.
 */
using System.IO;

internal sealed class Int16PayloadReader : RecordReaderBase
{
	internal override bool ReadFrom(ref ShapeRecord5 record, Stream stream)
	{
		ShortValueHolder3 holder = new ShortValueHolder3(record);
		BinaryReader binaryReader = new BinaryReader(stream);
		holder.SetShortValue(binaryReader.ReadInt16());
		record = holder;
		return true;
	}
}
