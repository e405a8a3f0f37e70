/*
 * Reads a DimensionsRecord as two unsigned 16-bit little-endian values, width first and then
 * height.
 */
using System.IO;

internal sealed class ShapeRecordReader : EntityReader
{
	internal override ShallowCloneable ReadEntity(BinaryReader reader)
	{
		DimensionsRecord record = new DimensionsRecord();
		record.SetWidth(reader.ReadUInt16());
		record.SetHeight(reader.ReadUInt16());
		return record;
	}
}
